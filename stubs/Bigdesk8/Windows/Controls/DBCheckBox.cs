// Stand-in for Bigdesk8.Windows.Controls.DBCheckBox: a check box that carries the name of the data item it shows.
using System.Windows.Forms;

namespace Bigdesk8.Windows.Controls
{
    public class DBCheckBox : CheckBox
    {
        public string ItemName { get; set; }
    }
}
