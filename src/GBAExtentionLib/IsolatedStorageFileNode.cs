using System.Collections.Generic;

namespace GBAExtentionLib
{
    /// <summary>
    /// Tree nodes over isolated-storage entries: each node wraps one entry and reports whether it
    /// is a directory or a file. The tree subclass adds a parent link and a list of child nodes.
    /// </summary>
    public class IsolatedStorageFileNode
    {
        public IsolatedStorageFileNodeType NodeType { get {
               // When no element is set, the type is NotDefined; any other element that is not an
               // IsolatedStorageDirectoryInfo counts as File.
               return this.NodeElement==null?IsolatedStorageFileNodeType.NotDefined:this.NodeElement is IsolatedStorageDirectoryInfo?IsolatedStorageFileNodeType.Directory:IsolatedStorageFileNodeType.File; 
            }
        }

        public IIsolatedStorageFile NodeElement { get; set; }

    }

    public class IsolatedStorageFileTree : IsolatedStorageFileNode
    {
        public IsolatedStorageFileTree Parent { get; private set; }
        public List<IsolatedStorageFileTree> Children { get; private set; }
        public  bool IsRootNode
        {
            get { return this.Parent == null; }
        }

        public IsolatedStorageFileTree() {
            this.Children = new List<IsolatedStorageFileTree>();
            this.Parent = null;
        }
        public IsolatedStorageFileTree(ref IsolatedStorageFileTree parent) {
            this.Children = new List<IsolatedStorageFileTree>();
            // A null parent leaves Parent null, so the node reports itself as root. This
            // constructor does not add the node to the parent's Children; AddChild must be called
            // separately.
            if (parent != null)this.Parent = parent;
        }
        public void AddChild(ref IsolatedStorageFileTree child) {
            if (this.Children == null) this.Children = new List<IsolatedStorageFileTree>();
            this.Children.Add(child);
        }
    }
}
