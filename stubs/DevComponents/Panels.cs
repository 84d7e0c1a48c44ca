// Stand-in for DevComponents DotNetBar (commercial, not served): PanelControl, PanelEx, GroupPanel and DockSite
// map onto Panel, ExpandableSplitter onto Splitter; colours and styles are kept, not painted. GroupPanel draws
// its caption; a double click on ExpandableSplitter hides/shows its ExpandableControl.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class PanelControl : System.Windows.Forms.Panel
    {
        public Color CanvasColor { get; set; }
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ItemStyle Style { get; } = new ItemStyle();
    }

    public class PanelEx : PanelControl
    {
    }

    public class DockSite : System.Windows.Forms.Panel
    {
    }

    public class ExpandableSplitter : Splitter
    {
        public Control ExpandableControl { get; set; }
        public eSplitterStyle Style { get; set; }
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }

        // 双击分隔条收起/展开所控制的面板
        protected override void OnDoubleClick(System.EventArgs e)
        {
            base.OnDoubleClick(e);
            if (ExpandableControl != null) ExpandableControl.Visible = !ExpandableControl.Visible;
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class GroupPanel : PanelControl
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, 2), ForeColor);
        }
    }
}
