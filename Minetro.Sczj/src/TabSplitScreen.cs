/*
 * On load, the form opens a tab for the drawing path given to its constructor, titles it with the
 * file name and selects it, unless a tab whose text equals that path already exists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    public partial class TabSplitScreen : Office2007Form
    {
        /// <summary>
        /// Only the one-argument constructor sets this; the parameterless one leaves it null.
        /// </summary>
        private string _currentTzPath;

        public TabSplitScreen()
        {
            InitializeComponent();
        }

        public TabSplitScreen(string currentTzPath)
        {
            _currentTzPath = currentTzPath;
            InitializeComponent();
        }

        private void TabSplitScreen_Load(object sender, EventArgs e)
        {
            int num = 0;
            foreach (TabPage tabPage in tabControl1.TabPages)
            {
                if (tabPage.Text == _currentTzPath)
                {
                    num = 1;
                    break;
                }
            }
            if (num == 0)
            {
                TabPage tabPage2 = new TabPage();
                tabPage2.Name = _currentTzPath;
                // For example, a path ending in plan.dwg gives the tab title plan.
                tabPage2.Text = Path.GetFileNameWithoutExtension(_currentTzPath);
                tabControl1.Controls.Add(tabPage2);
                tabControl1.SelectedTab = tabPage2;
            }
        }
    }
}
