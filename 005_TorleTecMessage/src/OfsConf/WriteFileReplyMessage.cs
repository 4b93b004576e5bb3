/*
 * Decodes a reply body to the four bytes that follow its first three; Array.Copy throws on a body
 * shorter than seven bytes.
 */
using System;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class WriteFileReplyMessage:AbstractZmReplyMessage<byte[]>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<byte[]> result)
        {
            byte[] value=new byte[4];
            
            Array.Copy(body,3,value,0,4);

            result.Value=value;
        }
    }
}
