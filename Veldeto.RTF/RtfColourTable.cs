/*
 * Builds an RTF colour table from the input routed into it. Red, green and blue values fill the
 * entry in progress, and each ';' stores that entry under the next index, counting from 0, then
 * starts a new entry. Channel values that arrive before the first ';' are dropped, because no
 * entry is in progress yet.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Veldeto.RTF
{
    public class RtfColourTable : RtfDestination
    {
        private Dictionary<int, RtfColourDefinition> m_colourDefinitions;
        private RtfColourDefinition m_currentColourDef;
        private int m_currDefIndex;

        public RtfColourTable(IRtfDestination parent) : base(parent, "colortbl")
        {
            m_colourDefinitions = new Dictionary<int, RtfColourDefinition>();
            m_currentColourDef = null;
        }

        /// <summary>
        /// Characters other than ';' are discarded and never reach the base text buffer. Tracing
        /// ';\red255\green0\blue0;': the first ';' stores a default entry at 0, the channels fill
        /// the new entry, and the second ';' stores it at 1.
        /// </summary>
        public override void WriteChar(char ch)
        {
            if (ch == ';')
            {
                if (m_currentColourDef != null)
                {
                    m_colourDefinitions.Add(m_currDefIndex, m_currentColourDef);
                }
                else
                {
                    m_colourDefinitions.Add(m_currDefIndex, new RtfColourDefinition());
                }

                m_currDefIndex++;
                m_currentColourDef = new RtfColourDefinition();
            }
        }

        public override object GetProperty(RtfProperties property)
        {
            throw new NotSupportedException();
        }

        public override void SetProperty(RtfProperties property, RtfPropertyType type, object value)
        {
            switch (property)
            {
                case RtfProperties.Red:
                    {
                        if (m_currentColourDef != null)
                        {
                            // The value must be a boxed int, or the unboxing cast throws
                            // InvalidCastException. In an unchecked context the byte cast keeps
                            // only the low eight bits, so 256 would become 0.
                            m_currentColourDef.Red = (byte)(int)value;
                        }
                    }
                    break;
                case RtfProperties.Green:
                    {
                        if (m_currentColourDef != null)
                        {
                            m_currentColourDef.Green = (byte)(int)value;
                        }
                    }
                    break;
                case RtfProperties.Blue:
                    {
                        if (m_currentColourDef != null)
                        {
                            m_currentColourDef.Blue = (byte)(int)value;
                        }
                    }
                    break;
            }
        }

        public RtfColourDefinition GetColour(int colour)
        {
            if (m_colourDefinitions.ContainsKey(colour))
            {
                return m_colourDefinitions[colour];
            }

            // An unknown index yields a fresh default definition that is not added to the table,
            // so repeated misses return distinct objects.
            return new RtfColourDefinition();
        }

        /// <summary>
        /// Copies by key 0 to Count-1, which matches the table because entries are only ever added
        /// with consecutive indexes from 0. The clone goes on from the same entry.
        /// </summary>
        public virtual IRtfDestination Clone(IRtfDestination parent)
        {
            var result = new RtfColourTable(parent);
            for (int i = 0; i < m_colourDefinitions.Count; i++)
            {
                result.m_colourDefinitions.Add(i, new RtfColourDefinition
                {
                    Red = m_colourDefinitions[i].Red,
                    Green = m_colourDefinitions[i].Green,
                    Blue = m_colourDefinitions[i].Blue
                });
            }
            result.m_currDefIndex = m_currDefIndex;
            // The entry in progress is copied rather than shared, so channel values set on the
            // clone don't reach the original.
            result.m_currentColourDef = m_currentColourDef == null ? null : new RtfColourDefinition { Red = m_currentColourDef.Red, Green = m_currentColourDef.Green, Blue = m_currentColourDef.Blue };

            return result;
        }
    }
}
