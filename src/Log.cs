/*
 * Appends a record of an exception, with its chain of inner exceptions, to an XML file in the
 * download location. If settings can't be read, the current directory is used instead. LogError
 * builds the record's element tree first, then loads the file or creates one. It adds the record
 * under the exceptions root and saves the whole document back.
 */
using System;
using System.IO;
using System.Xml.Linq;

namespace DailyRssDownload.Lib
{
	public class Log
	{
		public static void LogError(Exception ex)
		{
		    string strLogDirectory = GetLogDirectory();

			string strFile = Path.Combine(strLogDirectory, "DailyRssDownloadErrors.xml");

		    XElement elementError = CreateElementFromException(ex);

		    // Inner exceptions nest as child elements, so an exception with two inner levels
		    // becomes three nested exception elements.
		    AddInnerExceptions(ex, elementError);

		    XDocument xmlDoc;

            XElement elementRoot;

			if (File.Exists(strFile))
			{
                xmlDoc = XDocument.Load(strFile);
                
                elementRoot = xmlDoc.Element("exceptions");
			}
			else
			{
                xmlDoc = new XDocument();
			    
                elementRoot = new XElement("exceptions");
                
                xmlDoc.Add(elementRoot);				
			}

		    // Records are appended in call order after any already in the file.
		    elementRoot.Add(elementError);

            xmlDoc.Save(strFile);
		}

        private static XElement CreateElementFromException(Exception ex)
        {
            XElement elementException = new XElement("exception");

            elementException.Add(new XAttribute("type", ex.GetType().ToString()));

            elementException.Add(new XAttribute("message", ex.Message));

            // An exception that was never thrown has no stack trace, so the attribute is added
            // only when one exists.
            if (ex.StackTrace != null)
                elementException.Add(new XAttribute("stacktrace", ex.StackTrace));

            return elementException;
        }

	    private static void AddInnerExceptions(Exception ex, XElement elementError)
	    {
	        if (ex.InnerException != null)
	        {
	            XElement elementInner = CreateElementFromException(ex.InnerException);

	            elementError.Add(elementInner);

	            // Recursion stops at the first exception without an inner exception.
	            AddInnerExceptions(ex.InnerException, elementInner);
	        }
	    }

	    private static string GetLogDirectory()
	    {
	        try
	        {
                Settings objSettings = new Settings();

                return objSettings.DownloadLocation;
	        }
	        catch
	        {
	            // Any failure creating or reading settings falls back to the working directory.
	            return Directory.GetCurrentDirectory();
	        }
	    }
	}
}
