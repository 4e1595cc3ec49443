// Stand-in for DevExpress XtraTreeList (not served; built on System.Windows.Forms): only the members CallaRen calls.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
}

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsClipboard
    {
        public Utils.DefaultBoolean AllowCopy { get; set; }
        public Utils.DefaultBoolean CopyNodeHierarchy { get; set; }
    }

    // A header label above a TreeView; each row shows the node's cells in visible-column order.
    public class TreeList : UserControl, ISupportInitialize
    {
        internal readonly TreeView view = new TreeView { Dock = DockStyle.Fill, FullRowSelect = true, HideSelection = false };
        private readonly Label header = new Label { Dock = DockStyle.Top, Height = 20 };
        internal int nextId;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Controls.Add(view);
            Controls.Add(header);
            // A press on a row focuses its node before MouseClick is raised on the tree list.
            view.MouseDown += (s, e) => view.SelectedNode = view.GetNodeAt(e.X, e.Y) ?? view.SelectedNode;
            view.MouseUp += (s, e) => OnMouseClick(new MouseEventArgs(e.Button, e.Clicks, e.X + view.Left, e.Y + view.Top, e.Delta));
        }

        public TreeListColumnCollection Columns { get; }
        public TreeListNodes Nodes { get; }
        public TreeListOptionsClipboard OptionsClipboard { get; } = new TreeListOptionsClipboard();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public Rectangle CustomizationFormBounds { get; set; }
        public ImageList SelectImageList { get { return view.ImageList; } set { view.ImageList = value; } }

        public TreeListNode FocusedNode
        {
            get { return (TreeListNode)view.SelectedNode?.Tag ?? Nodes.FirstOrDefault(); }
            set { view.SelectedNode = value?.view; }
        }

        public TreeListNode AppendNode(object[] values, int parentId)
        {
            TreeListNode parent = parentId < 0 ? null : Find(Nodes, parentId);
            return (parent == null ? Nodes : parent.Nodes).Add(values);
        }

        private static TreeListNode Find(TreeListNodes nodes, int id)
        {
            return nodes.Select(n => n.Id == id ? n : Find(n.Nodes, id)).FirstOrDefault(f => f != null);
        }

        public void DeleteNode(TreeListNode node)
        {
            (node.ParentNode == null ? Nodes : node.ParentNode.Nodes).list.Remove(node);
            node.view.Remove();
        }

        public void BeginUnboundLoad() { view.BeginUpdate(); }
        public void EndUnboundLoad() { view.EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { RefreshAll(Nodes); }

        internal List<TreeListColumn> VisibleColumns()
        {
            return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        }

        internal void RefreshAll(TreeListNodes nodes)
        {
            header.Text = string.Join(" | ", VisibleColumns().Select(c => c.Caption));
            foreach (TreeListNode n in nodes)
            {
                n.RefreshText();
                RefreshAll(n.Nodes);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; }
        public bool FixedWidth { get; set; }
    }

    public class TreeListColumn
    {
        internal TreeList tree;
        private string caption = "";
        private bool visible;
        private int visibleIndex = -1;

        public string Caption { get { return caption; } set { caption = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; Changed(); } }
        public string FieldName { get; set; } = "";
        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }
        private void Changed() { tree?.RefreshAll(tree.Nodes); }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList tree;
        internal TreeListColumnCollection(TreeList t) { tree = t; }
        public TreeListColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
        public void AddRange(TreeListColumn[] columns) { columns.ToList().ForEach(Add); }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.tree = tree;
            base.InsertItem(index, item);
            tree.RefreshAll(tree.Nodes);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly TreeNode view = new TreeNode();
        private readonly TreeList tree;
        private readonly Dictionary<string, object> cells = new Dictionary<string, object>();

        internal TreeListNode(TreeList t, TreeListNode parent)
        {
            tree = t;
            ParentNode = parent;
            Id = t.nextId++;
            Nodes = new TreeListNodes(t, this);
            view.Tag = this;
        }

        public int Id { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public int ImageIndex { get { return view.ImageIndex; } set { view.ImageIndex = value; } }
        public int SelectImageIndex { get { return view.SelectedImageIndex; } set { view.SelectedImageIndex = value; } }

        public object this[string fieldName]
        {
            get { object v; return cells.TryGetValue(fieldName, out v) ? v : null; }
            set { cells[fieldName] = value; RefreshText(); }
        }

        public void SetValue(int columnIndex, object value) { this[tree.Columns[columnIndex].FieldName] = value; }
        public string GetDisplayText(int columnIndex) { return Text(tree.Columns[columnIndex]); }
        private string Text(TreeListColumn c) { return (this[c.FieldName] ?? "").ToString(); }
        internal void RefreshText() { view.Text = string.Join(" | ", tree.VisibleColumns().Select(Text)); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> list = new List<TreeListNode>();
        private readonly TreeList tree;
        private readonly TreeListNode owner;

        internal TreeListNodes(TreeList t, TreeListNode o) { tree = t; owner = o; }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode Add() { return Add(new object[0]); }

        // values[i] fills the cell of column i.
        public TreeListNode Add(object[] values)
        {
            TreeListNode n = new TreeListNode(tree, owner);
            for (int i = 0; values != null && i < values.Length && i < tree.Columns.Count; i++)
            {
                n[tree.Columns[i].FieldName] = values[i];
            }
            n.RefreshText();
            list.Add(n);
            (owner == null ? tree.view.Nodes : owner.view.Nodes).Add(n.view);
            owner?.view.Expand();
            return n;
        }

        public IEnumerator<TreeListNode> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
