/*
 * Builds an OFS-config request with command 0x09 that carries text as encoded bytes after two
 * option bytes and a length. The constructor is private, so Pack is the only way to create one.
 * The reply decodes to an ACK/NACK bool.
 */
using System.Collections.Generic;
using System.Text;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class WriteInterruptMessage : OfsConfMessage<bool>
    {
        public override byte Cmd
        {
            get
            {
                return 0x09;
            }
        }

        public byte StuntType { get; set; }

        public byte MoveSpeed { get; set; }

        public byte[] Data { get; set; }
        
        private WriteInterruptMessage()
        {
            this.StuntType=0x00;
            this.MoveSpeed=0x00;
            this.Data=new byte[0];
        }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }

        public override IList<byte> Result()
        {
            // The length counts encoded bytes, not characters, and only its first two bytes are
            // written.
            byte[] sizeData=IntegerUtils.ToBytes(Data.Length);
            
            List<byte> result=new List<byte>();

            result.AddRange(base.Result());

            result.Add(this.StuntType);
            result.Add(this.MoveSpeed);

            result.Add(sizeData[0]);
            result.Add(sizeData[1]);

            result.AddRange(this.Data);
            

            return result;
        }

        public static WriteInterruptMessage Pack(string content,byte stuntType,byte moveSpeed,Encoding encoding)
        {
            // Line endings are normalized before encoding, so in ASCII "a\r\nb" becomes three
            // bytes and the length field says 3.
            content=content.Replace("\r\n","\n");

            byte[] data=encoding.GetBytes(content);

            WriteInterruptMessage message=new WriteInterruptMessage();

            message.StuntType=stuntType;
            message.MoveSpeed=moveSpeed;
            message.Data=data;

            return message; 
        }
    }
}
