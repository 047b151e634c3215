namespace Veldeto.RTF
{
    /// <summary>
    /// Represents the collection of properties that belong to an RTF document
    /// </summary>
    public class RtfDocumentProperties : RtfPropertyBag
    {
        /// <summary>
        /// Gets or sets the width of the page
        /// </summary>
        public int PageWidth 
        {
            // Each getter unboxes directly, so reading a property that was never set throws
            // instead of returning a default.
            get { return (int)GetProperty(RtfProperties.Width); }
            set { SetProperty(RtfProperties.Width, value); }
        }

        /// <summary>
        /// Gets or sets the height of the page
        /// </summary>
        public int PageHeight 
        {
            get { return (int)GetProperty(RtfProperties.Height); }
            set { SetProperty(RtfProperties.Height, value); }
        }
        
        /// <summary>
        /// Gets or sets the left margin of the page
        /// </summary>
        public int LeftMargin 
        {
            // Margins and sizes are kept in whatever unit the parser supplies; no conversion is
            // done here.
            get { return (int)GetProperty(RtfProperties.PageLeftMargin); }
            set { SetProperty(RtfProperties.PageLeftMargin, value); }
        }

        /// <summary>
        /// Gets or sets the top margin of the page
        /// </summary>
        public int TopMargin 
        {
            get { return (int)GetProperty(RtfProperties.PageTopMargin); }
            set { SetProperty(RtfProperties.PageTopMargin, value); }
        }

        /// <summary>
        /// Gets or sets the right margin of the page
        /// </summary>
        public int RightMargin 
        {
            get { return (int)GetProperty(RtfProperties.PageRightMargin); }
            set { SetProperty(RtfProperties.PageRightMargin, value); }
        }

        /// <summary>
        /// Gets or sets the bottom magin of the page
        /// </summary>
        public int BottomMargin 
        {
            get { return (int)GetProperty(RtfProperties.PageBottomMargin); }
            set { SetProperty(RtfProperties.PageBottomMargin, value); }
        }

        /// <summary>
        /// Gets or sets the page at which to start numbering the pages
        /// </summary>
        public int FirstPageNumber
        {
            get { return (int)GetProperty(RtfProperties.PageNumberStart); }
            set { SetProperty(RtfProperties.PageNumberStart, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if facing pages are enabled
        /// </summary>
        public bool FacingPagesEnabled 
        {
            // The value must have been stored as a bool. A stored int would fail the unboxing
            // cast.
            get { return (bool)GetProperty(RtfProperties.FacingPages); }
            set { SetProperty(RtfProperties.FacingPages, value); }
        }

        /// <summary>
        /// Gets or sets the orientation of the page
        /// </summary>
        public RtfPageOrientation PageOrientation
        {
            // The stored value must be boxed as RtfPageOrientation, or a compatible enum box, for
            // this cast to succeed.
            get { return (RtfPageOrientation)GetProperty(RtfProperties.Orientation); }
            set { SetProperty(RtfProperties.Orientation, value); }
        }
    }
}
