/*
 * Shows a drawing-review control (UC_WjtzSc) read-only. The constructor builds it for the given
 * unit and round and copies its _dtgcmc. AddReadOnly then hides or disables named parts and docks
 * the control inside the view. UC_WjtzView_Azt reuses AddReadOnly.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Minetro.Sczj
{
    /// <summary>
    /// 图纸查看（iWebPDF）：UC_WjtzSc 只读显示，隐藏意见编辑、已审/整改及单体信息保存
    /// </summary>
    public class UC_WjtzView : UserControl
    {
        public string _dtgcmc;

        public UC_WjtzView(string dtgcID, int sclc, string sczy_com, string sfhzr)
        {
            UC_WjtzSc wjtzSc = new UC_WjtzSc(dtgcID, sclc, sczy_com, string.Empty, sfhzr);
            _dtgcmc = wjtzSc._dtgcmc;
            AddReadOnly(this, wjtzSc);
        }

        /// <summary>
        /// 把审查控件只读地放入查看控件：隐藏意见编辑、已审/整改，禁用保存
        /// </summary>
        internal static void AddReadOnly(Control view, Control review)
        {
            review.Dock = DockStyle.Fill;
            foreach (string name in new string[] { "bar4", "bar5" })
            {
                // Find also searches nested children, and [0] takes the first hit. Each name
                // looked up here must exist somewhere inside review, or an
                // IndexOutOfRangeException is thrown.
                review.Controls.Find(name, true)[0].Visible = false;
            }
            ((Bar)review.Controls.Find("bar2", true)[0]).Items["btnCheck"].Visible = false;
            foreach (string name in new string[] { "ToolSmCheck", "ToolZg", "ToolQxZg" })
            {
                review.Controls.Find("advTree1", true)[0].ContextMenuStrip.Items[name].Visible = false;
            }
            review.Controls.Find("btn_Save", true)[0].Enabled = false;
            view.Controls.Add(review);
        }
    }
}
