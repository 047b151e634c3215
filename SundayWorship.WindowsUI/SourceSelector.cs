/*
 * Asks the user to pick source files for an importer through an open-file dialog that uses the
 * importer's filter and multi-select setting, and returns the chosen paths.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SundayWorship.Import;

namespace SundayWorship.WindowsUI
{
    internal static class SourceSelector
    {
        public static IEnumerable<string> SelectSources(ISongImporter importer)
        {
            using (var dialog = CreateDialog(importer.Filter, importer.MultiSelect))
            {
                // With multi-select off, the single FileName is wrapped in a one-element array so
                // callers always get a sequence, and a cancelled dialog gives an empty array.
                if (dialog.ShowDialog() == DialogResult.OK)
                    return importer.MultiSelect ? dialog.FileNames : new[] { dialog.FileName };
                return new string[0];
            }
        }

        private static OpenFileDialog CreateDialog(string filter, bool multiSelect)
        {
            return new OpenFileDialog
            {
                Filter = filter,
                Multiselect = multiSelect,
                CheckFileExists = true
            };

        }
    }
}
