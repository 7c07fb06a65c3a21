using System;
using System.Globalization;
using System.Xml;

namespace DailyRssDownload.Lib
{
    public class DateParser
    {
        private static readonly string[] RFC822_FORMATS = { "d MMM yyyy HH:mm:ss zzz", "d MMM yyyy HH:mm zzz" };

        /// <summary>
        /// Reads an RSS date in RFC 822 form, e.g. "Sat, 07 Sep 2002 09:42:31 GMT" (weekday and
        /// seconds optional), or an Atom date in RFC 3339 form, e.g. "2002-09-07T09:42:31.5+02:00",
        /// and returns it in local time. Anything else throws a FormatException.
        /// </summary>
        public static DateTime ParseDateTime(string strDate)
        {
            string strTrimmed = strDate.Trim();
            // Only an RFC 3339 date starts with a four digit year and a dash.
            if (strTrimmed.IndexOf('-') == 4)
                return XmlConvert.ToDateTimeOffset(strTrimmed).LocalDateTime;

            if (strTrimmed.Contains(","))
                strTrimmed = strTrimmed.Substring(strTrimmed.IndexOf(',') + 1).Trim();
            int intZoneStart = strTrimmed.LastIndexOf(' ') + 1;
            string strDateTime = strTrimmed.Substring(0, intZoneStart) + GetOffset(strTrimmed.Substring(intZoneStart));
            return DateTimeOffset.ParseExact(strDateTime, RFC822_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.None).LocalDateTime;
        }

        /// <summary>
        /// Turns an RFC 822 zone, a name or +hhmm/-hhmm, into "+hh:mm" form.
        /// </summary>
        private static string GetOffset(string strZone)
        {
            switch (strZone)
            {
                case "GMT": case "UT": case "Z": return "+00:00";
                case "EST": return "-05:00";
                case "EDT": return "-04:00";
                case "CST": return "-06:00";
                case "CDT": return "-05:00";
                case "MST": return "-07:00";
                case "MDT": return "-06:00";
                case "PST": return "-08:00";
                case "PDT": return "-07:00";
            }
            if (strZone.Length == 5 && (strZone[0] == '+' || strZone[0] == '-'))
                return strZone.Substring(0, 3) + ":" + strZone.Substring(3);
            throw new FormatException("Unknown time zone: " + strZone);
        }
    }
}
