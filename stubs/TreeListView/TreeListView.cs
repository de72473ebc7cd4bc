// Stand-in for the third-party TreeListView control (namespace System.Windows.Forms), which no package
// registry serves: a ListView whose rows hold child rows. ExpandAll lists every row depth-first, each
// indented by its depth; GetItemAt takes a Point. Only the members frm_Menu/frm_MenuAMenu use.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms
{
    public class TreeListViewItem : ListViewItem
    {
        public TreeListViewItem() { Items = new TreeListViewItemCollection(this, null); }

        /// <summary>子行</summary>
        public TreeListViewItemCollection Items { get; }

        /// <summary>父行，顶层为 null</summary>
        public TreeListViewItem Parent { get; internal set; }
    }

    public class TreeListViewItemCollection : IEnumerable
    {
        private readonly List<TreeListViewItem> list = new List<TreeListViewItem>();
        private readonly TreeListViewItem owner;
        private readonly TreeListView view;

        internal TreeListViewItemCollection(TreeListViewItem owner, TreeListView view) { this.owner = owner; this.view = view; }

        public SortOrder SortOrder { get; set; }
        public int Count => list.Count;
        public TreeListViewItem this[int index] => list[index];

        public void Add(TreeListViewItem item)
        {
            item.Parent = owner;
            list.Add(item);
            view?.ExpandAll();
        }

        public void Clear()
        {
            list.Clear();
            view?.ExpandAll();
        }

        public IEnumerator GetEnumerator() => list.GetEnumerator();

        public class TreeListViewItemCollectionComparer
        {
            public int Column { get; set; }
            public SortOrder SortOrder { get; set; }
        }
    }

    public class TreeListView : ListView
    {
        public TreeListView()
        {
            View = View.Details;
            FullRowSelect = true;
            Items = new TreeListViewItemCollection(null, this);
        }

        public new TreeListViewItemCollection Items { get; }

        public TreeListViewItemCollection.TreeListViewItemCollectionComparer Comparer { get; set; }

        /// <summary>展开全部：按树的先序列出所有行</summary>
        public void ExpandAll()
        {
            BeginUpdate();
            base.Items.Clear();
            AddRows(Items, 0);
            EndUpdate();
        }

        private void AddRows(TreeListViewItemCollection items, int depth)
        {
            foreach (TreeListViewItem item in items)
            {
                item.IndentCount = depth;
                base.Items.Add(item);
                AddRows(item.Items, depth + 1);
            }
        }

        public ListViewItem GetItemAt(Point point) => GetItemAt(point.X, point.Y);
    }
}
