/*
 * A song with its text fields, key, drawing options and custom properties. Name is the title.
 * Clone makes a copy whose options and property list can be edited without changing the original,
 * while the strings are shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SundayWorship.Configuration;

namespace SundayWorship.TextContent
{
    public class Song : ISong, ICloneable
    {
        public Song()
        {
        }

        public Song(string title, string authors, string copyright, string lyrics)
        {
            Title = title;
            Authors = authors;
            Copyright = copyright;
            Lyrics = lyrics;
        }

        public string Title { get; set; }

        public string Authors { get; set; }

        public string Copyright { get; set; }

        public string Lyrics { get; set; }

        public string Key { get; set; }

        public string Name => Title;

        public TextOptions Options { get; set; } = new TextOptions();

        public List<SongProperty> CustomProperties { get; set; } = new List<SongProperty>();

        public object Clone()
        {
            // MemberwiseClone shares reference fields, so the options and the property list are
            // replaced below with copies of their own.
            var song = (Song)MemberwiseClone();
            song.Options = Options.Clone();
            song.CustomProperties = CustomProperties.Select(p => new SongProperty { Name = p.Name, Value = p.Value }).ToList();
            return song;
        }

        public override string ToString() => Name;
    }
}
