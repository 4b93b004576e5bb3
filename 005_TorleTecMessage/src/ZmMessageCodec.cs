/*
 * Frames outgoing messages and unframes replies. Encode writes the secondary header, a two-byte
 * body length and the body, then appends a CRC16 over those bytes. It escapes that whole run so
 * the marker bytes 0xA5 and 0x5A cannot appear inside it, and wraps it between the primary header
 * and a 0x5A tail. Decode undoes only the escaping and passes the bytes to the reply message's own
 * Decode. The CRC16 and CRC32 helpers sit outside this path.
 */
using System.Collections.Generic;
using Dratarex.Utils;
using CRC;


namespace TorleTec.Message
{
    public class ZmMessageCodec
    {
        /// <summary>
        /// 计算CRC16
        /// </summary>
        /// <param name="data"></param>
        /// <returns>
        /// 返回2个字节的数据
        /// </returns>
         public static byte[] CRC16(IList<byte> data)
         {
             CRC.CRC16 crc=new CRC.CRC16();
             crc.Crc(ByteUtils.ToByteArray(data));
             
             return ByteUtils.SubBytes(IntegerUtils.ToBytes(crc.Value),2);
         }

         /// <summary>
         /// 计算CRC32
         /// </summary>
         /// <param name="data"></param>
         /// <returns></returns>
        public static byte[] CRC32(IList<byte> data)
         {
             Crc32 crc=new Crc32();
             crc.Crc(ByteUtils.ToByteArray(data));

             return IntegerUtils.ToBytes(crc.Value);
         }

        /// <summary>
        /// 编码
        /// </summary>
        /// <returns></returns>
        public static IList<byte> Encode<T>(PrimaryHeader ph,SecondaryHeader sh,IZmMessage<T> message,bool convert=true)
        {
            if(sh.SendMode==0x00)
            {
                // This writes into the caller's header, so a reused SecondaryHeader keeps the last
                // ReplyMode set here.
                sh.ReplyMode=(message.HasReply)?(byte)0x01:(byte)0x00;
            }
            
            IList<byte> body=message.Result();

            byte[] bodyLenBytes=IntegerUtils.ToBytes(body.Count);

            List<byte> original=new List<byte>();

            original.AddRange(sh.Result());
            original.Add(bodyLenBytes[0]);
            original.Add(bodyLenBytes[1]);
            original.AddRange(body);

            // The checksum covers the unescaped bytes, so a receiver must unescape before checking
            // it; the primary header and the tail are not covered.
            CRC.CRC16 crc16=new CRC.CRC16();
             crc16.Crc(original.ToArray());
             
             byte[] crcbuffer= IntegerUtils.ToBytes(crc16.Value);

             // Only the first two bytes of the converted CRC value are appended.
             original.Add(crcbuffer[0]);
             original.Add(crcbuffer[1]);

             List<byte> result=new List<byte>();

             result.AddRange(ph.Result());
             // With convert false the raw bytes are sent, so any 0xA5 or 0x5A inside them would
             // look like frame markers.
             result.AddRange((convert)?EncodeConvert(original):original);
             result.Add(0x5A);

             return result;
        }

        public static ReplyResult<T> Decode<T>(IZmReplyMessage<T> message,IList<byte> replyBytes)
        {
            // Any 0xA5 head or 0x5A tail in replyBytes passes through unchanged, since only 0xA6
            // and 0x5B start a pair.
            List<byte> converted= DecodeConvert(replyBytes);
            
            return message.Decode(converted);
                
        }

        private static IList<byte> EncodeConvert(IList<byte> source)
        {
            List<byte> result =new List<byte>();

            for(int c=0;c<source.Count;c++)
            {
                // Each reserved byte becomes a two-byte pair led by 0xA6 or 0x5B, so 01 A5 5A
                // yields 01 A6 02 5B 02. A literal A6 becomes A6 01, so a lead byte always starts
                // a pair.
                if(source[c] == 0xA5)
                {
                    result.Add(0xA6);

                    result.Add(0x02);
                }
                else if(source[c] == 0xA6)
                {
                    result.Add(0xA6);
                    result.Add(0x01);
                }
                else if(source[c] == 0x5A)
                {
                    result.Add(0x5B);

                    result.Add(0x02);
                }
                else if(source[c] == 0x5B)
                {
                    result.Add(0x5B);
                    result.Add(0x01);
                }
                else
                {
                    result.Add(source[c]);
                }
            }

            return result;
        }

        private static List<byte> DecodeConvert(IList<byte> source)
        {
            List<byte> result=new List<byte>();

            for(int c=0;c<source.Count;c++)
            {
                if(source[c] == 0xA6 )
                {
                    // Moves to the pair's second byte; if it is neither 0x02 nor 0x01, both bytes
                    // are dropped from the output.
                    c++;

                    if(source[c] == 0x02)
                    {
                        result.Add(0xA5);
                    }
                    else if(source[c] == 0x01)
                    {
                        result.Add(0xA6);
                    }
                }
                else if(source[c]==0x5B)
                {
                    c++;

                    if(source[c] == 0x02)
                    {
                        result.Add(0x5A);
                    }
                    else if(source[c] == 0x01)
                    {
                        result.Add(0x5B);
                    }
                }
                else
                {
                    result.Add(source[c]);
                }
            }

            return result;
        }
    }
}
