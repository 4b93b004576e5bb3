using System;

namespace TorleTec.Core
{
    /// <summary>
    /// Progress and result details for one file sent to a display board.
    /// </summary>
    public class ZmFileWriterEventArgs
    {
        private string id;
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary> 文件别名 </summary>
        private string aliasName;
        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }
        /// <summary>
        /// 写入文件完成状态码：
        /// 0：写入文件成功 〉 0：实际完成的百分之值
        /// 空间不足： -1
        /// DTU FullID为空：-2
        /// 信号质量差：-3
        /// 超时：-4
        /// 写入CRC校验错误：-5
        /// 写入失败：-6
        /// 中断：-7
        /// </summary>
        private int code;
        public int Code
        {
            get { return code; }
            set { code = value; }
        }
        /// <summary>已完成大小</summary>
        private int current;
        public int Current
        {
            get { return current; }
            set { current = value; }
        }
        /// <summary>剩余存储大小</summary>
        private int sizeAvailable;
        public int SizeAvailable
        {
            get { return sizeAvailable; }
            set { sizeAvailable = value; }
        }
        /// <summary>总大小</summary>
        private int total;
        public int Total
        {
            get { return total; }
            set { total = value; }
        }
        /// <summary>
        /// Integer percentage of Current against Total, truncated and capped at 100. For example,
        /// 250 of 1000 gives 25, and 1200 of 1000 gives 100. The product 100 * current is computed
        /// in long, so large transfers cannot overflow it.
        /// </summary>
        public int Percent
        {
            get
            {
                // A zero Total would throw on division, so it reports 0 instead.
                if (total != 0)
                    return (100L * current / total) > 100 ? 100 : (int)(100L * current / total);
                return 0;

            }
        }

        /// <summary>传输完成</summary>
        private bool completed;
        public bool Completed
        {
            get { return completed; }
            set { completed = value; }
        }

        private Exception ex;
        public Exception Ex
        {
            get { return ex; }
            set { ex = value; }
        }
    }
}
