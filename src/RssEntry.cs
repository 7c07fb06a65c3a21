/*
 * Fills an entry's fields from an RSS item element; a missing title, pubDate, link or description
 * child makes the Value access throw NullReferenceException.
 */
using System;
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class RssEntry : Entry
    {
        public RssEntry(XElement item, Feed objFeed) : base(item, objFeed)
        {
            this.Title = item.Element("title").Value;
            this.Published = DateParser.ParseDateTime(item.Element("pubDate").Value);
            this.Url = item.Element("link").Value;
            this.Description = item.Element("description").Value;
            this.OsSafeTitle = Entry.MakeOsSafeName(item.Element("title").Value);
        }
    }
}
