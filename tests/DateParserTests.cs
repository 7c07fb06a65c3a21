/*
 * Checks that RFC 822 dates, with named zones, Z or numeric offsets, and RFC 3339 dates, with
 * fractions and offsets, come back as local times equal to a given UTC instant. It also checks
 * that unknown zones, short offsets and free text throw FormatException.
 */
using System;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class DateParserTests
    {
        [Theory]
        [InlineData("Sat, 07 Sep 2002 09:42:31 GMT", "2002-09-07T09:42:31Z")]
        [InlineData("7 Sep 2002 09:42 UT", "2002-09-07T09:42:00Z")]
        [InlineData("Sat, 07 Sep 2002 09:42:31 Z", "2002-09-07T09:42:31Z")]
        [InlineData("Sat, 07 Sep 2002 04:42:31 EST", "2002-09-07T09:42:31Z")]
        [InlineData("Sat, 07 Sep 2002 02:42:31 PDT", "2002-09-07T09:42:31Z")]
        [InlineData("Sat, 07 Sep 2002 11:42:31 +0200", "2002-09-07T09:42:31Z")]
        [InlineData("Sat, 07 Sep 2002 05:12:31 -0430", "2002-09-07T09:42:31Z")]
        [InlineData("2002-09-07T09:42:31Z", "2002-09-07T09:42:31Z")]
        [InlineData("2002-09-07T11:42:31.25+02:00", "2002-09-07T09:42:31.25Z")]
        public void ParsesRssAndAtomDatesIntoLocalTime(string strDate, string strUtc)
        {
            DateTime dtmParsed = DateParser.ParseDateTime(strDate);
            Assert.Equal(DateTimeKind.Local, dtmParsed.Kind);
            // Comparing in UTC lets the test pass in any local time zone; for example, 05:12:31 at
            // -0430 plus 4:30 gives 09:42:31 UTC.
            Assert.Equal(DateTimeOffset.Parse(strUtc).UtcDateTime, dtmParsed.ToUniversalTime());
        }

        [Theory]
        [InlineData("Sat, 07 Sep 2002 09:42:31 XYZ")]
        [InlineData("Sat, 07 Sep 2002 09:42:31 +02")]
        [InlineData("yesterday")]
        public void UnknownDatesThrow(string strDate)
        {
            // "XYZ" is no known zone name and "+02" is not five characters long; "yesterday" has
            // no space, so the whole string reaches GetOffset and is rejected.
            Assert.Throws<FormatException>(() => DateParser.ParseDateTime(strDate));
        }
    }
}
