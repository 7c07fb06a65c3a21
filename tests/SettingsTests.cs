/*
 * Saves an Atom feed and an RSS feed through Settings, then reloads them with a new Settings. The
 * RSS feed comes back first, though it was passed second, because Feeds lists RSS before Atom.
 * DisplayOrder, SummarySource and a LastDownloaded, whether null or set, must survive the round
 * trip through user.config.
 */
using System;
using System.Linq;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void FeedsOfBothKindsComeBackAfterSave()
        {
            AtomFeed objAtom = new AtomFeed();
            objAtom.Title = "Science";
            objAtom.LastDownloaded = DateTime.Now;
            RssFeed objRss = new RssFeed();
            objRss.Title = "World";
            objRss.DisplayOrder = 3;
            objRss.SummarySource = SummarySource.SummarySourcesEnum.EntireDescription;
            Settings objSettings = new TestFeeds().NewSettings(objAtom, objRss);
            objSettings.Save();

            FeedCollection objLoaded = new Settings().Feeds;
            Assert.Equal(new[] { "World", "Science" }, objLoaded.Select(feed => feed.Title));
            Assert.IsType<RssFeed>(objLoaded[0]);
            Assert.Equal(3, objLoaded[0].DisplayOrder);
            Assert.Equal(SummarySource.SummarySourcesEnum.EntireDescription, objLoaded[0].SummarySource);
            Assert.Null(objLoaded[0].LastDownloaded);
            Assert.IsType<AtomFeed>(objLoaded[1]);
            // The stored LastDownloaded must compare equal to the original value.
            Assert.Equal(objAtom.LastDownloaded, objLoaded[1].LastDownloaded);
        }
    }
}
