/*
 * Gives the same read-only view as UC_WjtzView, but wraps UC_WjtzSc_Azt. That control must carry
 * the same control names that UC_WjtzView.AddReadOnly looks up.
 */
using System.Windows.Forms;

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
            _dtgcmc = wjtzSc._dtgcmc;
            UC_WjtzView.AddReadOnly(this, wjtzSc);
        }
    }
}
