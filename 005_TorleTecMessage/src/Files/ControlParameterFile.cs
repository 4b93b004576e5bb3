/*
 * Holds controller parameter settings and converts them to and from a fixed 30-byte record. The
 * parameterless constructor fills defaults, the byte-array constructor reads fields at fixed
 * offsets, and Result writes them back in the same order with a CRC16 appended. Result rebuilds
 * the list from the current property values on every call, so CRC reflects any property changed
 * since the last call. The record is type byte 0x01, a 4-byte name and the 4-byte length, then the
 * settings and two checksum bytes.
 */
using System.Collections.Generic;
using CRC;
using Dratarex.Utils;

namespace TorleTec.Message.Files
{
    public class ControlParameterFile : IZmFile
    {
        #region properties

        public byte FileType { get { return 0x01; } }
        public string FileName { get; set; }
        public byte Baudrate { get; set; }
        public int ScreenWith { get; set; }
        public int ScreenHeight { get; set; }
        public bool Horizontal { get; set; }
        public byte ScreenID { get; set; }
        public byte Color { get; set; }
        public bool Mirror { get; set; }
        public byte OE { get; set; }
        public byte DA { get; set; }
        public byte RowOrder { get; set; }
        public byte FreqPar { get; set; }
        public byte OEWidth { get; set; }
        public byte OEAngle { get; set; }
        public byte FaultProcessMode { get; set; }
        public byte CommTimeout { get; set; }
        public byte RunMode { get; set; }
        public byte LogMode { get; set; }
        /// <summary>
        /// Matches the size Result writes: 1 type + 4 name + 4 length + 1 baud + 2 width + 2 height
        /// + 14 single-byte settings + 2 CRC = 30.
        /// </summary>
        public int Length { get { return 30; } }

        #endregion
        public ControlParameterFile()
        {
            FileName = "C001";
            Baudrate = 2;
            ScreenWith = 64;
            ScreenHeight = 32;
            Horizontal = true;
            ScreenID = 10;
            Color = 1;
            Mirror = false;
            OE = 0;
            DA = 0;
            RowOrder = 0;
            FreqPar = 0;
            OEWidth = 0;
            OEAngle = 0;
            FaultProcessMode = 0;
            CommTimeout = 2;
            RunMode = 0;
            LogMode = 0;
        }

        /// <summary>
        /// Reads the layout Result produces, with data starting at the type byte: name at 1-4 and
        /// settings at 9-27. The type at 0, the length at 5-8 and the CRC at 28-29 are not read, so
        /// data needs at least 28 bytes.
        /// </summary>
        public ControlParameterFile(byte[] data)
        {
            FileName = ByteUtils.Copy(data, 1, 4).ToCharString();
            Baudrate = data[9];//波特率：1：1200 2：9600 3：57600 4：115200
            ScreenWith = ByteUtils.Copy(data, 10, 2).ToInt();//LED箱体行数：8X8：横屏：8箱体每行 显示宽度是8X8X8 竖屏：8箱体每列 显示宽度是8X8
            ScreenHeight = ByteUtils.Copy(data, 12, 2).ToInt();//LED箱体行数：8X8:横屏：8箱体每列 竖屏：8箱体每行
            Horizontal = data[14] == 1;//LED箱体摆放顺序：1横屏 0竖屏
            ScreenID = data[15];//屏号
            Color = data[16];//单色：1 双色：2 全彩：4
            Mirror = data[17] == 1;
            OE = data[18];//LED箱体OE：0 OE低有效 1 OE高有效
            DA = data[19];//LED箱体DA：0 DA2~-DA0 1 DA0~DA2
            RowOrder = data[20];//LED箱体行顺序：0 左右 1 右左
            FreqPar = data[21];//LED箱体时钟频率：0 高 1 次高 2 中 3 低
            OEWidth = data[22];//OE占空比：0 25% 1 50% 2 75% 3 100%
            OEAngle = data[23];//OE角度：0 分散 1 均匀 2 集中
            FaultProcessMode = data[24];//故障处理模式：0 自动检测 3 不处理
            CommTimeout = data[25];//通信超时：1s的倍数
            RunMode = data[26];//运行模式：0 断电记录 1 断电不记录 5 循环发送 9 循环发送+主动通信控制
            LogMode = data[27];//记录方式：仅在模式0有效。0 循环(占用(总空间-34)/2) 1 首尾相连
        }

        public IList<byte> Result()
        {
            List<byte> res = new List<byte>();
            res.Add(FileType);
            res.AddRange(StringUtils.ToBytes(FileName).SubBytes(4));
            res.AddRange(IntegerUtils.ToBytes(Length).SubBytes(4));
            res.Add(Baudrate);
            res.AddRange(IntegerUtils.ToBytes(ScreenWith).SubBytes(2));
            res.AddRange(IntegerUtils.ToBytes(ScreenHeight).SubBytes(2));
            res.Add(Horizontal ? (byte)0x01 : (byte)0x00);
            res.Add(ScreenID);
            res.Add(Color);
            res.Add(Mirror ? (byte)0x01 : (byte)0x00);
            res.Add(OE);
            res.Add(DA);
            res.Add(RowOrder);
            res.Add(FreqPar);
            res.Add(OEWidth);
            res.Add(OEAngle);
            res.Add(FaultProcessMode);
            res.Add(CommTimeout);
            res.Add(RunMode);
            res.Add(LogMode);
            // The CRC16 covers bytes 0-27, everything added so far, and goes after them, so it has
            // to stay the last step.
            CRC16 crc16 = new CRC16();
            crc16.Crc(res.ToArray());
            // Only the first two bytes returned by IntegerUtils.ToBytes are kept as the checksum.
            var crc = IntegerUtils.ToBytes(crc16.Value);
            res.Add(crc[0]);
            res.Add(crc[1]);
            return res;
        }

        public byte[] CRC()
        {
            var res = Result();
            // Serializes the whole record again and returns its last two bytes, the checksum at
            // offsets 28-29.
            return res.Copy(res.Count - 2, 2);
        }
    }
}
