namespace TorleTec.Message
{
    /// <summary>
    /// 命令错误类型, in the order of the controller's error codes 0 to 16 (ReplyResult.ERR_MAP).
    /// </summary>
    public enum CmdErrorType
    {
        ERR_NO,
        ERR_OUT_OF_GROUP,
        ERR_NO_CMD,
        ERR_BUSY,
        ERR_MEMORY_VOLUMN,
        ERR_CHECKSUM,
        ERR_FILENOTEXIST,
        ERR_FLASH,
        ERR_FILE_DOWNLOAD,
        ERR_FILE_NAME,
        ERR_FILE_TYPE,
        ERR_FILE_CRC16,
        ERR_FONT_NOT_EXIST,
        ERR_FIRMARE_TYPE,
        ERR_DATE_TIME_FORMAT,
        ERR_FILE_EXIST,
        ERr_FILE_BLOCK_NUM
    }
}
