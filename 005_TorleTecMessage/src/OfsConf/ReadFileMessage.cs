/*
 * Defines the request that asks for information about a stored file, and the ReadFileInfo value
 * its reply carries. The request is command 0x07, and its body is the OfsConfMessage base bytes
 * followed by the requested file name in four bytes. CreateReplyMessage pairs it with a
 * ReadFileReplyMessage typed on ReadFileInfo, which holds a name, a length and a CRC32 byte array.
 */
using Dratarex.Utils;
using System.Collections.Generic;

namespace TorleTec.Message.OfsConf
{
    /// <summary>
    /// 读取节目信息
    /// </summary>
    public class ReadFileMessage : OfsConfMessage<ReadFileInfo>
    {
        /// <summary>
        /// 返回命令类型吗：读取节目信息
        /// </summary>

        public override byte Cmd
        {
            get
            {
                return 0x07;
            }
        }

        private string file;
        /// <summary>
        /// 要读取的文件名
        /// </summary>
        public string File
        {
            get
            {
                return this.file;
            }
            set
            {
                this.file = value;
            }
        }

        public override IZmReplyMessage<ReadFileInfo> CreateReplyMessage()
        {
            return new ReadFileReplyMessage();
        }

        public override IList<byte> Result()
        {
            List<byte> rv = new List<byte>();
            // Base bytes come first so the file name follows the common message header. File has
            // no default, so it stays null until assigned.
            rv.AddRange(base.Result());
            rv.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(this.File), 4));

            return rv;
        }
    }
    /// <summary>
    /// 读取文件信息答复
    /// </summary>

    public class ReadFileInfo
    {
        /// <summary>
        /// 文件名
        /// </summary>

        private string fileName;

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        private int length;
        /// <summary>
        /// 文件长度
        /// </summary>

        public int Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        private byte[] crc32;
        /// <summary>
        /// 文件校验码
        /// </summary>

        public byte[] CRC32
        {
            get
            {
                return this.crc32;
            }
            set
            {
                this.crc32 = value;
            }
        }
    }
}
