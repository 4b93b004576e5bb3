/*
 * Reads free space from the four bytes at body offset 3, after the group, command and error bytes;
 * nothing else in the body is read.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class CheckRemainSpaceReplyMessage : AbstractZmReplyMessage<RemainSpaceInfo>
    {
        //检查LED控制卡剩余空间
        protected override void DecodeBody(byte[] body, ref ReplyResult<RemainSpaceInfo> result)
        {
            RemainSpaceInfo info = new RemainSpaceInfo();
            info.SizeAvailable = ByteUtils.Copy(body, 3, 4).ToInt();
            result.Value = info;
        }
    }
}
