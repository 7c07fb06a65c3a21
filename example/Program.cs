/*
 * Builds one edition of the newspaper from command-line arguments. A download folder alone reruns
 * the feeds stored in the user settings. A folder, a content source, a summary source and feed
 * locations replace the stored feeds: each location is loaded, its feed is given its position and
 * both sources, and the list is put into the settings. The settings then go to a Newspaper run. No
 * arguments, or exactly two, print the usage text and the two lists of sources; any failure is
 * logged and gives exit code 1.
 */
using System;
using System.Xml.Linq;
using DailyRssDownload.Lib;

namespace DailyRssDownload.Example
{
    /// <summary>
    /// Builds one day's edition from the command line, the way a caller of the library would.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // Two arguments are rejected because a content source needs a summary source after it,
            // which would be args[2].
            if (args.Length == 0 || args.Length == 2)
            {
                Console.WriteLine("Usage: dotnet run --project example -- <download folder> [<content source> <summary source> <feed url>...]");
                Console.WriteLine("Content sources:");
                foreach (ContentSource objContentSource in ContentSource.GetAllContentSources())
                    Console.WriteLine("  {0,-24}{1}", objContentSource.ContentSourceValue, objContentSource);
                Console.WriteLine("Summary sources:");
                foreach (SummarySource objSummarySource in SummarySource.GetAllSummarySources())
                    Console.WriteLine("  {0,-24}{1}", objSummarySource.SummarySourceValue, objSummarySource);
                return 0;
            }

            try
            {
                Settings objSettings = new Settings();
                objSettings.DownloadLocation = args[0];
                // With a folder alone, the feeds saved by the last run are read again.
                if (args.Length > 1)
                {
                    // Enum.Parse matches the enum name case-sensitively and throws
                    // ArgumentException on an unknown one, which the catch below turns into exit
                    // code 1.
                    ContentSource.ContentSourcesEnum objContentSource = (ContentSource.ContentSourcesEnum)Enum.Parse(typeof(ContentSource.ContentSourcesEnum), args[1]);
                    SummarySource.SummarySourcesEnum objSummarySource = (SummarySource.SummarySourcesEnum)Enum.Parse(typeof(SummarySource.SummarySourcesEnum), args[2]);
                    FeedCollection lstFeeds = new FeedCollection();
                    for (int i = 3; i < args.Length; i++)
                    {
                        XDocument objDocument = XDocument.Load(args[i]);
                        // Only a root element named "rss" with no namespace gives an RssFeed; any
                        // other document is taken as Atom, whose constructor throws if the Atom
                        // feed or title element is missing.
                        Feed objFeed = objDocument.Root.Name == "rss" ? (Feed)new RssFeed(objDocument) : new AtomFeed(objDocument);
                        objFeed.Url = args[i];
                        // Feeds are numbered in argument order from 0, so the fourth argument gets
                        // DisplayOrder 0.
                        objFeed.DisplayOrder = i - 3;
                        objFeed.ContentSource = objContentSource;
                        objFeed.SummarySource = objSummarySource;
                        lstFeeds.Add(objFeed);
                    }
                    // The Feeds setter splits the list into the RSS and Atom settings by type.
                    objSettings.Feeds = lstFeeds;
                    // New feeds start afresh: every entry, and the stylesheets if they are missing.
                    objSettings.OnlyDownloadNewContent = false;
                }
                new Newspaper(objSettings).DownloadNow();
                return 0;
            }
            catch (Exception ex)
            {
                Log.LogError(ex);
                Console.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
