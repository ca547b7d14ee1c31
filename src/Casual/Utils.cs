/*
 * Static time helpers: converting Unix seconds to a local DateTime, formatting second counts as
 * minutes and seconds, and reading the current Unix time in seconds or milliseconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Casual
{
    public class Utils
    {
        //转换时间戳
        public static DateTime ConverIntDataTime(uint d)
        { 
            // Treats d as seconds after the Unix epoch, shifting the epoch to local time before
            // adding them; as a uint, d cannot be negative.
            DateTime time = DateTime.MinValue; DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0)); time = startTime.AddSeconds(d); 
            return time;
        }

        /// <summary>
        /// Formats as mm:ss with days and hours folded into minutes: 3725 s gives "62:05". A negative
        /// duration gives an empty string.
        /// </summary>
        public static String sec_to_hms(int duration)
        {
            TimeSpan ts = new TimeSpan(0, 0, System.Convert.ToInt32(duration));
            int hours = (int)ts.TotalHours;
            string returnValue = "";
            if (hours > 0)
            {
                returnValue = string.Format("{0:00}", hours * 60 + ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            }
            if (hours == 0 && ts.Minutes > 0)
            {
                returnValue = string.Format("{0:00}", ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            }
            // Under a minute keeps the 00 minutes: 5 seconds gives 00:05.
            if (hours == 0 && ts.Minutes == 0)
            {
                returnValue = "00:" + string.Format("{0:00}", ts.Seconds);
            }
            return returnValue;
        }


        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <param name="bflag">True:10位时间戳 False:13位时间戳</param>
        /// <returns></returns>
        public static Int64 GetTimeStamp(bool bflag = true)
        {
            // The subtraction ignores DateTime.Kind, so the span is the current Unix time.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            Int64 ret;
            if (bflag)
                ret = Convert.ToInt64(ts.TotalSeconds);
            else
                ret = Convert.ToInt64(ts.TotalMilliseconds);

            return ret;
        }
    }
}
