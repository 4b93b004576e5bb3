/*
 * Describes a firmware file and turns it into bytes. Result appends the raw bin data, then a
 * four-byte slice of the additive sum of those bytes as a checksum. Length counts that data plus
 * the four checksum bytes. CRC rebuilds the whole result and returns only its last four bytes. The
 * header fields hold constructor defaults, but Result does not write them.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.Files
{
    public class FirmwareFile : IZmFile
    {
        #region 属性

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private byte _fileVersion;
        public byte FileVersion
        {
            get { return _fileVersion; }
            set { _fileVersion = value; }
        }

        private byte _productType;
        public byte ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        /// <summary>
        /// Length = 5
        /// </summary>
        private byte[] _backup;
        public byte[] Backup
        {
            get { return _backup; }
            set { _backup = value; }
        }

        private string _controllerType;
        public string ControllerType
        {
            get { return _controllerType; }
            set { _controllerType = value; }
        }

        private string _firmwareVersion;
        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; }
        }

        private string _firmwareDateTime;
        public string FirmwareDateTime
        {
            get { return _firmwareDateTime; }
            set { _firmwareDateTime = value; }
        }

        private byte _encryptSeed;
        public byte EncryptSeed
        {
            get { return _encryptSeed; }
            set { _encryptSeed = value; }
        }

        private byte _headerChecksum;
        public byte HeaderChecksum
        {
            get { return _headerChecksum; }
            set { _headerChecksum = value; }
        }

        /// <summary>
        /// bin文件二进制.
        /// </summary>
        private byte[] _binFileDate;
        public byte[] BinFileDate
        {
            get { return _binFileDate; }
            set { _binFileDate = value; }
        }

        public byte FileType
        {
            // Fixed file-type code returned for every instance.
            get { return 4; }
        }

        #endregion

        public FirmwareFile()
        {
            FileName = "F001";
            FileVersion = 0x10;
            ProductType = 0x00;
            Backup = new byte[5];
            ControllerType = "10";
            FirmwareVersion = "1000";
            FirmwareDateTime = "2013-05-20 09:00:00";
            EncryptSeed = 0x00;
            HeaderChecksum = 0x00;
            // With empty bin data, Result yields only the checksum bytes of a zero sum.
            BinFileDate = new byte[0];
        }

        public int Length
        {
            // Relies on Result adding exactly four checksum bytes: 100 bytes of bin data give a
            // Length of 104.
            get { return BinFileDate.Length + 4; }
        }

        public IList<byte> Result()
        {
            var totalBytes = new List<byte>();

            //File Checksum
            int checkSum = 0;
            // The data goes first so that the checksum ends up as the trailing bytes that CRC
            // reads back.
            totalBytes.AddRange(BinFileDate);
            foreach (var binFileDate in BinFileDate)
            {
                // Each byte adds as an unsigned value from 0 to 255 into an int, so the sum is a
                // plain total: bytes 0x01 and 0xFF give 256.
                checkSum += binFileDate;
            }

            var checkSumBytes = IntegerUtils.ToBytes(checkSum);
            // Only a four-byte slice of the converted sum is appended; its byte order depends on
            // IntegerUtils.ToBytes.
            totalBytes.AddRange(ByteUtils.SubBytes(checkSumBytes, 4));
            return totalBytes;
        }

        /// <summary>
        /// 计算CRC
        /// </summary>
        /// <returns></returns>
        public byte[] CRC()
        {
            // Rebuilds the full byte list on each call, so the cost grows with the size of
            // BinFileDate.
            var totalBytes = Result();
            return ByteUtils.Copy(totalBytes, totalBytes.Count - 4, 4);
        }
    }
}
