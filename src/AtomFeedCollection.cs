/*
 * Holds a typed list of Atom feeds, built either directly or by filtering a mixed FeedCollection
 * down to its AtomFeed members in their original order.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace DailyRssDownload.Lib
{
    [Serializable]
    public class AtomFeedCollection : List<AtomFeed>
    {
        public AtomFeedCollection() : base() { }

        public AtomFeedCollection(IEnumerable<AtomFeed> lstFeeds) : base(lstFeeds) { }

        public AtomFeedCollection(int intCapacity) : base(intCapacity) { }

        /// <summary>
        /// A null collection yields an empty result rather than null, and null items or non-Atom
        /// feeds are dropped because the is test fails for them.
        /// </summary>
        public static AtomFeedCollection GetAtomFeedsFromFeedCollection(FeedCollection objFeedCollection)
        {
            if (objFeedCollection == null) return new AtomFeedCollection();

            IEnumerable<AtomFeed> objAtomFeeds = (from item in objFeedCollection
                                                  where item is AtomFeed
                                                  select item as AtomFeed);
            return new AtomFeedCollection(objAtomFeeds);
        }
    }
}
