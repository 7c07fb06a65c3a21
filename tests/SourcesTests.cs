/*
 * Checks the three descriptions each source lists, in order, and that a value outside the enum
 * makes the source throw DailyRssDownloadException.
 */
using System.Linq;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class SourcesTests
    {
        [Fact]
        public void EachSourceListsItsThreeChoices()
        {
            Assert.Equal(new[] { "No content, summary only", "Use the RSS description field", "Download from the referenced web page" },
                ContentSource.GetAllContentSources().Select(source => source.ToString()));
            Assert.Equal(new[] { "No Summary", "Extract from the content", "Use the RSS description field" },
                SummarySource.GetAllSummarySources().Select(source => source.ToString()));
        }

        [Fact]
        public void AnUnknownSourceThrows()
        {
            // Both construction and ToString run inside the lambda, so either one may raise the
            // exception.
            Assert.Throws<DailyRssDownloadException>(() => new ContentSource((ContentSource.ContentSourcesEnum)9).ToString());
            Assert.Throws<DailyRssDownloadException>(() => new SummarySource((SummarySource.SummarySourcesEnum)9).ToString());
        }
    }
}
