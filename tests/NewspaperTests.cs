/*
 * Runs Newspaper.DownloadNow over an RSS feed with two items, whose content is downloaded, and an
 * Atom feed with one entry, whose content is its summary. The first test checks the dated edition
 * folder: pages chained by prev and next links, feed order in the index, manifest numbering,
 * stylesheets and the saved settings. It then reruns on the same day into a "-1" folder. Other
 * tests check that a later run takes only newer entries and that progress goes to a
 * BackgroundWorker, or to the console without one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DailyRssDownload.Lib;
using Xunit;

namespace DailyRssDownload.Tests
{
    public class NewspaperTests
    {
        private readonly TestFeeds _objFeeds = new TestFeeds();

        /// <summary>
        /// Titles are set by hand because the constructors without a document leave them unset; the
        /// DisplayOrder values put World before Science.
        /// </summary>
        private Settings NewsSettings()
        {
            RssFeed objRss = new RssFeed();
            objRss.Title = "World";
            objRss.Url = _objFeeds.WriteRss("World",
                _objFeeds.RssItem("First story", "Sat, 07 Sep 2002 09:42:31 GMT", "&lt;b&gt;One&lt;/b&gt;"),
                _objFeeds.RssItem("Second story", "Sun, 08 Sep 2002 09:42 GMT", "Two"));
            objRss.ContentSource = ContentSource.ContentSourcesEnum.Download;
            objRss.DisplayOrder = 1;
            AtomFeed objAtom = new AtomFeed();
            objAtom.Title = "Science";
            objAtom.Url = _objFeeds.WriteAtom("Science", _objFeeds.AtomEntry("Third story", "2002-09-09T10:00:00Z", "Three"));
            objAtom.ContentSource = ContentSource.ContentSourcesEnum.Summary;
            objAtom.DisplayOrder = 2;
            return _objFeeds.NewSettings(objRss, objAtom);
        }

        /// <summary>
        /// Returns null when the page has no link with that rel.
        /// </summary>
        private static XElement Link(XDocument xPage, string strRel)
        {
            return xPage.Descendants("link").SingleOrDefault(link => (string)link.Attribute("rel") == strRel);
        }

        [Fact]
        public void DownloadNowWritesTheEditionAndSavesTheSettings()
        {
            Settings objSettings = this.NewsSettings();
            new Newspaper(objSettings).DownloadNow();

            // The edition folder is today's date under the download location, so the test assumes
            // the date does not change during the run.
            string strEdition = Path.Combine(objSettings.DownloadLocation, DateTime.Now.ToString("yyyy-MM-dd"));
            XDocument xFirst = XDocument.Load(Path.Combine(strEdition, "First_story.html"));
            Assert.Equal("index.html", (string)Link(xFirst, "prev").Attribute("href"));
            Assert.Equal("Second_story.html", (string)Link(xFirst, "next").Attribute("href"));
            // The Download source copies the text of the page file that TestFeeds wrote for the
            // item's link.
            Assert.Contains("<p>Page of First story</p>", File.ReadAllText(Path.Combine(strEdition, "First_story.html")));
            XDocument xLast = XDocument.Load(Path.Combine(strEdition, "Third_story.html"));
            Assert.Equal("Second_story.html", (string)Link(xLast, "prev").Attribute("href"));
            Assert.Null(Link(xLast, "next"));
            Assert.Contains("Three", File.ReadAllText(Path.Combine(strEdition, "Third_story.html")));

            string strIndex = File.ReadAllText(Path.Combine(strEdition, "index.html"));
            Assert.True(strIndex.IndexOf("World") < strIndex.IndexOf("Science"));
            Assert.Contains("href=\"First_story.html\"", strIndex);
            XDocument xManifest = XDocument.Load(Path.Combine(strEdition, "manifest.xml"));
            // Pages are numbered with four digits in reading order, starting with the index at
            // 0001.
            Assert.Equal(new[] { "0001 index.html", "0002 First_story.html", "0003 Second_story.html", "0004 Third_story.html" },
                xManifest.Descendants("page").Select(page => page.Attribute("number").Value + " " + page.Attribute("url").Value));
            Assert.Equal("4", xManifest.Descendants("pagelist").Single().Attribute("count").Value);
            Assert.True(File.Exists(Path.Combine(objSettings.DownloadLocation, "IndexStyle.css")));
            Assert.True(File.Exists(Path.Combine(objSettings.DownloadLocation, "ContentStyle.css")));

            // A new Settings reloads user.config, so these checks prove that DownloadNow saved
            // OnlyDownloadNewContent as true and a LastDownloaded for each feed.
            Settings objSaved = new Settings();
            Assert.True(objSaved.OnlyDownloadNewContent);
            Assert.All(objSaved.Feeds, feed => Assert.NotNull(feed.LastDownloaded));

            // The second run on the same day goes to a "-1" folder, and the deleted stylesheet
            // stays missing because the reloaded settings now ask only for new content.
            File.Delete(Path.Combine(objSettings.DownloadLocation, "IndexStyle.css"));
            new Newspaper(objSaved).DownloadNow();
            Assert.True(File.Exists(Path.Combine(strEdition + "-1", "index.html")));
            Assert.False(File.Exists(Path.Combine(objSettings.DownloadLocation, "IndexStyle.css")));
        }

        [Fact]
        public void ALaterRunTakesOnlyTheNewEntries()
        {
            Settings objSettings = this.NewsSettings();
            new Newspaper(objSettings).DownloadNow();

            Settings objSaved = new Settings();
            // The new item is dated an hour after now in UTC with a GMT zone, so it is later than
            // the saved LastDownloaded, while the 2002 item is not.
            string strNewer = DateTime.UtcNow.AddHours(1).ToString("ddd, dd MMM yyyy HH:mm:ss 'GMT'");
            // Rewriting the same title overwrites World.rss, the path saved as the feed's Url.
            _objFeeds.WriteRss("World", _objFeeds.RssItem("Old story", "Sat, 07 Sep 2002 09:42:31 GMT", "Old"),
                _objFeeds.RssItem("New story", strNewer, "New"));
            new Newspaper(objSaved).DownloadNow();

            string strEdition = Path.Combine(objSettings.DownloadLocation, DateTime.Now.ToString("yyyy-MM-dd") + "-1");
            // Only the new entry gets a page, since the unchanged Atom feed has nothing newer;
            // ordinal order puts "N" before the lowercase names.
            Assert.Equal(new[] { "New_story.html", "index.html", "manifest.xml" },
                Directory.GetFiles(strEdition).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
        }

        [Fact]
        public void ProgressGoesToTheBackgroundWorkerWeightedByFeed()
        {
            BackgroundWorker objWorker = new BackgroundWorker();
            objWorker.WorkerReportsProgress = true;
            List<string> lstReports = new List<string>();
            objWorker.ProgressChanged += (sender, e) => lstReports.Add(e.ProgressPercentage + " " + e.UserState);
            Newspaper objNewspaper = new Newspaper(this.NewsSettings());
            objNewspaper.BackgroundWorker = objWorker;
            objNewspaper.DownloadNow();

            // Each feed's 0–100 progress fills half the range: Second story is item 1 of 2, which
            // is 50 in its feed and 25 overall, and Science starts at 50.
            Assert.Equal(new[] { "0 Loading World", "0 Reading First story", "25 Reading Second story", "50 Downloaded World",
                "50 Loading Science", "50 Reading Third story", "100 Downloaded Science", "99 Writing Files", "100 Done" }, lstReports);
        }

        [Fact]
        public void ProgressGoesToTheConsoleWithoutABackgroundWorker()
        {
            // Console output is captured and restored in finally, so later tests write to the real
            // console even if this one fails.
            TextWriter objConsole = Console.Out;
            StringWriter objOutput = new StringWriter();
            Console.SetOut(objOutput);
            try
            {
                new Newspaper(this.NewsSettings()).DownloadNow();
            }
            finally
            {
                Console.SetOut(objConsole);
            }
            // The console form is the percentage, "% Complete.", two spaces and the state.
            Assert.Contains("99% Complete.  Writing Files", objOutput.ToString());
            Assert.EndsWith("100% Complete.  Done" + Environment.NewLine, objOutput.ToString());
        }
    }
}
