using System.Collections.Generic;
using TorleTec.Message;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// The status text that dialogs and writers leave for the main window's status bar.
    /// </summary>
    public class StatusMessage
    {
        private static string message;

        public static string Message
        {
            get { return message; }
            set { message = value; }
        }

        private static readonly Dictionary<CmdErrorType, string> ERR_TEXTS = new Dictionary<CmdErrorType, string>
        {
            { CmdErrorType.ERR_OUT_OF_GROUP, "命令组错误" },
            { CmdErrorType.ERR_NO_CMD, "命令不存在" },
            { CmdErrorType.ERR_BUSY, "控制器忙" },
            { CmdErrorType.ERR_MEMORY_VOLUMN, "存储空间不足" },
            { CmdErrorType.ERR_CHECKSUM, "校验错误" },
            { CmdErrorType.ERR_FILENOTEXIST, "文件不存在" },
            { CmdErrorType.ERR_FLASH, "存储器错误" },
            { CmdErrorType.ERR_FILE_DOWNLOAD, "文件下载错误" },
            { CmdErrorType.ERR_FILE_NAME, "文件名错误" },
            { CmdErrorType.ERR_FILE_TYPE, "文件类型错误" },
            { CmdErrorType.ERR_FILE_CRC16, "文件校验错误" },
            { CmdErrorType.ERR_FONT_NOT_EXIST, "字库不存在" },
            { CmdErrorType.ERR_FIRMARE_TYPE, "固件类型错误" },
            { CmdErrorType.ERR_DATE_TIME_FORMAT, "时间格式错误" },
            { CmdErrorType.ERR_FILE_EXIST, "文件已存在" },
            { CmdErrorType.ERr_FILE_BLOCK_NUM, "文件块号错误" }
        };

        /// <summary>
        /// The outcome of a command from its reply's error code: 0 gives "成功", a controller
        /// error "失败(reason)", and 0xFF, the code a missing or short reply decodes to,
        /// "失败(控制器无应答)".
        /// </summary>
        public static string ResultMessage(byte cmdError)
        {
            CmdErrorType type;
            if (!ReplyResult<bool>.ERR_MAP.TryGetValue(cmdError, out type))
            {
                return cmdError == 0xFF ? "失败(控制器无应答)" : "失败(错误码" + cmdError + ")";
            }
            return type == CmdErrorType.ERR_NO ? "成功" : "失败(" + ERR_TEXTS[type] + ")";
        }
    }
}
