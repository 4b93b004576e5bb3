/*
 * Holds one font library entry as plain get/set properties with no checks, so width, height and
 * path are kept exactly as assigned; ToString returns the logical name, which is what a list or
 * combo box shows for the entry.
 */
namespace TorleTec.Dialogs
{
    /// <summary>
    /// A font library file found in LibFiles, as FontStyleDialog lists it.
    /// </summary>
    public class LibFile
    {
        private string libLogicFileName;
        public string LibLogicFileName
        {
            get { return libLogicFileName; }
            set { libLogicFileName = value; }
        }

        /// <summary>
        /// LibActualFileName and LibFilePath are kept apart; nothing here joins them into one path.
        /// </summary>
        private string libActualFileName;
        public string LibActualFileName
        {
            get { return libActualFileName; }
            set { libActualFileName = value; }
        }

        private int libWidth;
        public int LibWidth
        {
            get { return libWidth; }
            set { libWidth = value; }
        }

        private int libHeight;
        public int LibHeight
        {
            get { return libHeight; }
            set { libHeight = value; }
        }

        private string libFilePath;
        public string LibFilePath
        {
            get { return libFilePath; }
            set { libFilePath = value; }
        }

        public override string ToString()
        {
            return LibLogicFileName;
        }
    }
}
