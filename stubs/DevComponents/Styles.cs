// Stand-in for DevComponents DotNetBar (commercial, not served): the style objects the designer code fills.
// They only keep their values, except ElementStyle.TextColor, which a tree node shows as its text colour.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ElementStyle
    {
        public string Name { get; set; }
        public string Class { get; set; }
        public Color TextColor { get; set; }
    }

    public class ColorEx
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public int GradientAngle { get; set; }
        public StringAlignment Alignment { get; set; }
    }
}
