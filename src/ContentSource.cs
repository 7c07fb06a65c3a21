/*
 * Wraps a choice of where an entry's content comes from in a serializable object whose text form
 * is a readable description, and supplies one instance per choice for picking from a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class ContentSource
    {
        public enum ContentSourcesEnum { None, Summary, Download };
        /// <summary>
        /// Starts at None, the enum's first member, when the parameterless constructor is used.
        /// </summary>
        private ContentSourcesEnum _objContentSource;
        public ContentSourcesEnum ContentSourceValue { get { return this._objContentSource; } set { this._objContentSource = value; } }
        public string ContentSourceDescription
        {
            get
            {
                switch (this.ContentSourceValue)
                {
                    case ContentSourcesEnum.None: return "No content, summary only";
                    case ContentSourcesEnum.Summary: return "Use the RSS description field";
                    case ContentSourcesEnum.Download: return "Download from the referenced web page";
                    // Reached only when the value was cast from an integer outside the three
                    // declared members, so ToString throws for such a value too.
                    default: throw new DailyRssDownloadException("Unknown Content Source: " + this.ContentSourceValue);
                }
            }
        }

        public ContentSource() { }
        public ContentSource(ContentSourcesEnum objSourceEnum) { this.ContentSourceValue = objSourceEnum; }
        

        /// <summary>
        /// Builds a fresh list on each call, in declaration order None, Summary, Download, so
        /// changes a caller makes to it do not affect later calls.
        /// </summary>
        public static IList<ContentSource> GetAllContentSources()
        {
            IList<ContentSource> objList = new List<ContentSource>();
            objList.Add(new ContentSource(ContentSourcesEnum.None));
            objList.Add(new ContentSource(ContentSourcesEnum.Summary));
            objList.Add(new ContentSource(ContentSourcesEnum.Download));
            return objList;
        }

        public override string ToString()
        {
            return this.ContentSourceDescription;
        }
    }
}
