/*
 * Carries one script row between ScriptDao and its callers. ScriptDao.Insert fills Id only after
 * the insert. AddParameters writes IsFrist as Y or N, and Convert sets it true only for Y. Links
 * are plain ids, so changing PlayIndex on an object reorders nothing until Update writes it.
 */
namespace TorleTec.DB
{
    /// <summary>
    /// One line of a program. PlayIndex holds the id of the next script (-1 at the tail) and
    /// IsFrist marks the head.
    /// </summary>
    public class Script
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
        /// <summary>
        /// Insert and Update store whatever is here without checking that it names a row of the
        /// same program. SearchByProgram ends its walk at any value that does not.
        /// </summary>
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
        private bool isFrist;

        public bool IsFrist
        {
            get { return isFrist; }
            set { isFrist = value; }
        }

        public override string ToString()
        {
            return ProgramName;
        }
    }
}
