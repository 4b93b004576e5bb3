/*
 * Base for outgoing commands: Result yields the two bytes CmdGroup then Cmd, which subclasses
 * extend by calling base.Result() and appending their payload; HasReply defaults to false.
 */
using System.Collections.Generic;

namespace TorleTec.Message
{
    public abstract class AbstractZmMessage<T> : IZmMessage<T>
    {
        public abstract byte CmdGroup { get; }

        public abstract byte Cmd { get; }

        public abstract IZmReplyMessage<T> CreateReplyMessage();

        public virtual bool HasReply { get { return false; } }

        public virtual IList<byte> Result()
        {
            List<byte> ret = new List<byte>();
            ret.Add(this.CmdGroup);
            ret.Add(this.Cmd);
            return ret;
        }
    }
}
