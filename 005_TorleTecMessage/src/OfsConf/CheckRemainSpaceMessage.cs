/*
 * Requests the controller's free space with group 0xA1 command 0x06 and sends no payload beyond
 * the command bytes.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class CheckRemainSpaceMessage : OfsConfMessage<RemainSpaceInfo>
    {
        public override byte Cmd { get { return 0x06; } }

        public override bool HasReply { get { return true; } }

        public override IZmReplyMessage<RemainSpaceInfo> CreateReplyMessage()
        {
            return new CheckRemainSpaceReplyMessage();
        }
    }

    /// <summary>
    /// Its setter is internal, so only code in this assembly can set SizeAvailable.
    /// </summary>
    public class RemainSpaceInfo
    {
        private int _SizeAvailable;
        public int SizeAvailable { get { return this._SizeAvailable; } internal set { this._SizeAvailable = value; } }
    }
}
