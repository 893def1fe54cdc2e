// Stand-in for Infragistics.Win.UltraWinTree: only the members that the forms call, built on a
// WinForms TreeView. The nodes are kept apart from the TreeView, which is rebuilt from them on
// each change; a node whose Visible is false stays in its collection but is not shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum NodePosition { Next, Previous }

    public enum SelectType { Default, Single, Extended }

    public class Override
    {
        public SelectType SelectionType { get; set; }
    }

    public class LeftImagesCollection
    {
        readonly List<object> images = new List<object>();
        readonly UltraTreeNode node;

        internal LeftImagesCollection(UltraTreeNode node) { this.node = node; }

        public object this[int index] { get { return images[index]; } }

        public int Count { get { return images.Count; } }

        public void Add(object image) { images.Add(image); node.Changed(); }

        public void Clear() { images.Clear(); node.Changed(); }
    }

    public class TreeNodesCollection : IEnumerable
    {
        internal readonly List<UltraTreeNode> list = new List<UltraTreeNode>();
        internal readonly UltraTreeNode owner;
        internal UltraTree tree;

        internal TreeNodesCollection(UltraTreeNode owner, UltraTree tree)
        {
            this.owner = owner;
            this.tree = tree;
        }

        internal UltraTree Tree { get { return owner != null ? owner.Control : tree; } }

        public int Count { get { return list.Count; } }

        public UltraTreeNode this[int index] { get { return list[index]; } }

        public void Add(UltraTreeNode node)
        {
            node.collection = this;
            list.Add(node);
            if (Tree != null) Tree.RefreshView();
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (UltraTreeNode node in nodes) Add(node);
        }

        public void Clear()
        {
            list.Clear();
            if (Tree != null) Tree.RefreshView();
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraTreeNode
    {
        string text;
        bool visible = true;
        internal TreeNodesCollection collection;

        public UltraTreeNode() : this(null, null) { }

        public UltraTreeNode(string key, string text)
        {
            Key = key;
            this.text = text;
            Nodes = new TreeNodesCollection(this, null);
            LeftImages = new LeftImagesCollection(this);
        }

        public string Key { get; set; }
        public object Tag { get; set; }
        public TreeNodesCollection Nodes { get; private set; }
        public LeftImagesCollection LeftImages { get; private set; }

        public string Text
        {
            get { return text; }
            set { text = value; Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        public int Index { get { return collection == null ? -1 : collection.list.IndexOf(this); } }

        public UltraTreeNode Parent { get { return collection == null ? null : collection.owner; } }

        internal UltraTree Control { get { return collection == null ? null : collection.Tree; } }

        internal void Changed()
        {
            if (Control != null) Control.RefreshView();
        }

        /// <summary>
        /// The sibling just after (Next) or before (Previous) this node, shown or not; null at an end.
        /// </summary>
        public UltraTreeNode GetSibling(NodePosition position)
        {
            int target = Index + (position == NodePosition.Next ? 1 : -1);
            return collection == null || target < 0 || target >= collection.list.Count ? null : collection.list[target];
        }

        public bool HasSibling(NodePosition position) { return GetSibling(position) != null; }

        /// <summary>
        /// Moves this node, with its sub-nodes, just after (Next) or before (Previous)
        /// relativeNode; relative to itself it stays where it is.
        /// </summary>
        public void Reposition(UltraTreeNode relativeNode, NodePosition position)
        {
            if (relativeNode == this) return;
            collection.list.Remove(this);
            TreeNodesCollection target = relativeNode.collection;
            target.list.Insert(target.list.IndexOf(relativeNode) + (position == NodePosition.Next ? 1 : 0), this);
            collection = target;
            Changed();
        }
    }

    public class SelectedNodesCollection : IEnumerable
    {
        internal readonly List<UltraTreeNode> list = new List<UltraTreeNode>();

        public int Count { get { return list.Count; } }

        public void Add(UltraTreeNode node) { if (!list.Contains(node)) list.Add(node); }

        public void Clear() { list.Clear(); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>
    /// A click selects the node under the pointer; with Ctrl held it is added to the selection
    /// when SelectionType is Extended.
    /// </summary>
    public class UltraTree : TreeView, ISupportInitialize
    {
        readonly ImageList images = new ImageList();
        UltraTreeNode activeNode;
        bool refreshing;

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(null, this);
            SelectedNodes = new SelectedNodesCollection();
            Override = new Override();
            ImageList = images;
            HideSelection = false;
        }

        public new TreeNodesCollection Nodes { get; private set; }
        /// <summary>
        /// Only ActiveNode is drawn highlighted: other nodes added to SelectedNodes with Ctrl+click
        /// are not marked on screen, unlike UltraTree, which highlights each selected node.
        /// </summary>
        public SelectedNodesCollection SelectedNodes { get; private set; }
        public Override Override { get; set; }
        /// <summary>
        /// Both colors are only stored and never used in drawing, unlike UltraTree, which applies
        /// them.
        /// </summary>
        public Color ImageTransparentColor { get; set; }
        public Color NodeConnectorColor { get; set; }

        public UltraTreeNode ActiveNode
        {
            get { return activeNode; }
            set
            {
                activeNode = value;
                TreeNode shown = Find(base.Nodes, value);
                if (shown != null) SelectedNode = shown;
            }
        }

        public UltraTreeNode GetNodeFromPoint(int x, int y)
        {
            TreeNode shown = GetNodeAt(x, y);
            return shown == null ? null : (UltraTreeNode)shown.Tag;
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            return FindByKey(Nodes, key);
        }

        static UltraTreeNode FindByKey(TreeNodesCollection nodes, string key)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Key == key) return node;
                UltraTreeNode found = FindByKey(node.Nodes, key);
                if (found != null) return found;
            }
            return null;
        }

        static TreeNode Find(TreeNodeCollection shown, UltraTreeNode node)
        {
            foreach (TreeNode t in shown)
            {
                if (t.Tag == node) return t;
                TreeNode found = Find(t.Nodes, node);
                if (found != null) return found;
            }
            return null;
        }

        internal void RefreshView()
        {
            if (refreshing) return;
            refreshing = true;
            BeginUpdate();
            base.Nodes.Clear();
            Fill(base.Nodes, Nodes);
            // Every rebuild expands the whole tree, so a node that the user collapses opens again
            // at the next change, unlike UltraTree, which keeps each node's expanded state.
            ExpandAll();
            EndUpdate();
            refreshing = false;
            if (activeNode != null) ActiveNode = activeNode;
        }

        void Fill(TreeNodeCollection shown, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (!node.Visible) continue;
                TreeNode t = new TreeNode(node.Text) { Tag = node };
                // Only the first left image is drawn, and only when it is an Image object, while
                // UltraTree draws all the images in LeftImages.
                if (node.LeftImages.Count > 0 && node.LeftImages[0] is Image)
                {
                    Image image = (Image)node.LeftImages[0];
                    string key = image.GetHashCode().ToString();
                    if (!images.Images.ContainsKey(key)) images.Images.Add(key, image);
                    t.ImageIndex = t.SelectedImageIndex = images.Images.IndexOfKey(key);
                }
                shown.Add(t);
                Fill(t.Nodes, node.Nodes);
            }
        }

        /// <summary>
        /// Only a left click updates SelectedNodes and ActiveNode; arrow keys move the TreeView's
        /// own selection but leave both unchanged, unlike UltraTree, where keyboard navigation
        /// changes the active node.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            UltraTreeNode node = GetNodeFromPoint(e.X, e.Y);
            if (e.Button == MouseButtons.Left && node != null)
            {
                if ((ModifierKeys & Keys.Control) == 0 || Override.SelectionType != SelectType.Extended)
                    SelectedNodes.Clear();
                SelectedNodes.Add(node);
                ActiveNode = node;
            }
            base.OnMouseDown(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
