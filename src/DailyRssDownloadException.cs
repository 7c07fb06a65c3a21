/*
 * Exception type for the library's own errors, carrying only a message.
 */
using System;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class DailyRssDownloadException : Exception
    {
        public DailyRssDownloadException(string strMessage) : base(strMessage) { }
    }
}
