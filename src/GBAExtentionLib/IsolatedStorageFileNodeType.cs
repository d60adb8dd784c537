/*
 * Kinds of tree node, with NotDefined (zero) for a node that holds no element.
 */
namespace GBAExtentionLib
{
    public enum IsolatedStorageFileNodeType : int
    {
        NotDefined = 0,
        Directory = 1,
        File = 2
    };
}
