using System;
using System.Linq;
using System.IO.IsolatedStorage;

namespace GBAExtentionLib
{
    public class IsolatedStorageDirectoryInfo : IIsolatedStorageFile
    {
        private IsolatedStorageDirectoryInfo _rootDirectory;
        private string _fullName;
        private string _parent;
        private string _name;
        public IsolatedStorageDirectoryInfo RootDirectory
        { get => _rootDirectory;
            private set => _rootDirectory = value; }
        public bool IsInRootDirectory
        {
            get { return RootDirectory == null; }
        }

        public string FullName
        { get => _fullName;
            private set => _fullName = value; }
        public string Parent
        { get => _parent;
            private set => _parent = value; }
        public string Name { get => _name;
            private set => _name = value; }

        public IsolatedStorageDirectoryInfo(string fullName)
        {
            fullName = string.IsNullOrEmpty(fullName) ? "" : fullName.Replace('\\', '/');
            using (IsolatedStorageFile storageFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (storageFile.DirectoryExists(fullName))
                {
                    this.FullName = fullName.Trim('/');
                    var namespaces = FullName.Split('/');
                    if (namespaces.Length < 2)
                    {
                        Name = FullName;
                        Parent = string.Empty;
                        RootDirectory = null;
                    }
                    else
                    {
                        Name = namespaces.Last();
                        for (int i = 0; i < namespaces.Length - 1; i++)
                        {
                            Parent += string.Format("{0}/", namespaces[i]);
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
