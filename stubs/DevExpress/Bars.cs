// Stand-in for DevExpress XtraBars (not served; built on System.Windows.Forms): only the members CallaRen calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public event ItemClickEventHandler ItemClick;

        // What a click on the item in its menu does.
        public virtual void PerformClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarCheckItem : BarItem
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }

    public class PopupMenu : Component
    {
        private readonly List<BarItem> items = new List<BarItem>();

        public PopupMenu() { }
        public PopupMenu(IContainer container) { container.Add(this); }

        public void AddItems(BarItem[] barItems) { items.AddRange(barItems); }

        // Lists each item's caption, checked when it is a checked BarCheckItem.
        public void ShowPopup(Control owner, Point location)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (BarItem item in items)
            {
                BarItem it = item;
                BarCheckItem check = it as BarCheckItem;
                ToolStripMenuItem mi = new ToolStripMenuItem(it.Caption);
                mi.Checked = check != null && check.Checked;
                mi.Click += (s, e) => it.PerformClick();
                menu.Items.Add(mi);
            }
            menu.Closed += (s, e) => owner.BeginInvoke((Action)menu.Dispose);
            menu.Show(owner, location);
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    // Holds its settings only.
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container) { container.Add(this); }
        public bool AllowGlyphSkinning { get; set; }
        public StringCollection TopZIndexControls { get; } = new StringCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }
}
