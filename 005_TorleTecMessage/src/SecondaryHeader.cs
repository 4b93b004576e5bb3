/*
 * Holds the five routing fields that start the CRC-covered part of every frame and writes them in
 * a fixed order: send mode, screen id, device type, reply mode, protocol version.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message
{
    public class SecondaryHeader
    {
        public byte SendMode { get; set; }

        public byte ScreenId { get; set; }

        public byte[] DeviceType { get; set; }

        public byte ReplyMode { get; set; }

        public byte ProtocolVersion { get; set; }

        public SecondaryHeader()
        {
            // With this default of 0x03, Encode leaves ReplyMode as set here; only a SendMode of
            // 0x00 makes it derive ReplyMode from the message.
            this.SendMode=0x03;
            this.ScreenId=0;
            this.DeviceType=new byte[]{0x57,0x00};
            this.ReplyMode=0x00;
            
            this.ProtocolVersion=0x00;
        }

        public IList<byte> Result()
        {
            var result=new List<byte>();

            result.Add(SendMode);
            result.Add(ScreenId);
            result.AddRange(ByteUtils.SubBytes(DeviceType,2));
            result.Add(ReplyMode);
            result.Add(ProtocolVersion);
            

            return result;
        }
    }
}
