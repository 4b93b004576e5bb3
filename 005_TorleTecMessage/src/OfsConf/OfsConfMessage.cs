/*
 * Base for group 0xA1 commands, which always expect a reply, together with the file list check
 * request and its result type.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public abstract class OfsConfMessage<T> : AbstractZmMessage<T>
    {
        public override byte CmdGroup { get { return 0xA1; } }

        public override bool HasReply { get { return true; } }
    }

    //387 查分区目录 
    public class CheckFileListMessage : OfsConfMessage<CheckFileListInfo>
    {
        /// <summary>
        /// This is the same command byte as QueryFirmwareMessage, but the group byte 0xA1 keeps the
        /// two apart.
        /// </summary>
        public override byte Cmd { get { return 0x04; } }

        public override IZmReplyMessage<CheckFileListInfo> CreateReplyMessage()
        {
            return new CheckFileListReplyMessage();
        }

        /// <summary>
        /// Produces the same two bytes as the base, because this request has no payload.
        /// </summary>
        public override IList<byte> Result()
        {
            List<byte> ret = new List<byte>();
            ret.AddRange(base.Result());
            return ret;
        }
    }

    public class CheckFileListInfo
    {
        private int _DirList;
        /// <summary>
        /// The setter is internal, so only code in this assembly fills DirList.
        /// </summary>
        public int DirList { get { return this._DirList; } internal set { this._DirList = value; } }
    }
}
