/*
 * Sends the OfsConf flash-format command 0x00 and reads the reply as an acknowledge or reject
 * bool.
 */
namespace TorleTec.Message.OfsConf
{
    public class FormatMessage : OfsConfMessage<bool>
    {
        /// <summary>
        /// ZM+ONLINE OfsConf 格式化闪存命令
        /// </summary>
        public override byte Cmd => 0x00;

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }
    }
}
