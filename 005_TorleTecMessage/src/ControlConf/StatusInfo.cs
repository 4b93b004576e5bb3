using System;

namespace TorleTec.Message.ControlConf {
    /// <summary>
    /// 状态信息。
    /// </summary>
    public class StatusInfo {

        /// <summary>
        /// 开关。
        /// </summary>
        public byte OnOff {
            // Setters are internal, so these values are filled only inside this assembly and
            // callers elsewhere can only read them.
            get; internal set;
        }
        /// <summary>
        /// 亮度。
        /// </summary>
        public byte Brightness {
            get; internal set;
        }
        /// <summary>
        /// 文件状态。
        /// </summary>
        public byte FileStatus {
            get; internal set;
        }
        /// <summary>
        /// 屏端时间。
        /// </summary>
        public DateTime SystemTime {
            get; internal set;
        }
        /// <summary>
        /// 播放节目数。
        /// </summary>
        public byte ProgramNUM {
            get; internal set;
        }
        /// <summary>
        /// 当前播放文件名。
        /// </summary>
        public string FileName {
            get; internal set;
        }
    }
}
