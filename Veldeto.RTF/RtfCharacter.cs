/*
 * Collects the plain text of a run of characters and keeps its character formatting in the
 * inherited property bag. Bold, Underline and Italic are read from that bag, and Bold and Italic
 * are also written to it.
 */
using System.Text;

namespace Veldeto.RTF
{
    public class RtfCharacter : RtfPropertyBag
    {
        private StringBuilder m_characters;

        public RtfCharacter() : base()
        {
            m_characters = new StringBuilder();
        }

		public bool Bold
		{
			get { return GetProperty<bool>(RtfProperties.Bold); }
			set { SetProperty(RtfProperties.Bold, value); }
		}

		public bool Underline
		{
			get { return GetProperty<bool>(RtfProperties.Underline); }
		}

		public bool Italic
		{
			get { return GetProperty<bool>(RtfProperties.Italic); }
			set { SetProperty(RtfProperties.Italic, value); }
		}

        public override RtfPropertyBag Clone()
        {
            var ret = new RtfCharacter();

            // The text goes into a new builder, so a later WriteChar on either object leaves the
            // other's text unchanged.
            ret.m_characters = new StringBuilder(m_characters.ToString());
            this.CopyProperties(ret);

            return ret;
        }

        public void WriteChar(char ch)
        {
            m_characters.Append(ch);
        }

        public string PlainText
        {
            get { return m_characters.ToString(); }
        }
    }
}
