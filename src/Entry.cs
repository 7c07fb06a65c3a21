using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
    /// <summary>
    /// One entry of a feed, and its page in the edition.
    /// </summary>
    [Serializable]
    public abstract class Entry
    {
        public Entry(XElement item, Feed objFeed)
        {
            this.Feed = objFeed;
        }

        public Feed Feed { get; set; }

        public string Title { get; set; }

        public DateTime Published { get; set; }

        public string Url { get; set; }

        public string Description { get; set; }

        public string OsSafeTitle { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// Replaces every character but letters, digits, '-' and '_' with '_', so that the name
        /// serves as a file name and a relative link, e.g. "A/B?" gives "A_B_".
        /// </summary>
        public static string MakeOsSafeName(string strName)
        {
            StringBuilder objSafeName = new StringBuilder(strName.Length);
            foreach (char chrName in strName)
                objSafeName.Append(char.IsLetterOrDigit(chrName) || chrName == '-' || chrName == '_' ? chrName : '_');
            return objSafeName.ToString();
        }

        /// <summary>
        /// Writes the entry's page, OsSafeTitle + ".html", made the way index.html is: the
        /// Content is held in an XML comment whose markers are stripped, so the markup shows.
        /// </summary>
        public void WriteContentFile(string strDownloadLocation, string strPreviousUrl, string strNextUrl)
        {
            XNamespace xHtmlNs = "http://www.w3.org/1999/xhtml";
            XDocumentType xDocType = new XDocumentType("html", "-//W3C//DTD HTML 4.0 Transitional//EN",
                                                       "http://www.w3.org/TR/html4/loose.dtd", null);

            var xHtml = new XElement(xHtmlNs + "html");
            var xHead = new XElement("head");
            xHead.Add(new XElement("link", new XAttribute("type", "text/css"), new XAttribute("rel", "Stylesheet"), new XAttribute("href", "../ContentStyle.css")));
            xHead.Add(new XElement("link", new XAttribute("rel", "prev"), new XAttribute("href", strPreviousUrl)));
            if (strNextUrl != null)
                xHead.Add(new XElement("link", new XAttribute("rel", "next"), new XAttribute("href", strNextUrl)));
            xHead.Add(new XElement("title", this.Title));
            xHtml.Add(xHead);
            xHtml.Add(new XElement("body",
                                   new XElement("div",
                                       new XAttribute("class", "NewsHeader"),
                                       new XElement("span", new XAttribute("class", "DailyRss_Feed"), this.Feed.Title),
                                       new XElement("h1", this.Title),
                                       new XElement("span", new XAttribute("class", "DailyRss_Date"), string.Format("{0:dddd, MMMM d, yyyy HH:mm}", this.Published))),
                                   new XElement("div", new XAttribute("class", "DailyRss_Content"), new XComment(this.Content ?? "")),
                                   new XElement("a", new XAttribute("class", "DailyRss_Link"), new XAttribute("href", this.Url), "Original article")));
            var xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "no"), xDocType, xHtml);
            string output = xDoc.ToString(SaveOptions.DisableFormatting);
            output = output.Replace("<!--", "");
            output = output.Replace("-->", "");

            File.WriteAllText(Path.Combine(strDownloadLocation, this.OsSafeTitle + ".html"), output);
        }
    }
}
