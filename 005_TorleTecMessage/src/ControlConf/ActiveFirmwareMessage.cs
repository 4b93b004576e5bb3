/*
 * Asks the controller to activate a firmware by name with group 0xA2 command 0x05, and expects an
 * AckNack reply.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.ControlConf
{
    public class ActiveFirmwareMessage : ControlConfMessage<bool>
    {
        private string _FirmwareName;

        public string FirmwareName
        {
            get { return this._FirmwareName; }
            set { this._FirmwareName = value; }
        }

        public override byte Cmd { get { return 0x05; } }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }

        public override IList<byte> Result()
        {
            List<byte> ret = new List<byte>();
            ret.AddRange(base.Result());
            // The name goes through SubBytes(4), matching the four-byte name field that
            // QueryFirmwareReplyMessage reads at body offset 3.
            ret.AddRange(this._FirmwareName.ToBytes().SubBytes(4));
            return ret;
        }
    }
}
