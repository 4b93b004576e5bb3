/*
 * Holds a firmware's name, version and build time; only code in the same assembly can set them, so
 * other callers read them only.
 */
using System;
using Dratarex.Utils;

namespace TorleTec.Message.ControlConf
{
    public class FirmwareInfo
    {
        private string _firmwareName;
        public string FirmwareName
        {
            get { return _firmwareName; }
            internal set { _firmwareName = value; }
        }

        private string _firmwareVersion;

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            internal set { _firmwareVersion = value; }
        }

        /// <summary>
        /// Kept as a DateTime, while FirmwareFile keeps its firmware time as a string.
        /// </summary>
        private DateTime _firmwareDateTime;

        public DateTime FirmwareDateTime
        {
            get { return _firmwareDateTime; }
            internal set { _firmwareDateTime = value; }
        }
    }
}
