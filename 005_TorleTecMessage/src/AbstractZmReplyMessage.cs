/*
 * Decodes a raw reply frame into a ReplyResult: eight bytes of primary header, eight of secondary
 * header, then a body whose first three bytes are group, command and error code, so every subclass
 * DecodeBody reads its fields from body offset 3 onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dratarex.Utils;

namespace TorleTec.Message
{
    public abstract class AbstractZmReplyMessage<T> : IZmReplyMessage<T>
    {
        public ReplyResult<T> Decode(IList<byte> data)
        {
            ReplyResult<T> ret = new ReplyResult<T>();

            const int minDataLength = 19;
            // 19 is the two headers plus the three bytes read at indexes 16 to 18; shorter input
            // returns Cmd and CmdError 0xFF with no headers or body set.
            if (data.Count < minDataLength)
            { // 数据域错误防止list越界
                ret.CmdGroup = 0;
                ret.Cmd = 0xFF;
                ret.CmdError = 0xFF;
                return ret;
            }

            ret.PrimaryHeader = data.Copy(0, 8);
            ret.SecondaryHeader = data.Copy(8, 8);

            ret.Body = data.Copy(16, data.Count - 16);

            ret.CmdGroup = data[16]; //RDGRP
            ret.Cmd = data[17];    //RDCMD
            ret.CmdError = data[18]; //ERC
            // A nonzero error code returns before DecodeBody runs, leaving Value unset.
            if (ret.CmdError != 0)
            {
                return ret;
            }

            DecodeBody(ret.Body, ref ret);

            return ret;
        }

        protected abstract void DecodeBody(byte[] body, ref ReplyResult<T> result);
    }
}
