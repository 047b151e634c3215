namespace Veldeto.RTF
{
    /// <summary>
    /// Represents an RTF Keyword that has just been lexed
    /// </summary>
    public struct RtfKeyword
    {
        /// <summary>
        /// The keyword that was lexed
        /// </summary>
        private string m_keyword;

        /// <summary>
        /// The keyword parameter that was lexed.
        /// </summary>
        /// <remarks>
        /// Due to the fact that it is possible in RTF to have a control word with no
        /// parameters, this value can be null.
        /// </remarks>
        private int? m_parameter;

        /// <summary>
        /// Initializes a new instance of the RtfKeyword structure.
        /// </summary>
        /// <param name="keyword">The keyword</param>
        public RtfKeyword(string keyword)
        {
            m_keyword = keyword;
            // A keyword with no parameter is stored as null rather than zero, which keeps "\b"
            // distinguishable from "\b0".
            m_parameter = null;
        }

        /// <summary>
        /// Initializes a new instance of the RtfKeyword structure
        /// </summary>
        /// <param name="keyword">The keyword</param>
        /// <param name="parameter">The first parameter</param>
        public RtfKeyword(string keyword, int? parameter)
        {
            m_keyword = keyword;
            m_parameter = parameter;
        }

        /// <summary>
        /// Gets or sets the name of the keyword
        /// </summary>
        public string Keyword
        {
            get { return m_keyword; }
            set { m_keyword = value; }
        }

        /// <summary>
        /// Gets or sets the first parameter
        /// </summary>
        public int? Parameter
        {
            get { return m_parameter; }
            set { m_parameter = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this keyword has a parameter
        /// </summary>
        public bool HasParameter
        {
            // A parameter of zero still counts as present.
            get { return Parameter.HasValue; }
        }
    }
}
