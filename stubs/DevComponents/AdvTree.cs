// Stand-in for DevComponents AdvTree (commercial, not served): AdvTree maps onto TreeView; each Node keeps its
// own children and a TreeNode that the tree shows (text, image, text colour, expanded state).
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class AdvTree : TreeView, ISupportInitialize
    {
        public AdvTree()
        {
            Nodes = new NodeCollection(null, this);
            HideSelection = false;
            ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            ImageList.Images.Add("none", new Bitmap(16, 16));
            ImageKey = SelectedImageKey = "none";
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new NodeCollection Nodes { get; }
        public new Node SelectedNode { get => base.SelectedNode?.Tag as Node; set => base.SelectedNode = value?.TreeNode; }
        public List<ElementStyle> Styles { get; } = new List<ElementStyle>();
        public ElementStyle NodeStyle { get; set; }
        public NodeConnector NodesConnector { get; set; }
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        public void BeginInit() { }
        public void EndInit() { }

        // 把节点图片登记到 ImageList，按图片对象区分
        internal void ShowImage(Node node)
        {
            string key = "none";
            if (node.Image != null)
            {
                key = RuntimeHelpers.GetHashCode(node.Image).ToString();
                if (!ImageList.Images.ContainsKey(key)) ImageList.Images.Add(key, node.Image);
            }
            node.TreeNode.ImageKey = node.TreeNode.SelectedImageKey = key;
        }

        internal void ShowImages(Node node)
        {
            ShowImage(node);
            foreach (Node child in node.Nodes) ShowImages(child);
        }
    }

    public class Node
    {
        Image image;
        ElementStyle style;

        public Node()
        {
            TreeNode = new TreeNode { Tag = this };
            Nodes = new NodeCollection(this, null);
        }

        internal TreeNode TreeNode { get; }
        public NodeCollection Nodes { get; }
        public Node Parent { get; internal set; }
        internal NodeCollection Collection { get; set; }
        public string Name { get => TreeNode.Name; set => TreeNode.Name = value; }
        public string Text { get => TreeNode.Text; set => TreeNode.Text = value; }
        public object Tag { get; set; }
        public string TagString { get; set; }
        public bool DragDropEnabled { get; set; }

        public Image Image
        {
            get => image;
            set { image = value; (TreeNode.TreeView as AdvTree)?.ShowImage(this); }
        }

        public ElementStyle Style
        {
            get => style;
            set { style = value; TreeNode.ForeColor = value?.TextColor ?? Color.Empty; }
        }

        public bool Expanded
        {
            get => TreeNode.IsExpanded;
            set { if (value) TreeNode.Expand(); else TreeNode.Collapse(); }
        }

        public void Expand() => TreeNode.Expand();
    }

    public class NodeCollection : IEnumerable<Node>
    {
        readonly List<Node> list = new List<Node>();
        readonly Node ownerNode;
        readonly AdvTree ownerTree;

        internal NodeCollection(Node ownerNode, AdvTree ownerTree)
        {
            this.ownerNode = ownerNode;
            this.ownerTree = ownerTree;
        }

        TreeNodeCollection TreeNodes => ownerNode != null ? ownerNode.TreeNode.Nodes : ((TreeView)ownerTree).Nodes;

        public int Count => list.Count;

        public int Add(Node node)
        {
            node.Collection?.Remove(node);
            node.Parent = ownerNode;
            node.Collection = this;
            list.Add(node);
            TreeNodes.Add(node.TreeNode);
            (node.TreeNode.TreeView as AdvTree)?.ShowImages(node);
            return list.Count - 1;
        }

        public void AddRange(Node[] nodes)
        {
            foreach (Node node in nodes) Add(node);
        }

        internal void Remove(Node node)
        {
            if (!list.Remove(node)) return;
            node.Parent = null;
            node.Collection = null;
            node.TreeNode.Remove();
        }

        public IEnumerator<Node> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public class NodeConnector
    {
        public Color LineColor { get; set; }
    }
}
