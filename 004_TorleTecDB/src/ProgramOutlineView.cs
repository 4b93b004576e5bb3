/*
 * Holds one entry of a program outline: the program's id and name, a play position, a content
 * type, and text and image strings. It carries the same content fields as LogoWarn but has no
 * flag, and each value is stored unchecked.
 */
using System.Data.SQLite;
using System.Windows.Forms;

namespace TorleTec.DB
{
    public class ProgramOutlineView
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string programName;

        public string ProgramName
        {
            get { return programName; }
            set { programName = value; }
        }
        private int playIndex;

        public int PlayIndex
        {
            get { return playIndex; }
            set { playIndex = value; }
        }
        private string contentType;

        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }
        private string contentText;

        public string ContentText
        {
            get { return contentText; }
            set { contentText = value; }
        }
        private string contentImage;

        public string ContentImage
        {
            get { return contentImage; }
            set { contentImage = value; }
        }
        /// <summary>
        /// The text form is the program name, null if it was never set.
        /// </summary>
        public override string ToString()
        {
            return ProgramName;
        }
    }

}
