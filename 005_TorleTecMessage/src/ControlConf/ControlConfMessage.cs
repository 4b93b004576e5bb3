/*
 * Shared base for group 0xA2 commands, all of which expect a reply.
 */
namespace TorleTec.Message.ControlConf
{
    public abstract class ControlConfMessage<T> : AbstractZmMessage<T>
    {
        public override byte CmdGroup { get { return 0xA2; } }

        public override bool HasReply { get { return true; } }
    }
}
