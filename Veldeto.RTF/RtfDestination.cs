/*
 * Forms the base of a tree of RTF destinations. Each node keeps a name, its parent, a list of
 * children and a text buffer. Name lookups climb to the topmost node first, so any node can find
 * any other node in the same tree. Property storage is left to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Veldeto.RTF
{
	public abstract class RtfDestination : IRtfDestination
	{
		private StringBuilder m_text;

		public string Name { get; protected set; }

		public IRtfDestination ChangeDestination(RtfSymbol symbol)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The new node is not added to the parent's Children here, so FindDestination reaches it
		/// only after some caller adds it.
		/// </summary>
		public RtfDestination(IRtfDestination parent, string name)
		{
			Name = name;
			Parent = parent;
			Children = new List<IRtfDestination>();
			m_text = new StringBuilder();
		}

		public IRtfDestination Root
		{
			get
			{
				IRtfDestination ret = this;
				while (ret.Parent != null)
					ret = ret.Parent;

				return ret;
			}
		}

		public IRtfDestination Parent { get; protected set; }

		public List<IRtfDestination> Children { get; protected set; }

		public IRtfDestination FindDestination(string name)
		{
            return DoFindDestination(Root, name);
		}

		public virtual void WriteChar(char ch)
		{
			m_text.Append(ch);
		}

		public virtual string PlainText
		{
			get { return m_text.ToString(); }
		}

		public abstract object GetProperty(RtfProperties property);

		public abstract void SetProperty(RtfProperties property, RtfPropertyType type, object value);

		public RtfDestinationState CurrentState { get; set; }

        protected virtual void OnPropertyChanged(object sender, EventArgs e) { }

        /// <summary>
        /// Searches depth-first and checks each node before its children, in list order. The first
        /// name match wins, and null comes back when nothing matches.
        /// </summary>
        private IRtfDestination DoFindDestination(IRtfDestination current, string name)
        {
            if (current.Name == name) return current;

            foreach (var child in current.Children)
            {
                var result = DoFindDestination(child, name);
                if (result != null) return result;
            }

            return null;
        }

        public virtual T Clone<T>(IRtfDestination parent) where T : IRtfDestination
        {
            throw new NotSupportedException();
        }
	}
}
