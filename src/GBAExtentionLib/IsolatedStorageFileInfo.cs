/*
 * Describes one existing file in isolated storage, splitting its store-relative path into name,
 * parent folder path and extension. The constructor checks existence first and throws
 * FileNotFoundException otherwise, so an instance always refers to a file that was present when it
 * was built.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;

namespace GBAExtentionLib
{
    public class IsolatedStorageFileInfo : IIsolatedStorageFile
    {
        public IsolatedStorageFileInfo(string fullName)
        {
            fullName = string.IsNullOrEmpty(fullName) ? "" : fullName.Replace('\\', '/');
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storage.FileExists(fullName))
                {
                    FullName = fullName.Trim('/');
                    var filePath = FullName.Split('/');
                    // A single segment means the file sits at the top of the store: RootDirectory
                    // stays null, which is what IsInRootDirectory reports, and Parent also stays
                    // null.
                    if (filePath.Length < 2)
                    {
                        Name = FullName;
                        RootDirectory = null;
                    }
                    else
                    {
                        Name = filePath.Last();
                        for (var i = 0; i < filePath.Length - 1; i++)
                        {
                            // Parent starts out null, so each segment is prefixed with a slash:
                            // "a/b/c.gba" gives Parent "/a/b".
                            Parent = String.Format("{0}/{1}", Parent, filePath[i]);
                        }
                        RootDirectory = new IsolatedStorageDirectoryInfo(Parent);
                    }
                    Extention = GetExtentionName(Name);
                }
                else
                {
                    throw new FileNotFoundException(string.Format("File {0} not exists", fullName));
                }
            }
        }

        private string GetExtentionName(string name)
        {
            var names = name.Split('.');
            // Takes the text after the last dot: "x.tar.gba" gives "gba", and a name with no dot
            // gives an empty string.
            return names.Length < 2 ? string.Empty : names.Last();
        }

        public IsolatedStorageDirectoryInfo RootDirectory { get; private set; }
        public bool IsInRootDirectory { get { return RootDirectory == null; } }
        public string FullName { get; private set; }
        public string Parent { get; private set; }
        public string Name { get; private set; }
        public string Extention { get; private set; }
    }
}
