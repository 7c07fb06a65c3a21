/*
 * Downloads every configured feed into a fresh dated folder, then links the downloaded entries
 * into a chain of HTML pages and writes an index page, a manifest and stylesheets. DownloadNow
 * drives the whole run: the feeds download in turn while their progress events are scaled into one
 * overall percentage. Next the entry pages are written with previous and next links, then
 * index.html and manifest.xml. All progress goes to the BackgroundWorker when one is set, and to
 * the console otherwise.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
#endregion

namespace DailyRssDownload.Lib
{
	public class Newspaper
	{
		/// <summary>
		/// The 'T' is a literal separator, and no time zone is written.
		/// </summary>
		private static readonly string DC_METADATA_DATE_FORMAT = "yyyy-MM-dd'T'HH:mm:ss";
		/// <summary>
		/// One-based position of the feed now downloading; ReportFeedProgress uses it to count the
		/// earlier feeds as finished.
		/// </summary>
		private int _intCurrentFeed;
		/// <summary>
		/// Set from the feed count in the constructor and set again in DownloadNow, so feeds added
		/// after construction are included in the weighting.
		/// </summary>
		private int _intTotalFeeds = 0;

		public Newspaper(Settings objSettings)
		{
			Settings = objSettings;
			_intTotalFeeds = Settings.Feeds.Count;
		}

		public Settings Settings
		{
			get;
			set;
		}

		public BackgroundWorker BackgroundWorker
		{
			get;
			set;
		}

		private DateTime NewsDate
		{
			get;
			set;
		}

		private string NewsTitle
		{
			get;
			set;
		}

		private string NewsDateDesc
		{
			get;
			set;
		}

		private void ReportFeedProgress(object sender, ProgressChangedEventArgs e)
		{
			if(BackgroundWorker != null)
			{
				int pctComplete = e.ProgressPercentage;
				// Each feed weighs an equal share, and the feeds before the current one count in full.
				// For example, feed 2 of 4 at 50% reports (100 + 50) / 4 = 37, and the last feed at
				// 100% reports 100.
				decimal pctDone = (_intCurrentFeed - 1) * 100 + pctComplete;
				int weightedPct = (int)(pctDone / _intTotalFeeds);
				ReportProgress(weightedPct, e.UserState);
			}
		}

		private void ReportProgress(int intPercentComplete, object objState)
		{
			if(BackgroundWorker != null)
			{
				BackgroundWorker.ReportProgress(intPercentComplete, objState);
			}
			else
			{
				Console.WriteLine("{0}% Complete.  {1}", intPercentComplete, objState);
			}
		}

		/// <summary>
		/// Tries "&lt;base&gt;-n" and counts upward until no such directory exists; with "-1" and
		/// "-2" already present, an input of 1 returns "&lt;base&gt;-3".
		/// </summary>
		private static string GetDownloadLocation(string strBaseDownloadLocation, int intDownloadsAlreadyToday)
		{
			string strProposedDirectory = string.Format("{0}-{1}", strBaseDownloadLocation, intDownloadsAlreadyToday);
			if(Directory.Exists(strProposedDirectory))
				return GetDownloadLocation(strBaseDownloadLocation, intDownloadsAlreadyToday + 1);
			else
				return strProposedDirectory;
		}

		/// <summary>
		/// Returns today's folder under the base location, or the first free numbered twin if a run
		/// already created it today; the directory itself is not created here.
		/// </summary>
		private static string GetDownloadLocation(string strBaseDownloadLocation)
		{
			string strTodaysDate = DateTime.Now.ToString("yyyy-MM-dd");

			string strProposedDirectory = Path.Combine(strBaseDownloadLocation, strTodaysDate);
			if(Directory.Exists(strProposedDirectory))
			{
				return GetDownloadLocation(strProposedDirectory, 1);
			}
			else
				return strProposedDirectory;
		}

		public void DownloadNow()
		{
			// The date and title are set before anything is written, because the index and the
			// manifest both read them.
			this.NewsDate = DateTime.Now;
			this.NewsDateDesc = string.Format("{0:dddd, MMMM d, yyyy}", NewsDate);
			this.NewsTitle = "My Daily News";
				
			// Hack in progress reporting.
			_intCurrentFeed = 1;
			_intTotalFeeds = Settings.Feeds.Count;
			string strBaseDownloadLocation = Settings.DownloadLocation;
			string strDownloadLocation = GetDownloadLocation(Settings.DownloadLocation);

			foreach(Feed objFeed in Settings.Feeds)
			{
				// ReportFeedProgress turns each feed's own percentage into a share of the whole
				// run, using the counter that is advanced after each download.
				objFeed.ProgressChanged += ReportFeedProgress;
				objFeed.DownloadRecentEntries(strDownloadLocation, Settings.OnlyDownloadNewContent);
				_intCurrentFeed++;
			}
			
			ReportProgress(99, "Writing Files");
			// Only feeds whose content source is not None supply entry pages, in DisplayOrder, so
			// the reading order follows the order shown on the index.
			var lstFeedsWithContent = Settings.Feeds.Where(feed => feed.ContentSource != ContentSource.ContentSourcesEnum.None).OrderBy(feed => feed.DisplayOrder);
			IEnumerable <Entry> lstEntriesWithContent = lstFeedsWithContent.SelectMany(feed => feed.RecentlyDownloaded);
			IList<Entry> lstEntries = lstEntriesWithContent.ToList();
			// Pages are chained into a sequence: the first entry's previous link goes back to
			// index.html, and the last entry gets a null next link.
			for(int i = 0;i<lstEntries.Count;i++)
			{
				string strPreviousUrl = (i == 0) ? "index.html" : lstEntries[i-1].OsSafeTitle + ".html";
				string strNextUrl = (i == lstEntries.Count - 1) ? null : lstEntries[i+1].OsSafeTitle + ".html";
				lstEntries[i].WriteContentFile(strDownloadLocation, strPreviousUrl, strNextUrl);
			}

			// Stays null when nothing was downloaded, and WriteIndexXHtml then leaves out its
			// "next" link.
			string strFirstPage = null;
			if(lstEntries.Count > 0)
				strFirstPage = lstEntries[0].OsSafeTitle + ".html";

			WriteIndexXHtml(strDownloadLocation, strFirstPage);
			// The lazy query is passed rather than the list, so the manifest enumerates the feeds'
			// RecentlyDownloaded again.
			WriteManifestXml(strDownloadLocation, lstEntriesWithContent);
			// The stylesheets go in the base folder, one level above the dated folder, to match
			// the "../IndexStyle.css" link in the index.
			if(!Settings.OnlyDownloadNewContent)
			{
				WriteEmbeddedResource(strBaseDownloadLocation, "DailyRssDownload.Lib.IndexStyle.css", "IndexStyle.css");
				WriteEmbeddedResource(strBaseDownloadLocation, "DailyRssDownload.Lib.ContentStyle.css", "ContentStyle.css");
			}
			// Once a run has finished, later runs fetch only new content and no longer write the
			// stylesheets.
			Settings.OnlyDownloadNewContent = true;
			Settings.Save();

			ReportProgress(100, "Done");
		}

		private void WriteManifestXml(string strDownloadLocation, IEnumerable<Entry> lstEntriesWithContent)
		{
			
			// Page 0001 is index.html, so entries start at 2; each one takes the next number as
			// the lazy Select is enumerated, so the third entry is "0004".
			int i = 2;
			IEnumerable<XElement> lstEntryPages = lstEntriesWithContent.Select(page => new XElement("page", new XAttribute("number", string.Format("{0:0000}",i++)), new XAttribute("url", page.OsSafeTitle + ".html")));
			var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "no"),
			                                new XElement("package", 
			                                             	new XElement("metadata", 
			                                             	             new XElement("dc-metadata",
			                                             	                    new XElement("Title", NewsTitle),
								                    			       		new XElement("Description", this.NewsDateDesc),
								                    			       		new XElement("Date", NewsDate.ToString(DC_METADATA_DATE_FORMAT)),
								                    			       		new XElement("Format", "text/html"),
								                    			       		new XElement("Language", "en"),
								                    			       		new XElement("Type", "newspaper")
								                    			       		),
								                    			       new XElement("y-metadata",
								                    			       	        new XElement("FileSize", "000"),
								                    			       	        new XElement("ItemSize", "000"),
								                    			       	        new XElement("startpage", "index.html"),
								                    			       	        new XElement("version", "000")
								                    			       		)),
								                    	new XElement("index", new XElement("pagelist", 
								                             	             	new XAttribute("type", "overview"),
								                             	             	new XAttribute("count", lstEntriesWithContent.Count() + 1),
								                    			       		new XElement("page",
								                    			       			    new XAttribute("number", "0001"),
								                    			       			    new XAttribute("url", "index.html")),
								                    			       			    lstEntryPages))
			                               ));
			xDoc.Save(Path.Combine(strDownloadLocation, "manifest.xml"));
		}

		private void WriteIndexXHtml(string strDownloadLocation, string strSecondUrl)
		{
			// Workaround to produce xhtml files.  Need to use raw text to efficiently write 
			// XHtml doctype element.
			var lstRenderedFeeds = Settings.Feeds.OrderBy(feed => feed.DisplayOrder).Select(feed => feed.RenderAsXhtml());
			XNamespace xHtmlNs = "http://www.w3.org/1999/xhtml";
			XDocumentType xDocType = new XDocumentType("html", "-//W3C//DTD HTML 4.0 Transitional//EN",
			                                           "http://www.w3.org/TR/html4/loose.dtd", null);

			// Only the root element is created in the XHTML namespace; head, body and the rendered
			// feeds are built without a namespace.
			var xHtml = new XElement(xHtmlNs + "html");
			var xHead = new XElement("head");
			xHead.Add(new XElement("link", new XAttribute("type", "text/css"), new XAttribute("rel", "Stylesheet"), new XAttribute("href", "../IndexStyle.css")));
			if(!string.IsNullOrEmpty(strSecondUrl))
				xHead.Add(new XElement("link", new XAttribute("rel", "next"), new XAttribute("href", strSecondUrl)));
			xHead.Add(new XElement("title", "My Daily News"));
			xHead.Add(new XElement("meta", new XAttribute("name", "keywords"), new XAttribute("type", "overview")));
			xHtml.Add(xHead);
			xHtml.Add(new XElement("body", 
			                       new XElement("div", 
			                       	new XAttribute("class", "NewsHeader"), 
			                       	new XElement("h1", NewsTitle),
			                       	new XElement("span", new XAttribute("class", "DailyRss_Date"), NewsDateDesc)),
			                       lstRenderedFeeds));
			var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "no"), xDocType, xHtml);
			string output = xDoc.ToString(SaveOptions.DisableFormatting);
			// Removing the comment delimiters puts whatever a rendered feed wrapped in an XML
			// comment into the page as raw text.
			output = output.Replace("<!--","");
			output = output.Replace("-->","");

			// The dated folder may not exist yet, because GetDownloadLocation only picks a name.
			if(!Directory.Exists(strDownloadLocation))
				Directory.CreateDirectory(strDownloadLocation);
			
			File.WriteAllText(
				Path.Combine(strDownloadLocation, "index.html"), 
				output);
		}

		/// <summary>
		/// An existing file is never overwritten. Resource names carry the assembly's namespace
		/// prefix, such as "DailyRssDownload.Lib.IndexStyle.css".
		/// </summary>
		private static void WriteEmbeddedResource(string strDownloadLocation, string strResourceName, string strOutputFileName)
		{
			if(!File.Exists(Path.Combine(strDownloadLocation, strOutputFileName)))
			{
				Assembly asm = typeof(Newspaper).Assembly;
				
				Stream objStream = asm.GetManifestResourceStream(strResourceName);
				StreamReader objReader = new StreamReader(objStream);
				StreamWriter objStreamWriter = new StreamWriter(Path.Combine(strDownloadLocation, strOutputFileName));
				// The resource is read whole as text and written out in one go.
				objStreamWriter.Write(objReader.ReadToEnd());
	
				objStreamWriter.Close();
				objReader.Close();
			}
		}
	}
}
