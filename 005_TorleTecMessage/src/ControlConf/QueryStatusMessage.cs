/*
 * Defines the status query command, code 0x02, which expects a reply, and the decoder for that
 * reply. CreateReplyMessage hands out a QueryStatusReplyMessage, whose DecodeBody reads fields at
 * fixed byte offsets into a new StatusInfo and stores it in result.Value.
 */
using System;
using Dratarex.Utils;

namespace TorleTec.Message.ControlConf
{
    /// <summary>
    /// 查询显示屏状态与系统时间/节目状态/节目号及文件名的指令
    /// </summary>
    public class QueryStatusMessage : ControlConfMessage<StatusInfo>
    {
        public override byte Cmd => 0x02;

        public override bool HasReply => true;

        public override IZmReplyMessage<StatusInfo> CreateReplyMessage()
        {
            return new QueryStatusReplyMessage();
        }
    }

    /// <summary>
    /// 查询显示屏状态与系统时间/节目状态/节目号及文件名的指令回复
    /// </summary>
    public class QueryStatusReplyMessage : AbstractZmReplyMessage<StatusInfo>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<StatusInfo> result)
        {
            var info = new StatusInfo();

            // Fields start at offset 3. A body shorter than 15 bytes throws
            // IndexOutOfRangeException.
            info.OnOff = body[3];
            info.Brightness = body[4];
            info.FileStatus = body[5];
            int yearHigh = ByteUtils.ToBCDInt(body[6]);
            int yearLow = ByteUtils.ToBCDInt(body[7]);
            // If the two year bytes convert to 12 and 34, the year is 12 * 100 + 34 = 1234.
            int year = yearHigh * 100 + yearLow;
            int month = ByteUtils.ToBCDInt(body[8]);
            int day = ByteUtils.ToBCDInt(body[9]);
            // Offset 10 is skipped between day and hour.
            int hour = ByteUtils.ToBCDInt(body[11]);
            int minute = ByteUtils.ToBCDInt(body[12]);
            int second = ByteUtils.ToBCDInt(body[13]);
            // Out-of-range parts, such as month 0, make this constructor throw
            // ArgumentOutOfRangeException.
            info.SystemTime = new DateTime(year, month, day, hour, minute, second);
            info.ProgramNUM = body[14];
            // The file name comes from the four bytes at offsets 15 to 18.
            info.FileName = ByteUtils.ToCharString(ByteUtils.Copy(body, 15, 4));
            result.Value = info;
        }
    }
}
