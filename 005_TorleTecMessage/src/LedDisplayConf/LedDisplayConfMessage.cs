/*
 * Base for group 0xA3 commands; every one expects a reply, which is answered with an AckNack
 * decoded as bool.
 */
namespace TorleTec.Message.LedDisplayConf
{
    public abstract class LedDisplayConfMessage : AbstractZmMessage<bool>
    {
        public override byte CmdGroup { get { return 0xA3; } }

        public override bool HasReply { get { return true; } }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }
    }
}
