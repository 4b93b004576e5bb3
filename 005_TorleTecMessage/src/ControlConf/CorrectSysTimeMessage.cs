/*
 * Sets the controller clock with group 0xA2 command 0x03, sending eight fields, each passed
 * through ToBCD, after the command bytes, and expects an AckNack reply.
 */
using System;
using System.Collections.Generic;
using Dratarex.Utils;
using TorleTec.Message.Utils;

namespace TorleTec.Message.ControlConf
{
    public class CorrectSysTimeMessage : ControlConfMessage<bool>
    {
        private DateTime _SystemTime;

        public CorrectSysTimeMessage()
        {
            // Defaults to the time of construction, not of sending; set SystemTime again if the
            // message is kept before Result is called.
            this.SystemTime = DateTime.Now;
        }

        public DateTime SystemTime
        {
            get { return this._SystemTime; }
            set { this._SystemTime = value; }
        }

        public override byte Cmd { get { return 0x03; } }

        public override bool HasReply { get { return true; } }

        public override IZmReplyMessage<bool> CreateReplyMessage()
        {
            return new AckNackReplyMessage();
        }

        public override IList<byte> Result()
        {
            int year = this.SystemTime.Year;
            byte[] time = new byte[8];
            // The year is split into two bytes; for 2024, time[0] comes from 20 and time[1] from
            // 24.
            time[0] = (year / 100).ToBCD();
            time[1] = (year % 100).ToBCD();
            time[2] = this.SystemTime.Month.ToBCD();
            time[3] = this.SystemTime.Day.ToBCD();
            // The weekday uses ToZmCode, so Monday is 1 and Sunday is 7.
            time[4] = this.SystemTime.DayOfWeek.ToZmCode().ToBCD();
            time[5] = this.SystemTime.Hour.ToBCD();
            time[6] = this.SystemTime.Minute.ToBCD();
            time[7] = this.SystemTime.Second.ToBCD();

            List<byte> ret = new List<byte>();
            ret.AddRange(base.Result());
            ret.AddRange(time);
            return ret;
        }
    }
}
