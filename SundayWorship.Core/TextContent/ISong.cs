/*
 * The text fields of a song, as importers return them and exporters take them.
 */
namespace SundayWorship.TextContent
{
    public interface ISong
    {
        string Title { get; set; }

        string Authors { get; set; }

        string Copyright { get; set; }

        string Lyrics { get; set; }
    }
}
