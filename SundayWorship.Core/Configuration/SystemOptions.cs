/*
 * Nests the options: system options hold song options, which hold text options.
 */
namespace SundayWorship.Configuration
{
    public class SystemOptions
    {
        public SongsOptions SongsOptions { get; } = new SongsOptions();
    }

    public class SongsOptions
    {
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}
