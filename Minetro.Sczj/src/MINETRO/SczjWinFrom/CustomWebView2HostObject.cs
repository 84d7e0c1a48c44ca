/*
 * Exposes RefreshZJSCYJ to script in a WebView2 page; the COM attributes let the object serve as a
 * WebView2 host object. The call uses the drawing type to choose one of frmMain's static
 * dictionaries and looks up the open review tab for the project and action. On that tab's thread
 * it then queues a node-icon update and a reload of its comment list. A missing tab shows an error
 * dialog, and a drawing type other than CAD or BIM does nothing. The return value is always an
 * empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Newtonsoft.Json;
using Minetro.Sczj;

namespace MINETRO.SczjWinFrom
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CustomWebView2HostObject
    {
        /// <summary>
        /// 主动填报外部问题反馈给WinfrmUI端
        /// </summary>
        /// <param name="dtgcID"></param>
        /// <param name="tzxxID"></param>
        /// <param name="sclc_com">送出的轮次</param>
        /// <param name="sc_action">OPEN:打开意见操作</param>
        /// <param name="drawingType">图纸格式</param>
        /// <param name="drawingType2"></param>
        /// <param name="p_annotCount">0:不存在意见 其他:存在意见</param>
        /// <returns></returns>
        public string RefreshZJSCYJ(int dtgcID, int tzxxID, int sclc_com, string sc_action, string drawingType, string drawingType2, int p_annotCount)
        {
            // Tabs are keyed by project and action; e.g. dtgcID 42 with sc_action "OPEN" gives
            // "42|OPEN".
            string key = dtgcID.ToString() + "|" + sc_action;

            if (drawingType == "CAD")
            {
                if (frmMain.DicXmDtAndCADForm.ContainsKey(key))
                {
                    UC_WjtzSc_BIMFACE_CAD_PDF frm = (UC_WjtzSc_BIMFACE_CAD_PDF)frmMain.DicXmDtAndCADForm[key];
                    // BeginInvoke queues the work on the thread that owns frm and returns at once,
                    // so the page's call does not wait for the reload.
                    frm.BeginInvoke(new System.Action(() =>
                    {
                        // 操作控件
                        int imageCode = p_annotCount == 0 ? 2 : 1;
                        // No annotations gives image code 2, any other count gives 1; the node key
                        // joins drawing id and round, e.g. tzxxID 7 in round 2 gives "7|2".
                        frm.SetNodeImage(tzxxID + "|" + sclc_com.ToString(), imageCode);
                        frm.LoadYjxx();

                    }));
                }
                else
                {
                    MessageBox2.ShowError("frmMain.DicXmDtAndCADForm 集合中未找到 Tab 页签。");
                }
            }
            else if (drawingType == "BIM")
            {
                if (drawingType2 == "BIM")
                {
                    // The BIM dictionary is keyed with a suffix, e.g. "42|OPEN|BIM"; the empty
                    // string adds nothing.
                    key = key + "" + "|" + "BIM";
                    if (frmMain.DicXmDtAndBIMForm.ContainsKey(key))
                    {
                        UC_WjtzSc_BIMFace_BIM frm = (UC_WjtzSc_BIMFace_BIM)frmMain.DicXmDtAndBIMForm[key];
                        // Unlike the CAD path, the node icon code here is always 1, whatever
                        // p_annotCount is.
                        frm.BeginInvoke(new System.Action(() =>
                        {
                            // 操作控件
                            frm.SetNodeImage(tzxxID + "|" + sclc_com.ToString(), 1);
                            frm.LoadYjxx();
                        }));
                    }
                    else
                    {
                        MessageBox2.ShowError("frmMain.DicXmDtAndBIMForm 集合中未找到 Tab 页签。");
                    }
                }
                else
                {
                    // Any other drawingType2 goes to the BIM-CAD dictionary, which frmMain keys
                    // like the CAD one ("dtgcID|Review").
                    if (frmMain.DicXmDtAndBIMCADForm.ContainsKey(key))
                    {
                        // The entry is cast to the BIM-CAD tab type; an entry of another type
                        // throws InvalidCastException before anything is queued.
                        UC_WjtzSc_BIMFACE_BIM_CAD_PDF frm = (UC_WjtzSc_BIMFACE_BIM_CAD_PDF)frmMain.DicXmDtAndBIMCADForm[key];
                        frm.BeginInvoke(new System.Action(() =>
                        {
                            frm.SetNodeImage(tzxxID + "|" + sclc_com.ToString(), 1);
                            frm.LoadYjxx();
                        }));
                    }
                    else
                    {
                        MessageBox2.ShowError("frmMain.DicXmDtAndBIMCADForm 集合中未找到 Tab 页签。");
                    }
                }
            }

            return string.Empty;
        }
    }
}
