using System.Collections.Generic;

namespace Veldeto.RTF
{
    /// <summary>
    /// Property bag for one section. It always starts with one empty page.
    /// </summary>
    public class RtfSection : RtfPropertyBag
    {
        #region Constructors

        public RtfSection()
        {
            Pages = new List<RtfPage>();

            // Create a default page
            var page = new RtfPage();
            Pages.Add(page);
        }

        #endregion Constructors

        #region Public interface

        /// <summary>
        /// Number of columns in this section
        /// </summary>
        public int NumColumns
        {
            // Throws when the property is unset, if GetProperty returns null.
            get { return (int)GetProperty(RtfProperties.Columns); }
            set { SetProperty(RtfProperties.Columns, value); }
        }

        /// <summary>
        /// How the page is broken
        /// </summary>
        public RtfSectionBreak SectionBreak
        {
            get { return (RtfSectionBreak)GetProperty(RtfProperties.SectionBreak); }
            set { SetProperty(RtfProperties.SectionBreak, value); }
        }

        /// <summary>
        /// The x offset for the page number
        /// </summary>
        public int PageNumberOffsetX
        {
            get { return (int)GetProperty(RtfProperties.PageNumberXOffset); }
            set { SetProperty(RtfProperties.PageNumberXOffset, value); }
        }

        /// <summary>
        /// The y offset for the page number
        /// </summary>
        public int PageNumberOffsetY
        {
            get { return (int)GetProperty(RtfProperties.PageNumberYOffset); }
            set { SetProperty(RtfProperties.PageNumberYOffset, value); }
        }

        /// <summary>
        /// The number format for the page number
        /// </summary>
        public RtfPageNumberFormat PageNumberFormat
        {
            get { return (RtfPageNumberFormat)GetProperty(RtfProperties.PageNumberFormat); }
            set { SetProperty(RtfProperties.PageNumberFormat, value); }
        }

        /// <summary>
        /// Pages in this section
        /// </summary>
        public List<RtfPage> Pages
        {
            get;
            private set;
        }

        #endregion
    }
}
