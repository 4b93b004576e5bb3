/*
 * Splits a file image into write-data requests (command 0x03) and serializes each one. The
 * constructor is private, so outside code gets instances only through Pack. Pack calls Result on
 * the IZmFile and cuts the bytes into pages, sized by the WriteMessage.PageSize app setting or by
 * a default of 372. Each page is marked with its start offset, the full file length and whether it
 * is the last. Result then writes the base header, name, total length, flags, block address, a
 * two-byte data length and the page bytes.
 */
using Dratarex.Utils;
using System;
using System.Configuration;
using System.Collections.Generic;
using TorleTec.Message.Files;

namespace TorleTec.Message.OfsConf
{
    /// <summary>
    /// 写文件数据类型
    /// </summary>
    public class WriteFileMessage : OfsConfMessage<byte[]>
    {
        #region 属性
        /// <summary>
        /// 返回命令类型吗：文件写数据
        /// </summary>
        public override byte Cmd
        {
            get
            {
                return 0x03;
            }
        }

        private string file;
        /// <summary>
        /// 写入文件名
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

        private int fileLen;
        /// <summary>
        /// 文件总长度
        /// </summary>
        public int FileLen
        {
            get
            {
                return this.fileLen;
            }
            set
            {
                this.fileLen = value;
            }
        }

        private bool overWrite;
        /// <summary>
        /// 是否覆盖写
        /// </summary>
        public bool OverWrite
        {
            get
            {
                return this.overWrite;
            }
            set
            {
                this.overWrite = value;
            }
        }

        private bool lastBlock;
        /// <summary>
        /// 是否最后一块
        /// </summary>
        public bool LastBlock
        {
            get
            {
                return this.lastBlock;
            }
            set
            {
                this.lastBlock = value;
            }
        }

        private byte[] blockAddr;
        /// <summary>
        /// 数据块地址
        /// </summary>
        public byte[] BlockAddr
        {
            get
            {
                return this.blockAddr;
            }
            set
            {
                this.blockAddr = value;
            }
        }

        private byte[] data;
        /// <summary>
        /// 数据
        /// </summary>
        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }
        #endregion
        /// <summary>
        /// 将文件分割为包信息
        /// </summary>
        public static IList<WriteFileMessage> Pack(IZmFile zmFile, bool overWirte, int offset = 0)
        {
            //默认文件写数据分包大小为372
            string size = ConfigurationManager.AppSettings["WriteMessage.PageSize"];
            // An empty or missing setting falls back to 372; a non-numeric value makes int.Parse
            // throw.
            int pageSize = string.IsNullOrEmpty(size) ? 372 : int.Parse(size);
            byte[] fileData = ByteUtils.ToByteArray(zmFile.Result());
            List<WriteFileMessage> rv = new List<WriteFileMessage>();
            //总长度不用减一，因为有可能需要加一位
            for (int i = offset, j = offset; i < fileData.Length; i = j)
            {
                j = Math.Min(i + pageSize, fileData.Length);
                byte[] data = new byte[j - i];
                Array.Copy(fileData, i, data, 0, data.Length);
                WriteFileMessage wf = new WriteFileMessage();
                wf.File = zmFile.FileName;
                // Every page carries the whole image length, not its own size; the page's own size
                // goes out separately in Result.
                wf.FileLen = fileData.Length;
                wf.OverWrite = overWirte;
                wf.LastBlock = j == fileData.Length;
                wf.Data = data;
                // The address is the absolute position in the image, so a nonzero offset resumes
                // at that position rather than restarting at 0.
                wf.BlockAddr = IntegerUtils.ToBytes(i);
                rv.Add(wf);
            }
            return rv;
        }

        private WriteFileMessage()
        {
            this.File = "P000";
            this.FileLen = 0;
            this.OverWrite = true;
            this.LastBlock = true;
            byte[] buf = new byte[4];
            this.BlockAddr = buf;
            this.Data = new byte[0];
        }

        public override IZmReplyMessage<byte[]> CreateReplyMessage()
        {
            return new WriteFileReplyMessage();
        }

        public override IList<byte> Result()
        {
            byte[] dataLength = IntegerUtils.ToBytes(this.Data.Length);
            List<byte> rv = new List<byte>();
            rv.AddRange(base.Result());
            rv.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(this.File), 4));
            rv.AddRange(IntegerUtils.ToBytes(this.FileLen));
            rv.Add(this.OverWrite ? (byte)0x1 : (byte)0x0);
            rv.Add(this.LastBlock ? (byte)0x1 : (byte)0x0);
            rv.AddRange(this.BlockAddr);
            // Only the first two bytes of the converted length are sent, giving this message a
            // two-byte length field; the default page size of 372 fits within it.
            rv.Add(dataLength[0]);
            rv.Add(dataLength[1]);
            rv.AddRange(this.Data);
            return rv;
        }
    }
}
