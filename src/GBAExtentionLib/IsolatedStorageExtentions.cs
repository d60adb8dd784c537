/*
 * Recursive scans of the application's isolated storage that collect files with a given extension.
 * GetFile returns them as flat lists of directories and files, and GetFileTree returns an
 * IsolatedStorageFileTree. Both turn backslashes into slashes, throw DirectoryNotFoundException
 * for a missing start folder and treat an empty root as the top of the store. Both recurse into
 * every subfolder, opening a fresh store handle at each level. Paths are built relative to the
 * store, with no leading slash.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;

namespace GBAExtentionLib
{
    public class IsolatedStorageExtentions
    {

        /// <summary>
        /// 遍历指定目录中指定结尾文件
        /// </summary>
        /// <param name="root">指定目录</param>
        /// <param name="extention">指定文件结尾</param>
        /// <param name="directoryInfos"></param>
        /// <param name="fileInfos"></param>
        public static void GetFile(string root, string extention, ref List<IsolatedStorageDirectoryInfo> directoryInfos, ref List<IsolatedStorageFileInfo> fileInfos)
        {
            root = root.Replace('\\', '/');

            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!storage.DirectoryExists(root))
                    throw new DirectoryNotFoundException(string.Format("Directory {0} not exists", root));

                var directories = !string.IsNullOrWhiteSpace(root) ? storage.GetDirectoryNames(string.Format("{0}/*", root.TrimEnd('/'))) : storage.GetDirectoryNames();
                var files = !string.IsNullOrWhiteSpace(root) ? storage.GetFileNames(string.Format("{0}/*", root.TrimEnd('/'))) : storage.GetFileNames();

                // The extension matches with or without a leading dot ("gba" and ".gba" both test
                // for ".gba"). The comparison is case-sensitive, and a blank extension accepts
                // every file.
                fileInfos.AddRange(files.Where(file => string.IsNullOrWhiteSpace(extention) || file.EndsWith(extention.StartsWith(".") ? extention : string.Format(".{0}", extention)))
                    .Select(file => new IsolatedStorageFileInfo(string.Format("{0}/{1}", root, file).TrimStart('/'))));
                foreach (var directory in directories)
                {
                    // With an empty root the format gives "/name", which TrimStart turns into
                    // "name"; deeper levels give "a/b".
                    var path = string.Format("{0}/{1}", root, directory).TrimStart('/');
                    directoryInfos.Add(new IsolatedStorageDirectoryInfo(path));
                    // Each directory is recorded before its contents, so a parent always comes
                    // before its descendants in directoryInfos.
                    GetFile(path, extention, ref directoryInfos, ref fileInfos);
                }
            }
        }

        /// <summary>
        /// 遍历指定目录中指定结尾文件
        /// </summary>
        /// <param name="root">指定目录的树形结构</param>
        /// <param name="extention"></param>
        public static void GetFileTree(string root, string extention, ref IsolatedStorageFileTree rootTree)
        {

            root = string.IsNullOrEmpty(root) ? "" : root.Replace('\\', '/');
            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!storage.DirectoryExists(root))
                    throw new DirectoryNotFoundException(string.Format("Directory {0} not exists", root));

                var directories = !string.IsNullOrWhiteSpace(root) ? storage.GetDirectoryNames(string.Format("{0}/*", root.TrimEnd('/'))) : storage.GetDirectoryNames();
                var files = !string.IsNullOrWhiteSpace(root) ? storage.GetFileNames(string.Format("{0}/*", root.TrimEnd('/'))) : storage.GetFileNames();
                // Every subfolder becomes a node even if nothing inside it matches, and folders
                // are added before the files at the same level.
                foreach (var directory in directories)
                {
                    var path = string.Format("{0}/{1}", root, directory).TrimStart('/');
                    var directoryTree = new IsolatedStorageFileTree(ref rootTree)
                    {
                        NodeElement = new IsolatedStorageDirectoryInfo(path)
                    };
                    // The child subtree is filled before it is attached, so each node already
                    // holds its descendants when AddChild runs.
                    GetFileTree(path, extention, ref directoryTree);
                    rootTree.AddChild(ref directoryTree);
                }
                foreach (var file in files)
                {
                    if (string.IsNullOrWhiteSpace(extention) || file.EndsWith(extention.StartsWith(".") ? extention : string.Format(".{0}", extention)))
                    {
                        var fileTree = new IsolatedStorageFileTree(ref rootTree) { NodeElement = new IsolatedStorageFileInfo(string.Format("{0}/{1}", root, file).TrimStart('/')) };
                        rootTree.AddChild(ref fileTree);
                    }
                }
            }
        }

        /// <summary>
        /// A convenience overload that creates the top tree node and fills it in place through the
        /// ref overload.
        /// </summary>
        public static IsolatedStorageFileTree GetFileTree(string root, string extention)
        {
            var tree = new IsolatedStorageFileTree();
            GetFileTree(root, extention, ref tree);
            return tree;
        }
    }
}
