/*
 * Displays one drawing PDF in a form filled by an ActiveX PDF viewer. The path constructor first
 * hides parts of the viewer: the sidebar, tab icons, annotation tip window, several toolbox
 * buttons and the document toolbar. It then opens the file through SetSplitScreen. Closing the
 * form closes the file in the viewer.
 */
using System.IO;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    public partial class SplitScreen_Azt : Office2007Form
    {
        /// <summary>
        /// 图纸对比
        /// </summary>
        public SplitScreen_Azt()
        {
            InitializeComponent();

        }

        /// <summary>
        /// All viewer settings are applied before the file is opened, so the document appears with
        /// the reduced interface.
        /// </summary>
        public SplitScreen_Azt(string currentTzPath)
        {
            InitializeComponent();

            //关闭批注功能
            aztopen.SetAnnotPermission(5);
            aztopen.SetAnnotContinuousMode(0);
            aztopen.SetAnnotTipWndShow(0, "");
            aztopen.SetTabIconShow(0);

            // The numbers passed below select viewer items and switch states as defined by the
            // control.
            aztopen.SetSidebarShow(0);
            aztopen.SetToolboxButtonShow(1, 0, 0, "");
            aztopen.SetToolboxButtonShow(2, 0, 0, "");
            aztopen.SetToolboxButtonShow(3, 0, 0, "");
            aztopen.SetToolboxButtonShow(4, 0, 0, "");
            aztopen.SetToolboxButtonShow(6, 0, 0, "");
            aztopen.SetToolboxButtonShow(7, 0, 0, "");
            aztopen.SetToolboxItemCollapsed(2, "5", "");
            aztopen.SetDocToolbarButtonShow(1, 0, "");
            aztopen.SetDocToolbarButtonShow(2, 0, "");
            aztopen.SetDocToolbarButtonShow(3, 0, "");
            aztopen.SetDocToolbarButtonShow(4, 0, "");
            aztopen.SetDocToolbarShow(0);

            this.SetSplitScreen(currentTzPath);
        }


        public void SetSplitScreen(string currentTzPath)
        {
            // The control is refreshed and the file opened only when the path exists. Otherwise
            // the user is told the file is missing.
            if (System.IO.File.Exists(currentTzPath))
            {
                this.aztopen.Refresh();
                this.aztopen.OpenFile(1, currentTzPath, "","");
            }
            else
            {
                MessageBox.Show("图纸文件不存在,请检查！");
            }
        }

        /// <summary>
        /// Closes the open file in the viewer when the form closes.
        /// </summary>
        private void SplitScreen_Azt_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.aztopen.CloseFile(-1);
        }
    }
}
