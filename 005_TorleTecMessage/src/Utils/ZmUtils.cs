/*
 * Converts DayOfWeek to the device's weekday code, Monday 1 through Sunday 7, where .NET itself
 * counts Sunday as 0; CorrectSysTimeMessage sends the result as its weekday byte.
 */
using System;
using System.Linq;
using Dratarex.Utils;

namespace TorleTec.Message.Utils
{
    public static class ZmUtils
    {
        //给定日期转换成TCP消息的中需要传输的code
        //number of the day , from 1(Monday) to 7(Sunday)
        public static int ToZmCode(this DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Saturday:
                    return 6;
                case DayOfWeek.Sunday:
                    return 7;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                // Any value outside the seven named days, such as a cast integer, maps to 0.
                default: return 0;
            }
        }
    }
}
