/*
 * Requests firmware details with group 0xA2 command 0x04; QueryFirmwareReplyMessage decodes the
 * reply into FirmwareInfo.
 */
namespace TorleTec.Message.ControlConf
{
    public class QueryFirmwareMessage : ControlConfMessage<FirmwareInfo>
    {
        public override byte Cmd { get { return 0x04; } }

        public override IZmReplyMessage<FirmwareInfo> CreateReplyMessage()
        {
            return new QueryFirmwareReplyMessage();
        }
    }
}
