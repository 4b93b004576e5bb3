/*
 * Ping request of the control-config group, sent as command byte 0x00; its reply decodes to true
 * on ACK and false on NACK.
 */
namespace TorleTec.Message.ControlConf
{
    /// <summary>
    /// Ping消息
    /// </summary>
    public class PingMessage:ControlConfMessage<bool>
    {
        public override byte Cmd
        {
            get
            {
                return 0x00;
            }
        }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }
    }
}
