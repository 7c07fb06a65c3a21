/*
 * Writes test feeds, and the pages their entries link to, into a temporary folder of its own. The
 * item builders write the linked page file and return an XML fragment whose link is that file's
 * path. WriteRss and WriteAtom wrap those fragments and return the feed's file path, which tests
 * use as a feed Url. NewSettings points the download location into the same folder and stores the
 * given feeds.
 */
using System;
using System.IO;
using DailyRssDownload.Lib;
using Xunit;

// Settings keeps one user.config for the whole test run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DailyRssDownload.Tests
{
    /// <summary>
    /// Writes small feeds and the pages their entries link to into a new temporary folder.
    /// </summary>
    public class TestFeeds
    {
        /// <summary>
        /// The Guid in "N" format, 32 hex digits with no dashes, gives each instance its own
        /// folder.
        /// </summary>
        public string Folder = Path.Combine(Path.GetTempPath(), "DailyRssTest-" + Guid.NewGuid().ToString("N"));

        public TestFeeds()
        {
            Directory.CreateDirectory(this.Folder);
        }

        public string WriteRss(string strTitle, params string[] arrItems)
        {
            // Text is concatenated without escaping, so titles and descriptions must already be
            // valid XML; tests pass "&lt;" where markup is meant.
            return this.Write(strTitle + ".rss", "<rss version=\"2.0\"><channel><title>" + strTitle + "</title>" + string.Concat(arrItems) + "</channel></rss>");
        }

        public string RssItem(string strTitle, string strPubDate, string strDescription)
        {
            // The page file is named after the title, e.g. "A story.page.html", and holds "<p>Page
            // of A story</p>".
            return "<item><title>" + strTitle + "</title><pubDate>" + strPubDate + "</pubDate><link>" + this.WritePage(strTitle)
                + "</link><description>" + strDescription + "</description></item>";
        }

        public string WriteAtom(string strTitle, params string[] arrEntries)
        {
            return this.Write(strTitle + ".atom", "<feed xmlns=\"http://www.w3.org/2005/Atom\"><title>" + strTitle + "</title>" + string.Concat(arrEntries) + "</feed>");
        }

        public string AtomEntry(string strTitle, string strPublished, string strContent)
        {
            // Atom entries carry their link in the href attribute.
            return "<entry><title>" + strTitle + "</title><published>" + strPublished + "</published><link href=\"" + this.WritePage(strTitle)
                + "\"/><content>" + strContent + "</content></entry>";
        }

        public Settings NewSettings(params Feed[] arrFeeds)
        {
            Settings objSettings = new Settings();
            objSettings.DownloadLocation = Path.Combine(this.Folder, "news");
            // False makes the first run take every entry; the Feeds setter splits the feeds by
            // type into the RSS and Atom lists.
            objSettings.OnlyDownloadNewContent = false;
            objSettings.Feeds = new FeedCollection(arrFeeds);
            return objSettings;
        }

        private string WritePage(string strTitle)
        {
            return this.Write(strTitle + ".page.html", "<p>Page of " + strTitle + "</p>");
        }

        private string Write(string strName, string strText)
        {
            string strPath = Path.Combine(this.Folder, strName);
            // WriteAllText overwrites any existing file, which lets a test change a feed at the
            // same path.
            File.WriteAllText(strPath, strText);
            return strPath;
        }
    }
}
