/*
 * Decodes a file data block reply into a name, a last-block flag, a four-byte block address and
 * the data.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{/// <summary>
/// 读文件数据消息应答
/// </summary>
    public class ReadFileAddrReplyMessage : AbstractZmReplyMessage<ReadFileAddrInfo>
    {
        //399 读数据文件 
        protected override void DecodeBody(byte[] body, ref ReplyResult<ReadFileAddrInfo> result)
        {
            ReadFileAddrInfo info = new ReadFileAddrInfo();
            // A reply carrying group 0xA0 command 0x01, or a body under 14 bytes, yields an empty
            // block with LastBlock true and a zero address instead of reading the fields.
            if ((result.CmdGroup == 0xA0 && result.Cmd == 0x01) || body.Length < 14)
            { //查GEN 空块
                info.FileName = "";
                info.LastBlock = true;
                info.BlockAddr = new byte[4] { 0, 0, 0, 0 };
                info.Data = null;
            }
            else
            {
                info.FileName = ByteUtils.Copy(body, 3, 4).ToCharString();
                info.LastBlock = (body[7] == 1);
                info.BlockAddr = ByteUtils.Copy(body, 8, 4);
                // Two bytes at offset 12 give the data length; with a length of 256, data is read
                // from bytes 14 to 269.
                int dataLength = ByteUtils.Copy(body, 12, 2).ToInt();
                info.Data = ByteUtils.Copy(body, 14, dataLength);
            }
            result.Value = info;
        }
    }
}
