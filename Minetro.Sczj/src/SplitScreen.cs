/*
 * Displays one drawing PDF in a form filled by a PDF plugin control. The path constructor turns on
 * the plugin's look toolbar and loads the file.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Minetro.Sczj.Properties;
using System.Windows.Forms;

namespace Minetro.Sczj
{
    public partial class SplitScreen : Office2007Form
    {

        public SplitScreen()
        {
            InitializeComponent();
         
        }

        public SplitScreen(string currentTzPath)
        {
            InitializeComponent();

            this.axPDFDiffPlugin1.ShowLookToolBar = true;
            this.SetSplitScreen(currentTzPath);
        }


        public void SetSplitScreen(string currentTzPath)
        {
            // A missing file shows a message and leaves the viewer empty.
            if (System.IO.File.Exists(currentTzPath))
            {
                this.axPDFDiffPlugin1.LoadOnePDF(currentTzPath);
            }
            else
            {
                MessageBox.Show("图纸文件不存在,请检查！");
            }
        }

    }
}
