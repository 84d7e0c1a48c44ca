// Stand-in for DevComponents DotNetBar (commercial, not served): ButtonX, LabelX and the Controls.*X editors
// map onto Button, Label, CheckBox, TextBox, ComboBox, DataGridView and ProgressBar.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
    }

    public class LabelX : System.Windows.Forms.Label
    {
        StringAlignment textAlignment, textLineAlignment = StringAlignment.Center;

        public LabelX() { TextAlign = ContentAlignment.MiddleLeft; }

        public StringAlignment TextAlignment { get => textAlignment; set { textAlignment = value; Align(); } }

        public StringAlignment TextLineAlignment { get => textLineAlignment; set { textLineAlignment = value; Align(); } }

        // StringAlignment 横/纵两向合成 ContentAlignment（Near=0, Center=1, Far=2）
        void Align() => TextAlign = (ContentAlignment)(1 << ((int)textAlignment + 4 * (int)textLineAlignment));
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
    }

    public class TextBoxX : System.Windows.Forms.TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public class ComboBoxEx : ComboBox
    {
    }

    public class DataGridViewX : DataGridView
    {
    }

    public class ProgressBarX : System.Windows.Forms.ProgressBar
    {
        public bool TextVisible { get; set; }
    }
}
