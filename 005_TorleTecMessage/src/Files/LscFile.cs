/*
 * Parses an LSC byte record in one pass, with offset as a cursor moved past each field. The record
 * is a scan-mode byte, then a key and a description, each with a 2-byte length prefix and decoded
 * as GB2312 text. Seven single-byte settings follow, then a control table with a 1-byte length
 * prefix and five trailing bytes.
 */
using System.Text;
using Dratarex.Utils;

namespace TorleTec.Message.Files {
    /// <summary>
    /// LSC文件。
    /// </summary>
    public class LscFile {
        #region properties
        public byte ScanMode {
            get; private set;
        }

        public string Key {
            get; private set;
        }

        public string Description {
            get; private set;
        }

        public byte RowsPerChannel {
            get; private set;
        }

        public byte DecodeMode {
            get; private set;
        }

        public byte UMode {
            get; private set;
        }

        public byte ColFloadMode {
            get; private set;
        }

        public byte UnitWidth {
            get; private set;
        }

        public byte UnitHeight {
            get; private set;
        }

        public byte Blank1 {
            get; private set;
        }

        public byte[] ConTableData {
            get; private set;
        }

        public byte[] Reverse {
            get; private set;
        }
        #endregion

        public LscFile(byte[] data) {
            var offset = 0;
            ScanMode = data[offset++];
            // Example: if bytes 1-2 give 3, the key is bytes 3-5 and the description length is
            // read from bytes 6-7.
            var keyLength = data.Copy(offset, 2).ToInt();
            offset += 2;
            Key = Encoding.GetEncoding("GB2312").GetString(data.Copy(offset, keyLength));
            offset += keyLength;
            var descLength = data.Copy(offset, 2).ToInt();
            offset += 2;
            Description = Encoding.GetEncoding("GB2312").GetString(data.Copy(offset, descLength));
            offset += descLength;
            RowsPerChannel = data[offset++];
            DecodeMode = data[offset++];
            UMode = data[offset++];
            ColFloadMode = data[offset++];
            UnitWidth = data[offset++];
            UnitHeight = data[offset++];
            Blank1 = data[offset++];
            // The table length is a single byte, so ConTableData holds at most 255 bytes.
            var conLength = data[offset++];
            ConTableData = data.Copy(offset, conLength);
            offset += conLength;
            // Read at whatever offset the variable-length fields leave, so data must reach 5 bytes
            // past the table.
            Reverse = data.Copy(offset, 5);
        }
    }
}
