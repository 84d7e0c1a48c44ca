/*
 * Dialog showing product details: when it loads, the version label is filled from the Version app
 * setting, and the confirm button closes it.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class AboutUs : DevComponents.DotNetBar.Office2007Form
    {
        public AboutUs()
        {
            InitializeComponent();
        }

        private void buttonX1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AboutUs_Load(object sender, EventArgs e)
        {
            lblVersion.Text = ConfigurationSettings.AppSettings["Version"];
        }
    }
}
