/*
 * Wraps a copy of a list of filenames in a bindable list whose Find looks up an exact filename.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; // for BindingList<>

namespace SundayWorship.WindowsUI.SongEditor
{
    public class FilenameList : BindingList<string>
    {
        //=====================================================================
        public FilenameList(List<string /*filename*/> filenames)
        {
            // A null list is rejected at once rather than failing later in the copy loop.
            if (filenames == null)
            {
                throw new ArgumentNullException("filenames");
            }

            foreach (string filename in filenames)
            {
                this.Add(filename);
            }
        }
        //=====================================================================

        //=====================================================================
        protected override bool SupportsSearchingCore
        {
            get
            {    // Support for .Find()
                // Without this, BindingList.Find throws NotSupportedException instead of calling
                // FindCore.
                return true;
            }
        }

        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            // The property descriptor is ignored; a key that is not a string is looked up as null.
            return IndexOf(key as string);
        }
    }
}
