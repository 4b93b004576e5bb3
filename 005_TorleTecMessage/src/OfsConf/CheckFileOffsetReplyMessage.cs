/*
 * Decodes the body of the file-offset query reply into a CheckFileOffsetAddressInfo and places it
 * on the shared result. A body that is too short yields a placeholder record instead of an
 * exception.
 */
using TorleTec.Message.LedDisplayConf;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class CheckFileOffsetReplyMessage : AbstractZmReplyMessage<CheckFileOffsetAddressInfo>
    {
        #region Overrides of AbstractReplyMessage

        protected override void DecodeBody(byte[] body, ref ReplyResult<CheckFileOffsetAddressInfo> result)
        {
            CheckFileOffsetAddressInfo value = new CheckFileOffsetAddressInfo();            
            // The fields are read up to byte 19, so a body under 20 bytes gets a placeholder:
            // status 2, name "????", length 0, and zeroed 4-byte CRC and offset.
            if (body.Length < 20)
            {
                value.IsOperating = 2;
                value.FileName = "????";
                value.Length = 0;
                value.CRC32 = new byte[4];
                value.FileOffset = new byte[4];
            }
            else
            {
                // Bytes 0–2 are skipped. Byte 3 is the status, 4–7 the name, 8–11 the length,
                // 12–15 the CRC32 and 16–19 the offset.
                value.IsOperating = body[3];
                value.FileName = ByteUtils.ToCharString(ByteUtils.Copy(body, 4, 4));
                value.Length = ByteUtils.ToInt(ByteUtils.Copy(body, 8, 4));
                value.CRC32 = ByteUtils.Copy(body, 12, 4);
                value.FileOffset = ByteUtils.Copy(body, 16, 4);
            }
            
            result.Value=value;
        }

        #endregion
    }
}
