/*
 * Builds the command 0x02 request that announces a file. The base class output comes first, then a
 * 4-byte file name, a 4-byte length and a 4-byte CRC32. The device's answer is parsed as an ack or
 * nack into a bool.
 */
using System.Collections.Generic;
using TorleTec.Message.ControlConf;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf {
    /// <summary>
    /// 写入文件信息。
    /// </summary>
    public class WriteFileInfoMessage : OfsConfMessage<bool> {
        #region OfsConf Message
        public override byte Cmd {
            get { return 0x02; }
        }
        public string FileName {
            get; set;
        }
        public int Length {
            get; set;
        }
        public byte[] CRC32 {
            get; set;
        }

        public override IZmReplyMessage<bool> CreateReplyMessage() {
            return new AckNackReplyMessage();
        }

        public override IList<byte> Result() {
            var res = new List<byte>();
            res.AddRange(base.Result());
            res.AddRange(StringUtils.ToBytes(FileName).SubBytes(4));
            res.AddRange(IntegerUtils.ToBytes(Length).SubBytes(4));
            res.AddRange(CRC32.SubBytes(4));
            return res;
        }
        #endregion
    }
}
