/*
 * Builds an entry from an Atom XML element by reading its title, published date, link and content,
 * all looked up in the Atom namespace.
 */
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
    public class AtomEntry : Entry
    {
        XNamespace _atomNamespace = "http://www.w3.org/2005/Atom";
        
        public AtomEntry(XElement item, Feed objFeed): base(item, objFeed)
        {
            Title = item.Element(_atomNamespace + "title").Value;
            
			Published = DateParser.ParseDateTime(item.Element(_atomNamespace + "published").Value);

			// Only the first link element's href is used.
			Url = item.Element(_atomNamespace + "link").Attribute("href").Value;

			Description = item.Element(_atomNamespace + "content").Value;
			
			OsSafeTitle = Entry.MakeOsSafeName(item.Element(_atomNamespace + "title").Value);
		}
    }
}
