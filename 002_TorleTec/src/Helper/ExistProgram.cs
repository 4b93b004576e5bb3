namespace TorleTec.Helper
{
    /// <summary>
    /// A program stored on the screen, as its file list reports it.
    /// </summary>
    public class ExistProgram
    {
        private string programID;

        public string ProgramID
        {
            get { return programID; }
            set { programID = value; }
        }
        private string programName;

        public string ProgramName
        {
            get { return programName; }
            set { programName = value; }
        }
        private bool isLock;

        public bool IsLock
        {
            get { return isLock; }
            set { isLock = value; }
        }

        public override string ToString()
        {
            return ProgramName;
        }
    }
}
