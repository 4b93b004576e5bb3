/*
 * Builds command 8, a read at an address within a named file, and pairs it with ReadFileAddrInfo
 * as the reply payload. Result appends a four-byte file name slice and a four-byte address slice
 * after the base bytes. CreateReplyMessage supplies the matching reply message. ReadFileAddrInfo
 * carries the returned block and derives where the next block starts, so the next request's
 * DataAddr can be taken from it.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class ReadFileAddrMessage : OfsConfMessage<ReadFileAddrInfo>
    {
        public override byte Cmd
        {
            get { return 8; }
        }

        private string _file;
        public string File
        {
            get { return _file; }
            set { _file = value; }
        }

        private byte[] _dataAddr;
        public byte[] DataAddr
        {
            get { return _dataAddr; }
            set { _dataAddr = value; }
        }

        public override IZmReplyMessage<ReadFileAddrInfo> CreateReplyMessage()
        {
            return new ReadFileAddrReplyMessage();
        }

        public ReadFileAddrMessage()
        {
            // Defaults to four zero bytes so that Result has an address to write when none is set.
            DataAddr = new byte[4];
        }

        public override IList<byte> Result()
        {
            var list = new List<byte>();
            list.AddRange(base.Result());

            //文件名
            list.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(File), 4));
            //地址
            list.AddRange(ByteUtils.SubBytes(DataAddr, 4));
            return list;
        }
    }

    public class ReadFileAddrInfo
    {
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private bool _lastBlock;
        public bool LastBlock
        {
            get { return _lastBlock; }
            set { _lastBlock = value; }
        }

        private byte[] _blockAddr;

        /// <summary>
        /// 地址
        /// Length = 4
        /// </summary>
        public byte[] BlockAddr
        {
            get { return _blockAddr; }
            set { _blockAddr = value; }
        }

        private byte[] _data;
        public byte[] Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// 下一次write/read命令结果中的dataAddr应该为多少
        /// </summary>
        public byte[] NextBlockAddr
        {
            // Adds the returned data length to the block address: address 0x100 with 64 data bytes
            // gives 0x140, and with null data the address stays the same.
            get { return IntegerUtils.ToBytes(ByteUtils.ToInt(BlockAddr) + (Data != null ? Data.Length : 0)); }
        }
    }
}
