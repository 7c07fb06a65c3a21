/*
 * Reads an RSS document: the title from rss/channel/title, and as recent entries each item whose
 * pubDate is at or after LastDownloaded, or all items when that is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class RssFeed : Feed
    {
        public RssFeed() : base() { }
        public RssFeed(XDocument rssfeed)
        {
            this.Title = rssfeed.Element("rss")
                      .Element("channel")
                      .Element("title").Value;
        }

        /// <summary>
        /// The query is deferred, so items are filtered and new RssEntry objects built again on
        /// each enumeration of the result.
        /// </summary>
        public override IEnumerable<Entry> GetRecentEntries(XDocument rssfeed)
        {
            var items = from item in rssfeed.Descendants("item")
                        where DateParser.ParseDateTime(item.Element("pubDate").Value) >= LastDownloaded || LastDownloaded == null
                        select new RssEntry(item, this);
            return items;
        }
    }
}
