using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class AtomFeed : Feed
    {
        private static readonly XNamespace _atomNamespace = "http://www.w3.org/2005/Atom";

        public AtomFeed() : base() { }
        /// <summary>
        /// Needs feed and title elements in the Atom namespace; a missing one throws a
        /// NullReferenceException.
        /// </summary>
        public AtomFeed(XDocument atomfeed)
        {
            this.Title = atomfeed.Element(_atomNamespace + "feed")
                      .Element(_atomNamespace + "title").Value;
        }

        /// <summary>
        /// The query is lazy, as in RssFeed. Every entry must carry a published element.
        /// </summary>
        public override IEnumerable<Entry> GetRecentEntries(XDocument atomfeed)
        {
            var items = from item in atomfeed.Descendants(_atomNamespace + "entry")
                        where DateParser.ParseDateTime(item.Element(_atomNamespace + "published").Value) >= LastDownloaded || LastDownloaded == null
                        select new AtomEntry(item, this);
            return items;
        }
    }
}
