/*
 * Wraps a choice of how an entry's summary is obtained in a serializable object whose ToString
 * gives a readable description, and lists one instance per choice, following the same shape as
 * ContentSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DailyRssDownload.Lib
{
    [Serializable]
    public class SummarySource
    {
        public enum SummarySourcesEnum { None, BeginningOfDescription, EntireDescription }
        /// <summary>
        /// Defaults to None, the enum's first member, unless the constructor taking a value sets
        /// it.
        /// </summary>
        private SummarySourcesEnum _objSummarySource;
        public SummarySourcesEnum SummarySourceValue { get { return this._objSummarySource; } set { this._objSummarySource = value; } }
        public string SummarySourceDescription
        {
            get
            {
                switch (this.SummarySourceValue)
                {
                    case SummarySourcesEnum.None: return "No Summary";
                    case SummarySourcesEnum.BeginningOfDescription: return "Extract from the content";
                    case SummarySourcesEnum.EntireDescription: return "Use the RSS description field";
                    // Only an integer cast outside the three declared members lands here, so
                    // ToString throws for such a value as well.
                    default: throw new DailyRssDownloadException("Unknown Summary Source: " + this.SummarySourceValue);
                }
            }
        }

        public SummarySource() { }
        public SummarySource(SummarySourcesEnum objSourceEnum) { this.SummarySourceValue = objSourceEnum; }


        /// <summary>
        /// Returns a new list on each call in declaration order: None first, then
        /// BeginningOfDescription and EntireDescription.
        /// </summary>
        public static IList<SummarySource> GetAllSummarySources()
        {
            IList<SummarySource> objList = new List<SummarySource>();
            objList.Add(new SummarySource(SummarySourcesEnum.None));
            objList.Add(new SummarySource(SummarySourcesEnum.BeginningOfDescription));
            objList.Add(new SummarySource(SummarySourcesEnum.EntireDescription));
            return objList;
        }

        public override string ToString()
        {
            return this.SummarySourceDescription;
        }
    }
}
