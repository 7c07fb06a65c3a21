/*
 * A serializable list of RSS feeds, with a helper that pulls the RSS feeds out of a mixed feed
 * collection.
 */
using System.Collections.Generic;
using System.Linq;

namespace DailyRssDownload.Lib
{
    [System.Serializable]
    public class RssFeedCollection : List<RssFeed>
    {    	
		public RssFeedCollection() : base() { }

		public RssFeedCollection(IEnumerable<RssFeed> lstFeeds) : base(lstFeeds) { }

		public RssFeedCollection(int intCapacity) : base(intCapacity) { }

        // convert a FeedCollection into an RssFeedCollection
        public static RssFeedCollection GetRssFeedsFromFeedCollection(FeedCollection objFeedCollection)
        {
            // Null input yields an empty collection rather than null.
            if (objFeedCollection == null)
            {
                return new RssFeedCollection();
            }

            // The type filter drops Atom and other non-RSS feeds and keeps the order, e.g. two RSS
            // feeds and one Atom feed give two.
            IEnumerable<RssFeed> enumRssFeeds = from item in objFeedCollection
                                    where item is RssFeed
                                    select item as RssFeed;

            return new RssFeedCollection(enumRssFeeds);
		}
    }
}
