/*
 * Keeps named lists of integers, such as form bounds, in a text file. The constructor reads each
 * "name=value,..." line into a dictionary, and each SaveFormBounds call replaces one entry and
 * then rewrites the whole file. Options creates one shared instance on first use, reading the file
 * in the per-user data folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SundayWorship.Configuration
{
    /// <summary>
    /// Settings of one user kept between runs in a file of the per-user data folder, one
    /// "name=value,value,..." line per form.
    /// </summary>
    public class PerUserOptions
    {
        private static PerUserOptions s_options;
        private readonly string m_filename;
        private readonly Dictionary<string, List<int>> m_formBounds = new Dictionary<string, List<int>>();

        public PerUserOptions(string filename)
        {
            m_filename = filename;
            if (!File.Exists(filename))
                return;

            foreach (var line in File.ReadAllLines(filename))
            {
                // The split is at the last '=', so a name may itself contain '='. Lines without
                // any '=' are skipped.
                int split = line.LastIndexOf('=');
                if (split >= 0)
                {
                    // A later line with the same name overwrites an earlier one. A value that is
                    // not an integer makes int.Parse throw from the constructor.
                    m_formBounds[line.Substring(0, split)] = line.Substring(split + 1)
                        .Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                }
            }
        }

        public static PerUserOptions Options =>
            s_options ?? (s_options = new PerUserOptions(Path.Combine(SundayWorshipSystem.DataFolder, "PerUserOptions.txt")));

        public void SaveFormBounds(string name, List<int> bounds)
        {
            // Stores a copy, so later changes to the caller's list don't alter what was saved.
            m_formBounds[name] = new List<int>(bounds);
            Directory.CreateDirectory(Path.GetDirectoryName(m_filename));
            File.WriteAllLines(m_filename, m_formBounds.Select(kv => kv.Key + "=" + string.Join(",", kv.Value)));
        }

        /// <summary>
        /// Empty when nothing was saved under that name.
        /// </summary>
        public List<int> GetFormBounds(string name)
        {
            // Returns a copy, so callers can't change the stored list.
            return m_formBounds.TryGetValue(name, out var bounds) ? new List<int>(bounds) : new List<int>();
        }
    }
}
