using System;

namespace Veldeto.RTF
{
    /// <summary>
    /// An exception that is thrown by the RTF parser when an error occurs
    /// </summary>
    public class RtfException : Exception
    {
        /// <summary>
        /// The location of the error
        /// </summary>
        private long m_errPos;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfException" /> class.
        /// </summary>
        /// <param name="status">The status code associated with this exception</param>
        public RtfException(RtfStatus status)
            : this(status, -1, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfException"/> class.
        /// </summary>
        /// <param name="status">The status code associated with this exception</param>
        /// <param name="message">The error message</param>
        public RtfException(RtfStatus status, string message)
            : this(status, -1, message)
        {
            // The chained constructor has already set Status, so this assignment changes nothing.
            Status = status;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfException"/> class.
        /// </summary>
        /// <param name="status">The status code associated with this exception</param>
        /// <param name="pos">The position of the error</param>
        public RtfException(RtfStatus status, long pos)
            : this(status, pos, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfException"/> class.
        /// </summary>
        /// <param name="status">The status code associated with this exception</param>
        /// <param name="pos">The position of the error</param>
        /// <param name="message">An error message</param>
        public RtfException(RtfStatus status, long pos, string message)
            : base(message)
        {
            // A position of -1 marks an unknown location, and Message then omits the position.
            Status = status;
            m_errPos = pos;
        }


        /// <summary>
        /// Gets or sets the status that is associated with this exception
        /// </summary>
        public RtfStatus Status { get; private set; }

        /// <summary>
        /// Gets the full error message
        /// </summary>
        public override string Message
        {
            get
            {
                // build the "nice" error message for the exception
                string message = string.Empty;
                // Only UnmatchedBrace gets a descriptive line; every other status gives an empty
                // middle line before the base message.
                switch (Status)
                {
                    case RtfStatus.UnmatchedBrace:
                        if (m_errPos != -1)
                        {
                            message = string.Format("An unmatched brace was found at position {0}.", m_errPos);
                        }
                        else
                        {
                            message = "An unmatched brace was found.";
                        }
                        break;
                }

                // The result always has three parts separated by CRLF, even when the status line
                // or the base message is empty.
                return string.Format("An error was found while parsing the RTF.\r\n{0}\r\n{1}", message, base.Message);
            }
        }

    }
}
