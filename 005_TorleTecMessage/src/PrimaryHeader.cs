/*
 * Builds the frame's leading bytes from one head byte, 0xA5 by default; Encode puts them before
 * the escaped section, where 0xA5 never appears unescaped.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message
{
    public class PrimaryHeader
    {
        public byte FrameHead { get; set; }

        public PrimaryHeader()
        {
            this.FrameHead=0xA5;
        }

        public IList<byte> Result()
        {
            var result=new List<byte>();

            result.AddRange(ByteUtils.Expand(this.FrameHead,8));

            return result;
        }
    }
    
}
