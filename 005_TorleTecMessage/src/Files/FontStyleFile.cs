/*
 * Builds the byte image of a font library file. The image holds a type byte, a 4-byte name, a
 * 4-byte total length, one byte each for glyph width and height, the raw font data, an encoding
 * byte and a CRC32 trailer. The constructor fills defaults with empty data, LoadFile swaps in the
 * bytes of a file on disk, and Result assembles the image in that order. Length predicts the image
 * size from LibData alone, and CRC rebuilds the whole image only to return its last four bytes.
 */
using System;
using Dratarex.Utils;
using System.Collections.Generic;

namespace TorleTec.Message.Files
{
    /// <summary>
    /// 字库文件
    /// </summary>
    public class FontStyleFile : IZmFile
    {
        /// <summary>
        /// 属性定义
        /// </summary>
        #region Attributes

        /// <summary>
        /// 文件类型定义
        /// </summary>

        public byte FileType
        {
            get
            {
                // Written as the first byte of Result; the scanning configuration file uses 0x02
                // in the same slot.
                return (byte)0x03; //字库文件定义
            }
        }

        private string fileName;
        /// <summary>
        /// 文件名称：最多4字节
        /// </summary>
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

        private int fontWidth;
        /// <summary>
        /// 字体宽度
        /// </summary>

        public int FontWidth
        {
            get
            {
                return this.fontWidth;
            }
            set
            {
                this.fontWidth = value;
            }
        }

        private int fontHeight;

        public int FontHeight
        {
            get
            {
                return this.fontHeight;
            }
            set
            {
                this.fontHeight = value;
            }
        }

        private IList<byte> libData;
        /// <summary>
        /// 取得字库数据
        /// </summary>
        public IList<byte> LibData
        {
            get
            {
                return this.libData;
            }
            private set
            {
                this.libData = value;
            }
        }

        //选择的字符串编码形式
        public enum EncodeType
        {
            ENG = 0,
            GB2312 = 1,
            GBK = 2
        };

        private EncodeType fontEncode;
        //选择的字符串编码形式属性
        public EncodeType FontEncode
        {
            get
            {
                return this.fontEncode;
            }
            set
            {
                this.fontEncode = value;
            }
        }

        /// <summary>
        /// 取得字库文件长度
        /// </summary>
        public int Length
        {
            get
            {
                // 约束说明：字库文件     取得字库文件长度  ：文件类型（1byte）+ 字库文件名称（4byte）+ 字库长度（4byte）+ 字体宽度（1byte）+ 字体高度（1byte）
                // + 字库数据（Length byte）+ 编码类型（1byte）+ CRC32校验（4byte）

                return 1 + 4 + 4 + 1 + 1 + this.LibData.Count + 1 + 4;//每一次加一个字符，长度就增加（字体宽*字体高）//可以预先获取文件的长度，以分配内存
            }
        }
        #endregion
        /// <summary>
        /// 创建字库文件实例
        /// </summary>
        public FontStyleFile()
        {
            this.FileName = "O010";
            this.FontWidth = 12;
            this.FontHeight = 12;
            // Starts empty, so a fresh instance reports a Length of 16 until LoadFile supplies
            // data.
            this.LibData = new List<byte>();
            this.FontEncode = EncodeType.ENG;
        }
        //导入字模文件
        public void LoadFile(String file)
        {
            // Replaces the whole list with the file's bytes rather than appending, so later Length
            // and Result reflect only this file.
            this.LibData = System.IO.File.ReadAllBytes(file);
        }

        /// <summary>
        /// 返回文件组装
        /// </summary>
        /// <returns></returns>
        public IList<byte> Result()
        {
            // Fields are appended in the order Length counts them. Width and height are cast to
            // byte, which in an unchecked context keeps only the low 8 bits, so a width of 256 is
            // written as 0.
            List<byte> result = new List<byte>();
            //文件类型（1byte）
            result.Add((byte)this.FileType);
            //字库文件名称（4byte）
            result.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(this.FileName), 4));
            //字库长度（4byte）
            result.AddRange(ByteUtils.SubBytes(IntegerUtils.ToBytes(this.Length), 4));
            //字体宽度
            result.Add((byte)this.FontWidth);
            //字体高度
            result.Add((byte)this.FontHeight);

            //字库数据（Length byte）
            result.AddRange(this.LibData);
            //编码方式（1byte）
            switch (this.FontEncode)
            {
                case EncodeType.GB2312:
                    result.Add((byte)0x01);
                    break;
                case EncodeType.GBK:
                    result.Add((byte)0x02);
                    break;
                default:
                    // ENG and any value outside the enum both land here and write 0x00.
                    result.Add((byte)0x00);
                    break;
            }
            //CRC32校验（4byte）
            CRC.Crc32 crc = new CRC.Crc32();
            // The checksum covers every byte appended so far, including header, data and encoding
            // byte, but not the trailer itself.
            crc.Crc(result.ToArray());
            // Only the first four bytes of the converted value are appended, giving the 4-byte
            // trailer that Length counts.
            byte[] crcBytes = IntegerUtils.ToBytes(crc.Value);
            result.Add(crcBytes[0]);
            result.Add(crcBytes[1]);
            result.Add(crcBytes[2]);
            result.Add(crcBytes[3]);
            return result;
        }

        public byte[] CRC()
        {
            IList<byte> allData = this.Result();
            // Rebuilds the full image, so the cost grows with LibData; the last four bytes are the
            // CRC32 trailer appended by Result.
            return ByteUtils.Copy(allData, allData.Count - 4, 4);
        }
    }
}
