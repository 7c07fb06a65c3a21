/*
 * Checks how ContentSource fills each entry's content and picks its link in the index, how
 * SummarySource renders the description, that both feed kinds read their titles from the document,
 * and how MakeOsSafeName replaces characters. Each test writes its feeds with TestFeeds into a
 * folder of its own.
 */
using System.Linq;
using System.Xml.Linq;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class FeedTests
    {
        private readonly TestFeeds _objFeeds = new TestFeeds();

        private RssFeed DownloadedFeed(ContentSource.ContentSourcesEnum objContent, SummarySource.SummarySourcesEnum objSummary, string strDescription)
        {
            RssFeed objFeed = new RssFeed();
            objFeed.Url = _objFeeds.WriteRss("Feed", _objFeeds.RssItem("A story", "07 Sep 2002 09:42:31 +0200", strDescription));
            objFeed.ContentSource = objContent;
            objFeed.SummarySource = objSummary;
            // Passing false clears LastDownloaded, so the 2002 item is kept.
            objFeed.DownloadRecentEntries(_objFeeds.Folder, false);
            return objFeed;
        }

        /// <summary>
        /// With None the content stays null and the link is the item's own page, "A
        /// story.page.html"; the other sources link to the entry page, where the space has become
        /// '_'.
        /// </summary>
        [Theory]
        [InlineData(ContentSource.ContentSourcesEnum.None, null, "A story.page.html")]
        [InlineData(ContentSource.ContentSourcesEnum.Summary, "Text", "A_story.html")]
        [InlineData(ContentSource.ContentSourcesEnum.Download, "<p>Page of A story</p>", "A_story.html")]
        public void ContentSourceFillsTheContentAndPicksTheLink(ContentSource.ContentSourcesEnum objContent, string strContent, string strLinkEnd)
        {
            RssFeed objFeed = this.DownloadedFeed(objContent, SummarySource.SummarySourcesEnum.None, "Text");

            Assert.Equal(strContent, objFeed.RecentlyDownloaded.Single().Content);
            XElement xEntry = objFeed.RenderAsXhtml().Element("div");
            Assert.EndsWith(strLinkEnd, (string)xEntry.Element("a").Attribute("href"));
            // With SummarySource None the entry div holds only the anchor.
            Assert.Single(xEntry.Nodes());
        }

        [Fact]
        public void SummarySourcesRenderTheDescription()
        {
            // The feed text is escaped once more, so after parsing the description reads "<p>Fish
            // &amp; chips" followed by 300 x's and "</p>".
            string strDescription = "&lt;p&gt;Fish &amp;amp; chips" + new string('x', 300) + "&lt;/p&gt;";
            XElement xEntire = this.DownloadedFeed(ContentSource.ContentSourcesEnum.None, SummarySource.SummarySourcesEnum.EntireDescription, strDescription).RenderAsXhtml();
            Assert.Equal("<p>Fish &amp; chips" + new string('x', 300) + "</p>", xEntire.DescendantNodes().OfType<XComment>().Single().Value);

            XElement xBeginning = this.DownloadedFeed(ContentSource.ContentSourcesEnum.None, SummarySource.SummarySourcesEnum.BeginningOfDescription, strDescription).RenderAsXhtml();
            // Tags are stripped and "&amp;" decodes to "&", giving 12 + 300 = 312 characters; the
            // cut to 200 leaves "Fish & chips" and 188 x's.
            Assert.Equal("Fish & chips" + new string('x', 188), xBeginning.Descendants("p").Single().Value);
        }

        [Fact]
        public void FeedsTakeTheirTitleFromTheDocument()
        {
            Assert.Equal("World", new RssFeed(XDocument.Load(_objFeeds.WriteRss("World"))).Title);
            Assert.Equal("Science", new AtomFeed(XDocument.Load(_objFeeds.WriteAtom("Science"))).Title);
        }

        [Fact]
        public void MakeOsSafeNameKeepsLettersDigitsDashesAndUnderscores()
        {
            // The 'é' counts as a letter and is kept, while the space, '/', '?' and '.' each
            // become '_'.
            Assert.Equal("Résumé_2-b_c___", Entry.MakeOsSafeName("Résumé 2-b_c/?."));
        }
    }
}
