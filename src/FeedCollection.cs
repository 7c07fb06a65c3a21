/*
 * A serializable list of feeds that can merge separate RSS and Atom feed collections into one,
 * with RSS feeds placed first and each group kept in its own order.
 */
using System;
using System.Collections.Generic;

namespace DailyRssDownload.Lib
{
    [System.Serializable]
	public class FeedCollection : List<Feed>
	{
        public FeedCollection() : base() { }
        
        public FeedCollection(int intCapacity) : base(intCapacity) { }
        
        public FeedCollection(IEnumerable<Feed> feeds) : base(feeds) { }

        public static FeedCollection ConvertFeedsToFeedCollection(RssFeedCollection objRssFeedCollection,
            AtomFeedCollection objAtomFeedCollection)
        {
            // A null collection counts as zero, so either or both inputs may be null.
            int intRssCount = objRssFeedCollection == null ? 0 : objRssFeedCollection.Count;

            int intAtomCount = objAtomFeedCollection == null ? 0 : objAtomFeedCollection.Count;

            // Capacity is preset to the combined count, e.g. 3 RSS and 2 Atom feeds give 5, so the
            // adds below need no regrowth.
            FeedCollection objFeedCollection = new FeedCollection(intRssCount + intAtomCount);

            if (objRssFeedCollection != null)
            {
                foreach (RssFeed item in objRssFeedCollection)
                    objFeedCollection.Add(item);
            }

            if (objAtomFeedCollection != null)
            {
                foreach (AtomFeed item in objAtomFeedCollection)
                    objFeedCollection.Add(item);
            }

            // When both inputs are null the result is an empty collection.
            return objFeedCollection;
        }
	}
}
