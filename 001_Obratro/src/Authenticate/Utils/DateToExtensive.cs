using Authenticate.Enums;
using System;

namespace Authenticate.Utils
{
    public class DateToExtensiveUtil
    {
        private const int SECOND = 1;
        private const int MINUTE = 60 * SECOND;
        private const int HOUR = 60 * MINUTE;
        private const int DAY = 24 * HOUR;
        private const int MONTH = 30 * DAY;

        public static string StringToDateTimeConvert(long value)
        {
            // The value is scaled and shifted into ticks for the DateTime constructor; the cast
            // truncates before the ×10, so ticks are always multiples of 10.
            return DateConvertDateTime(new DateTime((long)(0.2 * value - 622135800000000000) * 10));
        }

        /// <summary>
        /// 解析Date
        /// </summary>
        public static string DateConvertString(string Date)
        {
            string str = "";
            // Convert.ToDateTime parses with the current culture; ToLocalTime treats an
            // Unspecified kind as UTC.
            DateTime ts = Convert.ToDateTime(Date).ToLocalTime();
            var delta = DateTime.Now - ts;
            // Checks must stay in this order, each assuming the previous failed; a future date
            // gives a negative delta and lands here.
            if (delta.TotalSeconds < 45)
            {
                str = "刚刚";
                return str;
            }
            if (delta.TotalSeconds < 90)
            {
                str = "一分钟前";
                return str;
            }
            if (delta.TotalMinutes < 45)
            {
                // "0" rounds, so 44.6 minutes gives "45分钟前".
                str = delta.TotalMinutes.ToString("0") + "分钟前";
                return str;
            }
            if (delta.TotalMinutes < 90)
            {
                str = "一小时前";
                return str;
            }
            if (delta.TotalHours < 24)
            {
                str = delta.TotalHours.ToString("0") + "小时前";
                return str;
            }
            if (delta.TotalHours < 48)
            {
                str = "昨天";
                return str;
            }
            if (delta.TotalDays < 30)
            {
                str = delta.TotalDays.ToString("0") + "天前";
                return str;
            }

            // At 30 days or more the input string is returned unchanged.
            str = Date;
            return str;

        }

        public static string DateConvertDateTime(DateTime Date)
        {
            string str = "";
            // Date is compared with local Now as-is; its Kind is ignored.
            var delta = (DateTime.Now - Date);
            if (delta.TotalSeconds < 45)
            {
                str = "刚刚";
                return str;
            }
            if (delta.TotalSeconds < 90)
            {
                str = "一分钟前";
                return str;
            }
            if (delta.TotalMinutes < 45)
            {
                str = delta.TotalMinutes.ToString("0") + "分钟前";
                return str;
            }
            if (delta.TotalMinutes < 90)
            {
                str = "一小时前";
                return str;
            }
            if (delta.TotalHours < 24)
            {
                str = delta.TotalHours.ToString("0") + "小时前";
                return str;
            }
            if (delta.TotalHours < 48)
            {
                str = "昨天";
                return str;
            }
            if (delta.TotalDays < 30)
            {
                str = delta.TotalDays.ToString("0") + "天前";
                return str;
            }

            str = Date.ToString();
            return str;

        }

        /// <summary>
        /// 日期/年份转化
        /// </summary>
        /// <param name="Date"></param>
        /// <param name="DomainName"></param>
        /// <returns></returns>
        public static string MonthConvert(string Date, DomainType DomainName)
        {
            string ConvertDate = null;
            switch (DomainName)
            {
                case DomainType.SearchItem:
                    // Month is the text between the first and last '-', day the text after the
                    // last: "x-05-07" gives "05月07日". With fewer than two '-' the length goes
                    // negative and Substring throws.
                    string month = Date.Substring(Date.IndexOf("-") + 1, Date.LastIndexOf("-") - Date.IndexOf("-") - 1);
                    string day = Date.Substring(Date.LastIndexOf("-") + 1);
                    ConvertDate = month + "月" + day + "日";
                    break;
                // Other domain types return null.
                default:
                    break;
            }
            return ConvertDate;
        }

        public static string MonthConvert(DateTime Date)
        {
            return Date.Month.ToString() + "月" + Date.Day.ToString() + "日";
        }
    }
}
