/*
 * Holds one colour-table entry as three byte channel values.
 */
namespace Veldeto.RTF
{
    public class RtfColourDefinition
    {
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }

        public RtfColourDefinition()
        {

        }
    }
}
