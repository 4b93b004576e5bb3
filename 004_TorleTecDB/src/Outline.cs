/*
 * Holds one outline row as settable properties with no checks: program id and name, play index,
 * and content type, text and image. Unlike Script it has no flag marking the first entry, and
 * nothing here links it to other rows. ToString gives ProgramName.
 */
namespace TorleTec.DB
{
    public class Outline
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int program;

        public int Program
        {
            get { return program; }
            set { program = value; }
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
        /// Null until ProgramName is set.
        /// </summary>
        public override string ToString()
        {
            return ProgramName;
        }
    }
}
