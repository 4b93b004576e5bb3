/*
 * Builds the command 5 request in the LedDisplayConf group by appending one lock byte to whatever
 * frame the parent class produces.
 */
using System.Collections.Generic;

namespace TorleTec.Message.LedDisplayConf
{
    public class WarningMessage : LedDisplayConfMessage
    {
        #region Overrides of ZmBaseMessage

        public override byte Cmd
        {
            get { return 5; }
        }

        #endregion

        #region 属性

        /// <summary>
        /// 0为不锁，非0为锁
        /// </summary>
        public byte WarnLock { get; set; }

        #endregion

        public override IList<byte> Result()
        {
            List<byte> result = new List<byte>();
            // The base bytes go in first, so the lock byte is always the last byte of the frame.
            result.AddRange(base.Result());
            result.Add(WarnLock);
            return result;
        }
    }
}
