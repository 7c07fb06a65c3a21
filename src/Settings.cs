using System.Configuration;

namespace DailyRssDownload.Lib
{
    /// <summary>
    /// The user's settings, kept in user.config by the .NET settings provider. Save() writes the
    /// feeds back with what a run changed on them, such as LastDownloaded.
    /// </summary>
    public class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DownloadLocation
        {
            get { return (string)this["DownloadLocation"]; }
            set { this["DownloadLocation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool OnlyDownloadNewContent
        {
            get { return (bool)this["OnlyDownloadNewContent"]; }
            set { this["OnlyDownloadNewContent"] = value; }
        }

        [UserScopedSetting]
        public RssFeedCollection RssFeeds
        {
            get { return (RssFeedCollection)this["RssFeeds"]; }
            set { this["RssFeeds"] = value; }
        }

        [UserScopedSetting]
        public AtomFeedCollection AtomFeeds
        {
            get { return (AtomFeedCollection)this["AtomFeeds"]; }
            set { this["AtomFeeds"] = value; }
        }

        /// <summary>
        /// All feeds, RSS first then Atom. Each get builds a new list of the stored feeds, so set
        /// the property to add or remove one.
        /// </summary>
        public FeedCollection Feeds
        {
            get { return FeedCollection.ConvertFeedsToFeedCollection(this.RssFeeds, this.AtomFeeds); }
            set
            {
                this.RssFeeds = RssFeedCollection.GetRssFeedsFromFeedCollection(value);
                this.AtomFeeds = AtomFeedCollection.GetAtomFeedsFromFeedCollection(value);
            }
        }
    }
}
