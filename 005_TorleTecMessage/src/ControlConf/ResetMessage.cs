/*
 * Reset command, code 0x01, whose reply is decoded by AckNackReplyMessage into a boolean.
 */
namespace TorleTec.Message.ControlConf
{
    /// <summary>
    /// 复位显示屏指令
    /// </summary>
    public class ResetMessage : ControlConfMessage<bool>
    {
        public override byte Cmd => 0x01;

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }
    }
}
