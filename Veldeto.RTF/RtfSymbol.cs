using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// Immutable table entry that describes how one control word is handled.
    /// </summary>
    public class RtfSymbol
    {
        /// <summary>
        /// Constructor for general properties 
        /// </summary>
        public RtfSymbol(string keyword, object defaultValue, bool passDefault, RtfKeywordAction kwdAction)
            : this(keyword, defaultValue, passDefault, kwdAction, (Func<IRtfDestination,RtfKeyword,IRtfDestination>)null)
        {
        }

        /// <summary>
        /// Constructor for specialised keyword types
        /// </summary>
        public RtfSymbol(string keyword, object defaultValue, bool passDefault, RtfKeywordAction kwdAction, RtfSpecialisedFunction special)
            : this(keyword, defaultValue, passDefault, kwdAction, special, (Func<IRtfDestination, RtfKeyword, IRtfDestination>)null)
        {
        }

        /// <summary>
        /// Constructor for a general parameter change
        /// </summary>
        public RtfSymbol(string keyword, object defaultValue, bool passDefault, RtfKeywordAction kwdAction,
                          Func<IRtfDestination, RtfKeyword, IRtfDestination> destFunction)
            : this(keyword, defaultValue, passDefault, kwdAction, RtfSpecialisedFunction.None, destFunction)
        {
        }

        /// <summary>
        /// The main constructor
        /// </summary>
        public RtfSymbol(string keyword, object defaultValue, bool passDefault, RtfKeywordAction kwdAction,
                         RtfSpecialisedFunction special, Func<IRtfDestination, RtfKeyword, IRtfDestination> destFunction)
        {
            Keyword = keyword;
            // Boxed value. Property keywords cast it to int, and Byte actions cast it to byte.
            Default = defaultValue;
            // When true, Default replaces any parameter given in the document.
            PassDefault = passDefault;
            KeywordAction = kwdAction;
            // For Character keywords it must not be null, because it is invoked unconditionally.
            DestFunction = destFunction;
            SpecialFunction = special;
        }

        /// <summary>
        /// The control symbol/keyword
        /// </summary>
        public string Keyword
        {
            get;
            private set;
        }

        /// <summary>
        /// Default value
        /// </summary>
        public object Default
        {
            get;
            private set;
        }

        /// <summary>
        /// Used for finding default
        /// </summary>
        public bool PassDefault
        {
            get;
            private set;
        }

        /// <summary>
        /// Action to take with keyword
        /// </summary>
        public RtfKeywordAction KeywordAction
        {
            get;
            private set;
        }

        /// <summary>
        /// If Specialised, this property describes the action
        /// </summary>
        public RtfSpecialisedFunction SpecialFunction
        {
            get;
            private set;
        }

        /// <summary>
        /// The function that needs to take place
        /// </summary>
        public Func<IRtfDestination, RtfKeyword, IRtfDestination> DestFunction
        {
            get;
            private set;
        }
    }
}
