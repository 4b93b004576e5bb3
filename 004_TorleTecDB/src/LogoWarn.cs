/*
 * Holds one logo warning entry: an id, the program it belongs to, a play position, a content type,
 * and text and image strings, plus a flag named IsFrist. Each property stores its value unchecked,
 * and the object shows as its program.
 */
using System.Data.SQLite;
using System.Windows.Forms;
namespace TorleTec.DB
{
    public class LogoWarn
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string program;

        public string Program
        {
            get { return program; }
            set { program = value; }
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
        /// Defaults to false until set, just as the int fields start at zero.
        /// </summary>
        private bool isFrist;

        public bool IsFrist
        {
            get { return isFrist; }
            set { isFrist = value; }
        }

        /// <summary>
        /// Returns Program, which is null for a new object.
        /// </summary>
        public override string ToString()
        {
            return Program;
        }
    }
}
