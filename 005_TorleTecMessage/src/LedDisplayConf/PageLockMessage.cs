/*
 * Builds the page lock command, code 0x04, which expects no reply, as a byte list.
 */
using System.Collections.Generic;
using Dratarex.Utils;

namespace TorleTec.Message.LedDisplayConf
{
    /// <summary>
    /// 页数加锁，加锁后该页数将不重播
    /// </summary>
    public class PageLockMessage : LedDisplayConfMessage
    {
        /// <summary>
        /// 节目文件名（最大不超过4个ASCII字符）
        /// </summary>
        public string ProgramLock { get; set; }
        /// <summary>
        /// 页数(缺省值为0，为加锁）
        /// </summary>
        public int PageLock { get; set; }
        public override byte Cmd => 0x04;

        public override bool HasReply => false;

        public override IList<byte> Result()
        {
            var list = new List<byte>();
            // The base bytes come first, so the program name and page follow them in the frame.
            list.AddRange(base.Result());
            // The program name is converted to bytes, then ByteUtils.SubBytes is applied with a
            // width of 4.
            list.AddRange(ByteUtils.SubBytes(StringUtils.ToBytes(ProgramLock), 4));
            // The page number is converted to bytes, then ByteUtils.SubBytes is applied with a
            // width of 2.
            list.AddRange(ByteUtils.SubBytes(IntegerUtils.ToBytes(PageLock), 2));
            return list;
        }
    }
}
