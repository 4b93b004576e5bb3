/*
 * Requests one page of the file directory with group 0xA1 command 0x05, sending a two-byte offset.
 * It also holds the decoded page: its offset, its entry count, its last-block flag and the entry
 * for each file.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class ReadFileListMessage : OfsConfMessage<ReadFileListInfo>
    {
        public override byte Cmd { get { return 0x05; } }
        private byte[] _DirOffset;
        public byte[] DirOffset { get { return _DirOffset; } set { _DirOffset = value; } }


        public override IZmReplyMessage<ReadFileListInfo> CreateReplyMessage()
        {
            return new ReadFileListReplyMessage();
        }

        public override IList<byte> Result()
        {
            List<byte> ret = new List<byte>();
            ret.AddRange(base.Result());
            // DirOffset goes through SubBytes(2) to fill the two-byte offset field, matching the
            // two-byte offset that is read back from the reply at body offset 3.
            ret.AddRange(this.DirOffset.SubBytes(2));
            return ret;
        }
    }

    //388 查分区目录 
    //readfile system  
    //读文件列表 
    public class ReadFileListInfo
    {
        private int _DirOffset;
        private int _DirNum;
        private bool _LastBlock;
        private IList<FileInfo> _Files;

        /// <summary>
        /// Files starts as an empty list because ReadFileListReplyMessage only adds entries to it,
        /// so a page with DirNum 0 still has a non-null list.
        /// </summary>
        public ReadFileListInfo()
        {
            this.Files = new List<FileInfo>();
        }

        public int DirOffset
        {
            get { return this._DirOffset; }
            set { this._DirOffset = value; }
        }

        public int DirNum
        {
            get { return this._DirNum; }
            set { this._DirNum = value; }
        }

        public bool LastBlock
        {
            get { return this._LastBlock; }
            set { this._LastBlock = value; }
        }

        public IList<FileInfo> Files
        {
            get { return this._Files; }
            set { this._Files = value; }
        }

        /// <summary>
        /// One 44-byte directory entry: a four-character ID, a 32-byte name kept as raw bytes
        /// rather than text, a four-byte length and a four-byte CRC32.
        /// </summary>
        public class FileInfo
        {
            private string _ID;
            private byte[] _Name;
            private int _Length;
            private byte[] _CRC32;

            public string ID
            {
                get { return this._ID; }
                set { this._ID = value; }
            }

            public byte[] Name
            {
                get { return this._Name; }
                set { this._Name = value; }
            }

            public int Length
            {
                get { return this._Length; }
                set { this._Length = value; }
            }

            public byte[] CRC32
            {
                get { return this._CRC32; }
                set { this._CRC32 = value; }
            }
        }
    }
}
