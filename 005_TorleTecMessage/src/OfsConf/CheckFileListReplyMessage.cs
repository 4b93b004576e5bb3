/*
 * Decodes a file list check reply: DirList is the two bytes at body offset 3, just after the
 * group, command and error bytes.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class CheckFileListReplyMessage : AbstractZmReplyMessage<CheckFileListInfo>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<CheckFileListInfo> result)
        {
            CheckFileListInfo info = new CheckFileListInfo();
            info.DirList = body.Copy(3, 2).ToInt();
        
            result.Value = info;
        }
    }
}
