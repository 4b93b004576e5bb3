/*
 * Holds one file's entry for an offset check: an operating flag, the file name, its length, CRC32
 * bytes and offset bytes, each as a plain get/set property with no checks.
 */
namespace TorleTec.Message.OfsConf
{
    public class CheckFileOffsetAddressInfo
    {
        private byte isOperating;

        public byte IsOperating
        {
            get { return isOperating; }
            set { isOperating = value; }
        }


        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private int length;

        public int Length
        {
            get { return length; }
            set { length = value; }
        }


        private byte[] crc32;

        /// <summary>
        /// No size is enforced on this array; ProgramTextFile.CRC returns four bytes of this kind.
        /// </summary>
        public byte[] CRC32
        {
            get { return crc32; }
            set { crc32 = value; }
        }


        private byte[] fileOffset;

        public byte[] FileOffset
        {
            get { return fileOffset; }
            set { fileOffset = value; }
        }

        
      
    }
}
