/*
 * Checks that Log.LogError appends each exception as an exception element in
 * DailyRssDownloadErrors.xml under the saved download location. Each element carries the type,
 * message and stack trace, with its inner exceptions nested as child elements.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class LogTests
    {
        [Fact]
        public void LogErrorAppendsEachExceptionWithItsCauses()
        {
            Settings objSettings = new TestFeeds().NewSettings();
            Directory.CreateDirectory(objSettings.DownloadLocation);
            // Saved first, because the log file is expected under the saved download location.
            objSettings.Save();
            try
            {
                // Thrown rather than only constructed, so that it has the stack trace checked
                // below.
                throw new InvalidOperationException("outer", new FormatException("middle", new DailyRssDownloadException("inner")));
            }
            catch (Exception ex)
            {
                Log.LogError(ex);
            }
            // A second call must add a sibling element, not replace the file.
            Log.LogError(new DailyRssDownloadException("second"));

            XElement xRoot = XDocument.Load(Path.Combine(objSettings.DownloadLocation, "DailyRssDownloadErrors.xml")).Root;
            Assert.Equal(new[] { "outer", "second" }, xRoot.Elements("exception").Select(ex => ex.Attribute("message").Value));
            XElement xFirst = xRoot.Element("exception");
            Assert.Equal("System.InvalidOperationException", xFirst.Attribute("type").Value);
            Assert.NotNull(xFirst.Attribute("stacktrace"));
            Assert.Equal("inner", xFirst.Element("exception").Element("exception").Attribute("message").Value);
        }
    }
}
