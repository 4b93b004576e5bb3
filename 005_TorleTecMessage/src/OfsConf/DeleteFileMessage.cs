/*
 * Builds an OFS-config request with command 0x01 that lists file names; its reply decodes to true
 * on ACK and false on NACK.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class DeleteFileMessage : OfsConfMessage<bool>
    {

        public override byte Cmd
        {
            get
            {
                return 0x01;
            }
        }

        public IList<string> Files { get; set; }

        public DeleteFileMessage()
        {
            Files=new List<string>();
        }

        public override IList<byte> Result()
        {
            byte[] numbs=IntegerUtils.ToBytes(Files.Count);

            List<byte> result=new List<byte>();

            result.AddRange(base.Result());

            // Only the first two bytes of the converted count are sent, so the count field is two
            // bytes wide.
            result.Add(numbs[0]);
            result.Add(numbs[1]);

            foreach(string file in Files)
            {
                // Names follow one another with no separator or per-name length, and each is
                // passed through SubBytes with width 4.
                result.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(file),4));
            }

            return result;
        }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }
    }



}
