/*
 * Holds one decoded reply: the raw header and body bytes, the group, command and error bytes, and
 * a typed value filled in by a reply decoder. A static table maps numeric error codes to
 * CmdErrorType. IsAck and IsNack classify the reply from its group and command bytes alone.
 */
using System.Collections.Generic;

namespace TorleTec.Message
{
    /// <summary>
    /// 表示一条应答结果
    /// </summary>
    /// <typeparam name="T">应答结果的值对象类型</typeparam>
    public class ReplyResult<T>
    {
        /// <summary>
        /// The field is static in a generic class, so each closed type such as
        /// ReplyResult&lt;bool&gt; gets its own copy of this table.
        /// </summary>
        public static Dictionary<int, CmdErrorType> ERR_MAP = new Dictionary<int, CmdErrorType>();

        /// <summary>
        /// Runs once per closed type before first use and fills codes 0 through 16. Indexing the
        /// map with any other code throws KeyNotFoundException.
        /// </summary>
        static ReplyResult()
        {
            ERR_MAP[0] = CmdErrorType.ERR_NO;
            ERR_MAP[1] = CmdErrorType.ERR_OUT_OF_GROUP;
            ERR_MAP[2] = CmdErrorType.ERR_NO_CMD;
            ERR_MAP[3] = CmdErrorType.ERR_BUSY;
            ERR_MAP[4] = CmdErrorType.ERR_MEMORY_VOLUMN;
            ERR_MAP[5] = CmdErrorType.ERR_CHECKSUM;
            ERR_MAP[6] = CmdErrorType.ERR_FILENOTEXIST;
            ERR_MAP[7] = CmdErrorType.ERR_FLASH;
            ERR_MAP[8] = CmdErrorType.ERR_FILE_DOWNLOAD;
            ERR_MAP[9] = CmdErrorType.ERR_FILE_NAME;
            ERR_MAP[10] = CmdErrorType.ERR_FILE_TYPE;
            ERR_MAP[11] = CmdErrorType.ERR_FILE_CRC16;
            ERR_MAP[12] = CmdErrorType.ERR_FONT_NOT_EXIST;
            ERR_MAP[13] = CmdErrorType.ERR_FIRMARE_TYPE;
            ERR_MAP[14] = CmdErrorType.ERR_DATE_TIME_FORMAT;
            ERR_MAP[15] = CmdErrorType.ERR_FILE_EXIST;
            ERR_MAP[16] = CmdErrorType.ERr_FILE_BLOCK_NUM;
        }

        /// <summary>
        /// 空的构造函数
        /// </summary>
        public ReplyResult()
        {
             // Empty arrays instead of null let callers read Length on these fields before a
             // decoder has set them.
             PrimaryHeader = new byte[0];
             SecondaryHeader = new byte[0];
             Body = new byte[0];
        }

        #region 属性 

        /// <summary>
        /// 主报文头
        /// </summary>
        public byte[] PrimaryHeader { get; set; }

        /// <summary>
        /// 次报文头
        /// </summary>
        public byte[] SecondaryHeader { get; set; }

        /// <summary>
        /// 报文体
        /// </summary>
        public byte[] Body { get; set; }

        /// <summary>
        /// 命令分组
        /// </summary>
        public byte CmdGroup { get; set; }

        /// <summary>
        /// 命令
        /// </summary>
        public byte Cmd { get; set; }

        /// <summary>
        /// 命令错误类型
        /// </summary>
        public byte CmdError { get; set; }

        /// <summary>
        /// 应答结果值
        /// </summary>
        public T Value { get; set; }

        #endregion

        public bool IsAck()
        {
            // Both checks use group 0xA0, where command 0x00 means ACK and 0x01 means NACK. Any
            // other group or command makes both methods return false.
            return CmdGroup == 0xA0 && Cmd == 0x00;
        }

        public bool IsNack()
        {
            return CmdGroup == 0xA0 && Cmd == 0x01;
        }
    }
}
