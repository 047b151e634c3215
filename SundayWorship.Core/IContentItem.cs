namespace SundayWorship
{
    /// <summary>
    /// One item of a schedule. Every item's ToString() gives its Name, which lists show.
    /// </summary>
    public interface IContentItem
    {
        string Name { get; }
    }
}
