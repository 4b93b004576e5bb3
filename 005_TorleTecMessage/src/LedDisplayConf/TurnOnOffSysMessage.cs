/*
 * Builds an LED-display-config request with command 0x01 whose body is the base message bytes
 * followed by the single TurnOnOff byte, whatever value the caller set.
 */
using System.Collections.Generic;

namespace TorleTec.Message.LedDisplayConf
{
    public class TurnOnOffSysMessage:LedDisplayConfMessage
    {
        public byte TurnOnOff
        {
            get; set;
        }

        public override byte Cmd
        {
            get
            {
                return 0x01;
            }
        }

        public override IList<byte> Result()
        {
            List<byte> result=new List<byte>();

            result.AddRange(base.Result());

            result.Add(TurnOnOff);

            return result;
        }
    }
}
