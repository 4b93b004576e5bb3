/*
 * Builds and parses a program text file laid out as a 50-byte header, then the text data, then a
 * 4-byte CRC32. The header holds the type, a 4-byte name, the total length, a 32-byte program
 * name, three display bytes, the page count and the data length. LoadData fills Data and PageCount
 * from text lines, and Result writes header, data and checksum in that order. The byte-array
 * constructor reads the same offsets back, so both sides need the same encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dratarex.Utils;
using CRC;

namespace TorleTec.Message.Files
{
    /// <summary>
    /// 文件类型 8 bit
    /// 文件名   32 bit
    /// 文件长度 32 bit
    /// 节目名称 256 bit
    /// 特技方式 8 bit
    /// 移动速度 8 bit
    /// 停留时间 8 bit
    /// 页  数   16 bit
    /// 数据长度 32 bit
    /// 数据     n bit
    /// CRC32    32 bit
    /// </summary>
    public class ProgramTextFile : IZmFile
    {
        /// <summary>
        /// Used for ProName and the text lines; the file name instead goes through StringUtils and
        /// ByteUtils.
        /// </summary>
        private System.Text.Encoding encoding;
        public byte FileType
        {
            // Fixed at 0x00 and written as the first byte of Result.
            get { return 0x00; }
        }

        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        private string proName;

        public string ProName
        {
            get { return proName; }
            set { proName = value; }
        }

        private byte stuntType;

        /// <summary>
        /// 特技方式
        /// </summary>
        public byte StuntType
        {
            get { return stuntType; }
            set { stuntType = value; }
        }

        private byte moveSpeed;

        public byte MoveSpeed
        {
            get { return moveSpeed; }
            set { moveSpeed = value; }
        }

        private byte stayTime;

        public byte StayTime
        {
            get { return stayTime; }
            set { stayTime = value; }
        }

        private int pageCount;

        public int PageCount
        {
            get { return pageCount; }
            // Private setter: only LoadData and the constructors change it, so it follows the
            // number of loaded lines.
            private set { pageCount = value; }
        }


        private IList<byte> data;

        public IList<byte> Data
        {
            get { return data; }
            set { data = value; }
        }

        public int Length
        {
            get
            {
                // 50 header bytes, then the data, then 4 CRC bytes; for example, 5 data bytes give
                // 59. Result writes this total into the header, so it counts the checksum too.
                return 50 + this.Data.Count + 4;
            }
        }


        public ProgramTextFile(System.Text.Encoding encoding)
        {
            this.encoding = encoding;
            this.FileName = "P010";
            this.ProName = "ABCD";
            this.StuntType = 0;
            this.MoveSpeed = 0;
            this.StayTime = 5;
            this.PageCount = 0;
            this.Data = new List<byte>();
        }

        public ProgramTextFile(System.Text.Encoding encoding, byte[] data)
        {
            this.encoding = encoding;
            // Input shorter than the 50-byte header is not parsed; defaults are used, with "????"
            // as both names.
            if (data.Length < 50)
            {
                this.FileName = "????";
                this.ProName = "????";
                this.StuntType = 0;
                this.MoveSpeed = 0;
                this.StayTime = 5;
                this.PageCount = 0;
                this.Data = new List<byte>();
            }
            else
            {
                int len = ByteUtils.ToInt(data.Copy( 5, 4));

                // The length field at offset 5 must equal the size of the whole array, CRC
                // included, or parsing stops with an exception.
                if (len != data.Length)
                    throw new Exception("data length is wrong.");

                this.FileName = ByteUtils.ToCharString(data.Copy(1 , 4));
                this.ProName = this.encoding.GetString(data.Copy(9 , 32));
                // Strips the NUL bytes that pad the 32-byte name field.
                this.ProName = this.ProName.Replace("\0","");
                this.StuntType = data[41];
                this.MoveSpeed = data[42];
                this.StayTime = data[43];
                this.PageCount = ByteUtils.ToInt(data.Copy(44 , 2));
                // The data starts right after the header at offset 50, and its size is read from
                // the data length field at offset 46.
                this.Data =data.Copy( 50, ByteUtils.ToInt(data.Copy( 46, 4)));
            }
        }

        public void LoadData(IList<string> data)
        {
            this.PageCount = data.Count;
            List<byte> dt = new List<byte>();
            foreach(string str in data)
            {
                dt.AddRange(this.encoding.GetBytes(str));
                // Each line ends with 0x0A; for example, ASCII lines "AB" and "C" give 41 42 0A 43
                // 0A, with PageCount 2 and Length 59.
                dt.Add(0x0A);
            }

            this.Data = dt;
        }

        public IList<byte> Result()
        {
            List<byte> result = new List<byte>();
            result.Add(FileType);
            result.AddRange(StringUtils.ToBytes(FileName).SubBytes(4));
            result.AddRange(IntegerUtils.ToBytes(this.Length).SubBytes(4));
            result.AddRange(this.encoding.GetBytes(ProName).SubBytes(32));
            result.Add(StuntType);
            result.Add(MoveSpeed);
            result.Add(StayTime);
            result.AddRange(IntegerUtils.ToBytes(PageCount).SubBytes(2));
            result.AddRange(IntegerUtils.ToBytes(this.Data.Count).SubBytes(4));
            result.AddRange(this.Data);
            Crc32 crc = new Crc32();
            // The checksum covers every byte written so far, header and data, and its four bytes
            // are then appended.
            crc.Crc(result.ToArray());
            byte[] crcdata = IntegerUtils.ToBytes(crc.Value);
            result.Add(crcdata[0]);
            result.Add(crcdata[1]);
            result.Add(crcdata[2]);
            result.Add(crcdata[3]);
            return result;
        }

        public byte[] CRC()
        {
            // Rebuilds the whole file through Result and returns its last four bytes, which are
            // the checksum.
            IList<byte> data = this.Result();
            return data.Copy(data.Count - 4 , 4);
        }
    }
}
