// Stand-in for Bigdesk8.Windows.Controls.DBMemoBox: a text box that carries the name of the data item it shows.
using System.Windows.Forms;

namespace Bigdesk8.Windows.Controls
{
    public class DBMemoBox : TextBox
    {
        public string ItemName { get; set; }
        public string ItemNameCN { get; set; }
        public string ItemDefaultData { get; set; }
    }
}
