/*
 * Event data carrying the storage file chosen in a DirectoryWatcher.
 */
using System;

namespace GBAExtentionLib
{
    public class FileSelectorEvent : EventArgs
    {
        public IIsolatedStorageFile SelectedFile { get; set; }
    }
}
