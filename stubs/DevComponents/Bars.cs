// Stand-in for DevComponents DotNetBar (commercial, not served): Bar maps onto ToolStrip, its items
// (BaseItem, ButtonItem, LabelItem, DockContainerItem) onto ToolStripMenuItem, DotNetBarManager is a plain
// component keeping its settings.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Bar : ToolStrip, ISupportInitialize
    {
        public Bar() { Dock = DockStyle.None; AutoSize = false; GripStyle = ToolStripGripStyle.Hidden; }

        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public eDockSide DockSide { get; set; }
        public eBarType BarType { get; set; }
        public bool MenuBar { get; set; }
        public int PaddingTop { get => Padding.Top; set => Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BaseItem : ToolStripMenuItem
    {
    }

    public class ButtonItem : BaseItem
    {
        public int ImagePaddingHorizontal { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        public ToolStripItemCollection SubItems => DropDownItems;

        // 展开/收起下拉菜单
        public bool Expanded
        {
            get => DropDown.Visible;
            set { if (value) ShowDropDown(); else HideDropDown(); }
        }
    }

    public class LabelItem : BaseItem
    {
        public eItemAlignment ItemAlignment
        {
            get => Alignment == ToolStripItemAlignment.Right ? eItemAlignment.Far : eItemAlignment.Near;
            set => Alignment = value == eItemAlignment.Far ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        public int PaddingLeft { get => Padding.Left; set => Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); }
    }

    public class DockContainerItem : BaseItem
    {
    }

    public class DotNetBarManager : Component
    {
        public DotNetBarManager(IContainer container) { container?.Add(this); }

        public List<eShortcut> AutoDispatchShortcuts { get; } = new List<eShortcut>();
        public DockSite BottomDockSite { get; set; }
        public DockSite LeftDockSite { get; set; }
        public DockSite RightDockSite { get; set; }
        public DockSite TopDockSite { get; set; }
        public DockSite ToolbarBottomDockSite { get; set; }
        public DockSite ToolbarLeftDockSite { get; set; }
        public DockSite ToolbarRightDockSite { get; set; }
        public DockSite ToolbarTopDockSite { get; set; }
        public Form ParentForm { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public string DefinitionName { get; set; }
        public bool EnableFullSizeDock { get; set; }
    }
}
