/*
 * Builds the fixed-size byte image of a scanning configuration file. The image holds type byte
 * 0x02, a 4-byte name, a 4-byte length, eight single-byte settings, five reserved bytes, a
 * connection table length byte, 64 bytes of connection table data and a CRC16 trailer. The
 * properties are plain stored values: the constructor fills defaults and Result writes them in
 * layout order. CRC rebuilds the image and returns its last two bytes.
 */
using System;
using Dratarex.Utils;
using System.Collections.Generic;
namespace TorleTec.Message.Files
{
    /// <summary>
    /// 扫描配置文件
    /// </summary>
    public class ScanningFile : IZmFile
    {
        #region 属性定义
        /// <summary>
        /// 文件类型标志
        /// </summary>
        public byte FileType
        {
            get
            {
                // Distinguishes this image from the font library file, which writes 0x03 in the
                // same first byte.
                return (byte)0x02;//扫描配置文件
            }
        }

        private string fileName;
        /// <summary>
        /// 文件名，最长4位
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

        private byte scanMode;
        /// <summary>
        /// 扫描方式
        /// </summary>
        public byte ScanMode
        {
            get
            {
                return this.scanMode;
            }
            set
            {
                this.scanMode = value;
            }
        }

        private byte confNum;
        /// <summary>
        /// 联屏块号，0表示单台控制器控制屏
        /// </summary>
        public byte ConfNum
        {
            get
            {
                return this.confNum;
            }
            set
            {
                this.confNum = value;
            }
        }

        private byte rowsPerChannel;
        /// <summary>
        /// CH1 行数限制，缩小后单台的面积
        /// </summary>
        public byte RowsPerChannel
        {
            get
            {
                return this.rowsPerChannel;
            }
            set
            {
                this.rowsPerChannel = value;
            }
        }

        private bool decoder;
        /// <summary>
        /// 译码选择
        /// </summary>
        public bool Decoder
        {
            get
            {
                return this.decoder;
            }
            set
            {
                this.decoder = value;
            }
        }

        private byte uMode;
        /// <summary>
        /// 显示方向
        /// 0:左上角 1:右上角 2:右下角 3:左下角 4:垂直走向行扫 5:不换行走线
        /// 6:左上角走线 7:右上角走线 8:右下角走线 9:左下角走线
        /// 10:垂直走向行扫-右下角 11:垂直走向行扫-左上角
        /// 12:垂直走向行扫-走线
        /// </summary>
        public byte UMode
        {
            get
            {
                return this.uMode;
            }
            set
            {
                this.uMode = value;
            }
        }

        private byte colFloadMode;
        /// <summary>
        /// 数据加载方式:0显示点开始顺序加载(1/4扫)  1均分加载(1/16扫)
        /// </summary>
        public byte ColFloadMode
        {
            get
            {
                return this.colFloadMode;
            }
            set
            {
                this.colFloadMode = value;
            }
        }

        private byte unitWidth;
        /// <summary>
        /// 块扫宽度
        /// </summary>
        public byte UnitWidth
        {
            get
            {
                return this.unitWidth;
            }
            set
            {
                this.unitWidth = value;
            }
        }

        private byte unitHeight;
        /// <summary>
        /// 块扫高度
        /// </summary>
        public byte UnitHeight
        {
            get
            {
                return this.unitHeight;
            }
            set
            {
                this.unitHeight = value;
            }
        }

        /// <summary>
        /// Passed through SubBytes with 5 in Result; the constructor supplies five zero bytes.
        /// </summary>
        private byte[] reverse;
        /// <summary>
        /// 保留
        /// </summary>
        public byte[] Reverse
        {
            get
            {
                return this.reverse;
            }
            set
            {
                this.reverse = value;
            }
        }

        /// <summary>
        /// Not set by the constructor, so it starts at the field default of 0. It is written as
        /// stored and is not derived from ConTableData's actual length.
        /// </summary>
        private byte conTableLength;
        /// <summary>
        /// 连接表的长度，1字节
        /// </summary>
        public byte ConTableLength
        {
            get
            {
                return this.conTableLength;
            }
            set
            {
                this.conTableLength = value;
            }
        }

        /// <summary>
        /// The constructor sets an empty array, and Result passes it through SubBytes with 64 to
        /// fill the fixed table slot.
        /// </summary>
        private byte[] conTableData;
        /// <summary>
        /// 连接表数据：64（定长）个字节
        /// </summary>
        public byte[] ConTableData
        {
            get
            {
                return this.conTableData;
            }
            set
            {
                this.conTableData = value;
            }
        }

        /// <summary>
        /// 文件长度数据
        /// </summary>
        public int Length
        {
            get
            {
                // The length is fixed rather than counted: 1 type + 4 name + 4 length + 8 setting
                // bytes + 5 reserved + 1 table length + 64 table + 2 CRC = 89. This holds only
                // while each field keeps that width.
                return 89;
            }
        }
        #endregion

        public ScanningFile()
        {
            this.FileName = "S001";
            // ScanMode defaults to 16 and every other setting to zero. The exception is Decoder,
            // whose false default Result turns into a 0x01 byte.
            this.ScanMode = 16;
            this.ConfNum = 0;
            this.RowsPerChannel = 0x00;
            this.Decoder = false;
            this.UMode = 0;
            this.ColFloadMode = 0;
            this.UnitWidth = 0x00;
            this.UnitHeight = 0x00;
            byte[] buf = new byte[5];
            this.Reverse = buf;
            this.ConTableData = new byte[0];
        }

        public IList<byte> Result()
        {
            // Bytes are appended in the order Length counts them. Decoder is written inverted:
            // true writes 0x00 and false writes 0x01.
            List<byte> result = new List<byte>();
            //文件类型（1byte）
            result.Add((byte)this.FileType);
            //文件名（4byte）
            result.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(this.FileName), 4));
            //长度（4byte）
            result.AddRange(ByteUtils.SubBytes(IntegerUtils.ToBytes(this.Length), 4));
            //扫描方式
            result.Add((byte)this.ScanMode);
            //联屏块号
            result.Add((byte)this.ConfNum);
            //行扫描数
            result.Add((byte)this.RowsPerChannel);
            //译码类型
            result.Add(this.Decoder ? (byte)0x00 : (byte)0x01);
            //显示方向，默认为00
            result.Add((byte)this.UMode);
            //数据加载方式，默认为00
            result.Add((byte)this.ColFloadMode);
            //块宽度，默认为0
            result.Add((byte)this.UnitWidth);
            //块高度，默认为0
            result.Add((byte)this.UnitHeight);
            //保留5个字节  默认为0x00 0x00 0x00 0x00 0x00
            result.AddRange(ByteUtils.SubBytes(this.Reverse, 5));
            //连接表长度，默认为0
            result.Add((byte)this.ConTableLength);
            //连接表数据都默认为0；
            result.AddRange(ByteUtils.SubBytes(this.ConTableData, 64));
            //CRC16校验
            CRC.CRC16 crc = new CRC.CRC16();
            // The CRC16 covers everything appended before it and not the trailer itself.
            crc.Crc(result.ToArray());
            // Only the first two bytes of the converted value are kept, forming the 2-byte
            // trailer.
            byte[] crcBytes = IntegerUtils.ToBytes(crc.Value);
            result.Add(crcBytes[0]);
            result.Add(crcBytes[1]);
            return result;
        }

        public byte[] CRC()
        {
            IList<byte> allData = this.Result();
            // Rebuilds the whole image and copies its final two bytes, the CRC16 trailer.
            return ByteUtils.Copy(allData, allData.Count - 2, 2);
        }
    }
}
