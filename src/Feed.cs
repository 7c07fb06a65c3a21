using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DailyRssDownload.Lib
{
    /// <summary>
    /// One feed of the newspaper and what its last download brought in.
    /// </summary>
    [Serializable]
    public abstract class Feed
    {
        private static readonly int SUMMARY_LENGTH = 200;

        [field: NonSerialized]
        public event ProgressChangedEventHandler ProgressChanged;

        public Feed()
        {
            this.RecentlyDownloaded = new List<Entry>();
        }

        public string Title { get; set; }

        public string Url { get; set; }

        public int DisplayOrder { get; set; }

        public ContentSource.ContentSourcesEnum ContentSource { get; set; }

        public SummarySource.SummarySourcesEnum SummarySource { get; set; }

        public DateTime? LastDownloaded { get; set; }

        /// <summary>
        /// The entries of the last download; not kept in the settings.
        /// </summary>
        [XmlIgnore]
        public List<Entry> RecentlyDownloaded { get; set; }

        public abstract IEnumerable<Entry> GetRecentEntries(XDocument objDocument);

        /// <summary>
        /// Loads the feed from its Url, keeps the entries published since LastDownloaded (all of
        /// them unless only new content is wanted) and fills their content by ContentSource.
        /// </summary>
        public void DownloadRecentEntries(string strDownloadLocation, bool blnOnlyDownloadNewContent)
        {
            DateTime dtmDownloadStarted = DateTime.Now;
            if (!Directory.Exists(strDownloadLocation))
                Directory.CreateDirectory(strDownloadLocation);
            if (!blnOnlyDownloadNewContent)
                this.LastDownloaded = null;

            this.OnProgressChanged(0, "Loading " + this.Title);
            // The query is run once here; after LastDownloaded moves it would find nothing.
            this.RecentlyDownloaded = this.GetRecentEntries(XDocument.Load(this.Url)).ToList();
            for (int i = 0; i < this.RecentlyDownloaded.Count; i++)
            {
                Entry objEntry = this.RecentlyDownloaded[i];
                this.OnProgressChanged(i * 100 / this.RecentlyDownloaded.Count, "Reading " + objEntry.Title);
                if (this.ContentSource == Lib.ContentSource.ContentSourcesEnum.Summary)
                    objEntry.Content = objEntry.Description;
                else if (this.ContentSource == Lib.ContentSource.ContentSourcesEnum.Download)
                    objEntry.Content = DownloadPage(objEntry.Url);
            }
            this.OnProgressChanged(100, "Downloaded " + this.Title);
            this.LastDownloaded = dtmDownloadStarted;
        }

        /// <summary>
        /// The feed's block in index.html: its title, then a link and a summary per entry.
        /// </summary>
        public XElement RenderAsXhtml()
        {
            XElement xFeed = new XElement("div", new XAttribute("class", "DailyRss_Feed"), new XElement("h2", this.Title));
            foreach (Entry objEntry in this.RecentlyDownloaded)
            {
                string strHref = this.ContentSource == Lib.ContentSource.ContentSourcesEnum.None ? objEntry.Url : objEntry.OsSafeTitle + ".html";
                XElement xEntry = new XElement("div", new XAttribute("class", "DailyRss_Entry"),
                                               new XElement("a", new XAttribute("href", strHref), objEntry.Title));
                if (this.SummarySource == Lib.SummarySource.SummarySourcesEnum.EntireDescription)
                    // The comment markers are stripped when index.html is written, so the markup shows.
                    xEntry.Add(new XElement("div", new XAttribute("class", "DailyRss_Summary"), new XComment(objEntry.Description)));
                else if (this.SummarySource == Lib.SummarySource.SummarySourcesEnum.BeginningOfDescription)
                {
                    string strText = WebUtility.HtmlDecode(Regex.Replace(objEntry.Description, "<[^>]*>", "")).Trim();
                    if (strText.Length > SUMMARY_LENGTH)
                        strText = strText.Substring(0, SUMMARY_LENGTH);
                    xEntry.Add(new XElement("p", new XAttribute("class", "DailyRss_Summary"), strText));
                }
                xFeed.Add(xEntry);
            }
            return xFeed;
        }

        private void OnProgressChanged(int intPercentComplete, string strState)
        {
            if (this.ProgressChanged != null)
                this.ProgressChanged(this, new ProgressChangedEventArgs(intPercentComplete, strState));
        }

        /// <summary>
        /// Reads the page at a web or file location as text.
        /// </summary>
        private static string DownloadPage(string strUrl)
        {
            XmlUrlResolver objResolver = new XmlUrlResolver();
            Stream objStream = (Stream)objResolver.GetEntity(objResolver.ResolveUri(null, strUrl), null, typeof(Stream));
            using (StreamReader objReader = new StreamReader(objStream))
            {
                return objReader.ReadToEnd();
            }
        }
    }
}
