namespace SundayWorship.TextContent
{
    /// <summary>
    /// A named value of a song that the song database has no field for, such as its songbook.
    /// </summary>
    public class SongProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
