/*
 * Decodes a read-file reply body into a ReadFileInfo that holds a name, a length and a four-byte
 * CRC32, each read from a fixed offset.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class ReadFileReplyMessage:AbstractZmReplyMessage<ReadFileInfo>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<ReadFileInfo> result)
        {
             ReadFileInfo info=new ReadFileInfo();
            
            // The last field ends at offset 15 (3 + 4 + 4 + 4). A shorter body yields a
            // placeholder name, zero length and a zeroed CRC instead of throwing.
            if(body.Length < 15)
            {           
                info.FileName="????";
                info.Length=0;
                info.CRC32=new byte[4];
            }
            else
            {
                info.FileName=ByteUtils.ToCharString(ByteUtils.Copy(body,3,4));
                info.Length=ByteUtils.ToInt(ByteUtils.Copy(body,7,4));
                info.CRC32=ByteUtils.Copy(body,11,4);
            }

            result.Value=info;
        }
    }
}
