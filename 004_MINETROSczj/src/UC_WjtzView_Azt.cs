using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    /// <summary>
    /// 图纸查看（AnyPDF）：UC_WjtzSc_Azt 只读显示，隐藏意见编辑、已审/整改及单体信息保存
    /// </summary>
    public class UC_WjtzView_Azt : UserControl
    {
        public string _dtgcmc;

        public UC_WjtzView_Azt(string dtgcID, int sclc, string sczy_com, string sfhzr)
        {
            UC_WjtzSc_Azt wjtzSc = new UC_WjtzSc_Azt(dtgcID, sclc, sczy_com, string.Empty, sfhzr);
            wjtzSc.Dock = DockStyle.Fill;
            _dtgcmc = wjtzSc._dtgcmc;
            foreach (string name in new string[] { "bar4", "bar5" })
            {
                wjtzSc.Controls.Find(name, true)[0].Visible = false;
            }
            ((Bar)wjtzSc.Controls.Find("bar2", true)[0]).Items["btnCheck"].Visible = false;
            foreach (string name in new string[] { "ToolSmCheck", "ToolZg", "ToolQxZg" })
            {
                wjtzSc.Controls.Find("advTree1", true)[0].ContextMenuStrip.Items[name].Visible = false;
            }
            wjtzSc.Controls.Find("btn_Save", true)[0].Enabled = false;
            this.Controls.Add(wjtzSc);
        }
    }
}
