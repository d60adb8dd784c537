/*
 * Common members for isolated-storage entries: the containing directory, a top-level flag, and the
 * full and short names.
 */
namespace GBAExtentionLib
{
    public interface IIsolatedStorageFile
    {
        IsolatedStorageDirectoryInfo RootDirectory { get; }
        bool IsInRootDirectory { get; }
        string FullName { get; }
        string Name { get; }
    }
}
