using System.Collections.Generic;

namespace GBAExtentionLib
{
    public class IsolatedStorageFileNode
    {
        private IIsolatedStorageFile _nodeElement;
        public IsolatedStorageFileNodeType NodeType { get {
               return this.NodeElement==null?IsolatedStorageFileNodeType.NotDefined:this.NodeElement is IsolatedStorageDirectoryInfo?IsolatedStorageFileNodeType.Directory:IsolatedStorageFileNodeType.File; 
            }
        }

        public IIsolatedStorageFile NodeElement
        { get => _nodeElement;
            set => _nodeElement = value; }

    }

    public class IsolatedStorageFileTree : IsolatedStorageFileNode
    {
        private IsolatedStorageFileTree _parent;
        private List<IsolatedStorageFileTree> _children;
        public IsolatedStorageFileTree Parent { get => _parent;
            private set => _parent = value; }
        public List<IsolatedStorageFileTree> Children { get => _children;
            private set => _children = value; }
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
            if (parent != null)this.Parent = parent;
        }
        public void AddChild(ref IsolatedStorageFileTree child) {
            if (this.Children == null) this.Children = new List<IsolatedStorageFileTree>();
            this.Children.Add(child);
        }
    }
}
