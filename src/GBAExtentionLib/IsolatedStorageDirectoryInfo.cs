/*
 * Describes a directory in the application's isolated storage, built from a path that must already
 * exist there. The constructor normalizes the path, splits it into a last segment and a parent
 * prefix, and builds a RootDirectory object for that prefix the same way. The result is a chain of
 * these objects leading up to a top-level directory, whose RootDirectory is null.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;

namespace GBAExtentionLib
{
    public class IsolatedStorageDirectoryInfo : IIsolatedStorageFile
    {
        public IsolatedStorageDirectoryInfo RootDirectory { get; private set; }
        public bool IsInRootDirectory
        {
            get { return RootDirectory == null; }
        }

        public string FullName { get; private set; }
        public string Parent { get; private set; }
        public string Name { get; private set; }

        public IsolatedStorageDirectoryInfo(string fullName)
        {
            // A null or empty path becomes the empty string, and backslashes become forward
            // slashes before the existence check.
            fullName = string.IsNullOrEmpty(fullName) ? "" : fullName.Replace('\\', '/');
            using (IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storageFile.DirectoryExists(fullName))
                {
                    this.FullName = fullName.Trim('/');
                    var directoryPath = FullName.Split('/');
                    // For example, "a/b" gives Name "b", Parent "a/" and a RootDirectory built
                    // from "a/", while a single segment such as "a" is treated as top-level.
                    if (directoryPath.Length < 2)
                    {
                        Name = FullName;
                        Parent = string.Empty;
                        RootDirectory = null;
                    }
                    else
                    {
                        Name = directoryPath.Last();
                        for (int i = 0; i < directoryPath.Length - 1; i++)
                        {
                            Parent += string.Format("{0}/", directoryPath[i]);
                        }
                        RootDirectory = new IsolatedStorageDirectoryInfo(Parent);
                    }
                }
                else
                {
                    throw new System.IO.DirectoryNotFoundException(string.Format("Directory {0} not exists",fullName));
                }
            }
        }
    }
};
