/*
 * Sets display brightness with group 0xA3 command 0x00.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.LedDisplayConf
{
    public class SetBrightnessMessage : LedDisplayConfMessage
    {
        private byte _BrightnessValue;

        public byte BrightnessValue
        {
            get { return this._BrightnessValue; }
            set { this._BrightnessValue = value; }
        }

        public override byte Cmd { get { return 0x00; } }

        public override IList<byte> Result()
        {
            List<byte> ret = new List<byte>();
            ret.AddRange(base.Result());
            // The value is sent as one raw byte, so the bytes are 0xA3, 0x00, value; no range is
            // checked here.
            ret.Add(this.BrightnessValue);
            return ret;
        }
    }
}
