// Stand-in for DevComponents DotNetBar (commercial, not served): Office2007Form maps onto Form,
// MessageBoxEx onto MessageBox.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }

    public static class MessageBoxEx
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
    }
}
