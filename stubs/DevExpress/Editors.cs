// Stand-in for DevExpress XtraEditors and XtraTab (not served; built on System.Windows.Forms): only the members CallaRen calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, Ellipsis }
    public enum BorderStyles { Default, NoBorder, Simple }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton> { }
}

namespace DevExpress.XtraEditors.Repository
{
    // Held by the tree list; not wired into cells.
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<object> Items { get; } = new List<object>();
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItem { }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public BorderStyles BorderStyle { get; set; }
        public event EventHandler Click;
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors
{
    // A button that drops its popup menu down below itself when clicked.
    public class DropDownButton : Button
    {
        public XtraBars.PopupMenu DropDownControl { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DropDownControl?.ShowPopup(this, new System.Drawing.Point(0, Height));
        }
    }
}

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum TabOrientation { Default, Horizontal, Vertical }

    public class XtraTabPage : TabPage { }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage pending;

        public TabOrientation HeaderOrientation { get; set; }

        public TabHeaderLocation HeaderLocation
        {
            get { return (TabHeaderLocation)(int)Alignment; }
            set { Alignment = (TabAlignment)(int)value; }
        }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { pending = value; EndInit(); }
        }

        public void BeginInit() { }

        public void EndInit()
        {
            if (pending != null && TabPages.Contains(pending))
            {
                SelectedTab = pending;
            }
        }
    }
}
