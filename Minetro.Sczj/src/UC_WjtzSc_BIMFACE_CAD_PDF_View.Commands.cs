/*
 * Handles the drawing-review control's user actions. Double-clicking a tree node opens a PDF,
 * first downloading it into a per-round local cache when it is missing or zero-length, or opens a
 * DWG/RVT according to its BIMFACE translation status. The review, rectify and cancel-rectify
 * actions read the drawing record with WebDAL.ReadTzxx and then write flag columns back with
 * UpdateTzxx, keyed by the node Name "id|round". Those columns are named by the current major
 * (_sczy_com) and reviewer suffix (_scrsf). Selecting a PDF annotation fills the floating opinion
 * panel and stores "scyjbID|guid" in panelFloat.Tag.
 */
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.Zip;
using RENVONIX.SGTSC.BIMFACE;
using JWT;
using SGTSC.Common.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Web;
using System.Windows.Forms;
namespace Minetro.Sczj
{
    /// <summary>
    /// 文件上传详细信息界面
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : UserControl
    {
        #region event
        /// <summary>
        /// 双击树节点打开图纸
        /// </summary>
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            // Hides the floating opinion panel first, so it stays hidden even when the method
            // returns early for an empty selection or a folder node.
            panelFloat.Hide();
            DevComponents.AdvTree.Node node = ((DevComponents.AdvTree.AdvTree)sender).SelectedNode;
            if (node == null)
            {
                return;
            }
            // Every node's Tag is cast to NodeTagObject; folder nodes stop here, so only drawing
            // nodes reach the PDF or CAD branches.
            NodeTagObject tagObject = (NodeTagObject)node.Tag;
            if (tagObject.NodeType == NodeType.Folder)
            {
                return;
            }
            tzName = node.Text;
            // node.Name carries the drawing id and review round as "id|round"; later code splits
            // it on '|' and reads index 0 as TzxxID and index 1 as sclc.
            tzIdAndSclc = node.Name;
            if (node.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                // Local cache root is StartupPath\WjTzFolder\<_xmid>\<_dtgcId>; three ancestor
                // segments are appended below it.
                string folder = System.Windows.Forms.Application.StartupPath + @"\WjTzFolder\" + _xmid + @"\" + _dtgcId;
                // For NodeLevel 1 the segments are the great-grandparent Text, grandparent Text
                // and parent Name; any other level takes each one ancestor higher, skipping one
                // intermediate node. The last segment uses Name, not Text.
                if (tagObject.NodeLevel == 1)
                {
                    folder += @"\" + node.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Text + @"\" + node.Parent.Name;
                }
                else
                {
                    folder += @"\" + node.Parent.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Name;
                }
                // The round is put before the extension so each round is cached as a separate
                // file, e.g. Text "A.pdf" with Name "123|2" gives "A(2).pdf".
                string fileName = Path.GetFileNameWithoutExtension(node.Text) + "(" + Utilities.ToString2(node.Name.Split('|')[1]) + ")" + Path.GetExtension(node.Text);
                // tzPath is the full local file path, tzUrl keeps the folder, and tzName is
                // replaced by the round-suffixed file name.
                tzPath = folder + @"\" + fileName;
                tzUrl = folder;
                tzName = fileName;
                //勘察图纸存放在项目目录下
                if (tzPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    // For drawings under a 勘察 segment when _kcxmid is set,
                    // "\<_dtgcId>\<great-grandparent Text>" is removed from both folder and path,
                    // so the file sits higher in the project folder. The great-grandparent is used
                    // here whatever the NodeLevel.
                    folder = folder.Replace(@"\" + _dtgcId + @"\" + node.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace(@"\" + _dtgcId + @"\" + node.Parent.Parent.Parent.Text, "");
                }
                //本地文件为空时删除后重新下载
                if (File.Exists(tzPath))
                {
                    // A zero-length cached file is deleted so the existence check below downloads
                    // it again; if the file cannot be opened, a message is shown and nothing is
                    // loaded.
                    try
                    {
                        long fileLength;
                        FileStream fileStream = File.OpenRead(tzPath);
                        fileLength = fileStream.Length;
                        fileStream.Close();
                        if (fileLength == 0L)
                        {
                            File.Delete(tzPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxEx.Show("文件读取失败！" + ex.Message);
                        return;
                    }
                }
                // Runs after the deletion above, so both a missing file and an emptied one lead to
                // a download.
                if (!File.Exists(tzPath))
                {
                    List<IDataItem> dataItemList = new List<IDataItem>();
                    DataUtility.AddDataItem(dataItemList, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
                    DataUtility.AddDataItem(dataItemList, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                    // ReadTzxx takes the keys as JSON of a one-row table; row 0's TzNewFileName is
                    // the server-side file name used for the download, so an empty result cannot
                    // go on past this point.
                    DataTable tzInfoDt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataItemList))).ResultObject;
                    tzServerName = tzInfoDt.Rows[0]["TzNewFileName"].ToString();
                    // An image Tag of "1" sets tzHasAnnot; this method only sets it to true and
                    // never clears it.
                    if (Utilities.ToString2(node.Image.Tag) == "1")
                    {
                        tzHasAnnot = true;
                    }
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    // Downloads into tzPath under the project id; the one-second pause runs on the
                    // UI thread and only after a download.
                    DownFile(_xmid, tzInfoDt.Rows[0]["TzNewFileName"].ToString(), tzPath);
                    Thread.Sleep(1000);
                }
                // A fresh worker is created on every open, so IsBusy is false and the branch below
                // always runs; BackgroundWorker_DoWork and BackgroundWorker_RunWorkerCompleted do
                // the loading while FrmProcess is shown modally, blocking this handler until it
                // closes.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                    frmProcess = new FrmProcess(backgroundWorker, true);
                    frmProcess.ShowDialog();
                }
            }
            else if (node.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) || node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_CAD;
                // DWG and RVT files are viewed via BIMFACE: status "success" (any case) loads the
                // viewer tab, "failed" warns, and any other status queries the current status; any
                // exception, including a null status, is shown and logged.
                string fileId = tagObject.BIMFaceFileId;
                string translateStatus = tagObject.BIMFaceFileTranslateStatus;
                try
                {
                    if (translateStatus.ToLower() == "success")
                    {
                        CreateTabAndLoadWebBrowser(fileId);
                    }
                    else if (translateStatus.ToLower() == "failed")
                    {
                        MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        GetFileTranslateStatus(fileId);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex.ToString());
                }
            }
        }

        #region tabpage_PDF
        #region btn click
        private void btnAddYj_Click(object sender, EventArgs e)
        {
            // Opens the opinion form with the current project context; the opinion grid is
            // reloaded only when the form returns OK.
            frmYjtx frm = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            frm.StartPosition = FormStartPosition.CenterScreen;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }
        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            // Closes the open PDF and clears the drawing key, so the new opinion is not tied to a
            // drawing; panelFloat.Tag "|" follows the "scyjbID|guid" format with both parts empty.
            axAnyPDFActiveX1.CloseFile(-1);
            tzIdAndSclc = string.Empty;
            panelFloat.Tag = "|";
            ShowScyj("-1");
        }
        private void btnDelYj_Click(object sender, EventArgs e)
        {
            if (dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            // The first grid cell holds the opinion id; rows with no id are ignored.
            string scyjID = Convert.ToString(dataGridViewX1.CurrentRow.Cells[0].Value);//选中行批注唯一ID。
            if (string.IsNullOrEmpty(scyjID))
            {
                return;
            }
            // An opinion with a UniqueName is attached to a drawing annotation and must be deleted
            // from the drawing, so only free-standing opinions are deleted here; Rows[0] expects
            // the record to exist.
            string tzUniqueKey = Utilities.ToString2(WebDAL.ReadScyjbBYScyjbID(scyjID).ResultObject.Rows[0]["UniqueName"]);
            if (!string.IsNullOrEmpty(tzUniqueKey))
            {
                MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }

            List<IDataItem> dataItemList = new List<IDataItem>();
            DataUtility.AddDataItem(dataItemList, "scyjbID", scyjID);
            if (string.IsNullOrEmpty(scyjID))
            {
                return;
            }
            // On success the grid is reloaded; on failure the server message is appended to the
            // prompt.
            SimpleResult simpleResult = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dataItemList)));
            if (simpleResult.ResultCode)
            {
                MessageBoxEx.Show("删除成功");
                LoadYjxx();
            }
            else
            {
                MessageBoxEx.Show("删除失败" + simpleResult.ResultMessage);
            }
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }
        private void ToolSmCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }
        /// <summary>
        /// Marks the selected drawing as reviewed by the current reviewer, after checking that a
        /// drawing node is selected, that it belongs to the current round and that the reviewer's
        /// major may act on it.
        /// </summary>
        public void SetCheck()
        {
            //这里是给树加的标签，1:表示打钩，2:改过。0:表示取消打钩。
            string tzId;
            int sclc;
            DevComponents.AdvTree.Node node = advTree1.SelectedNode;
            // Both a missing selection and a node whose Tag string has no '|' are rejected with
            // the same prompt.
            if (node == null || !Utilities.ToString2(node.Tag).Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]))
            {
                // The round check applies only when the Name has a non-empty round part; it must
                // equal _sclc_com as text.
                if (node.Name.Split('|')[1] != _sclc_com.ToString())
                {
                    MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                    return;
                }
            }
            tzId = node.Name.Split('|')[0];
            sclc = Utilities.ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> dataItemList = new List<IDataItem>();
            DataUtility.AddDataItem(dataItemList, "TzxxID", tzId);
            DataUtility.AddDataItem(dataItemList, "sclc", sclc.ToString());
            DataTable tzInfoDt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataItemList))).ResultObject;
            // The drawing is rejected only when all five conditions hold, so any one of these lets
            // it through: its Sczy_code equals _sczy_com, the integer of Xmsczy.人防 written before
            // Sczy_code equals _sczy_com, the current major is Xmsczy.消防, the project class is LJ,
            // or CodeDesc is "技术审查文件".
            if (Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() &&
                _gclb_com != Common.GclbType.LJ.ToString() &&
                Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) != "技术审查文件"
                )
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            dataItemList = new List<IDataItem>();
            // Column prefix follows the same rule as the check: "mfsc_" for the 人防-prefixed match,
            // "xfsc_" for the 消防 major, none otherwise, each suffixed with _scrsf, e.g. _scrsf "2"
            // gives "sfcy_2" and "cysj_2".
            if (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(dataItemList, "mfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(dataItemList, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(dataItemList, "xfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(dataItemList, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(dataItemList, "sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(dataItemList, "cysj_" + _scrsf, DateTime.Now.ToString());
            }
            // For "技术审查文件" the per-major columns are dropped and the shared sfcy/cysj plus the _0
            // pair are written instead.
            if (Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                dataItemList.Clear();
                DataUtility.AddDataItem(dataItemList, "sfcy", "1");
                DataUtility.AddDataItem(dataItemList, "cysj", DateTime.Now.ToString());
                DataUtility.AddDataItem(dataItemList, "sfcy_0", "1");
                DataUtility.AddDataItem(dataItemList, "cysj_0", DateTime.Now.ToString());

            }
            // The JSON's double quotes are swapped for single quotes before sending; the node
            // image becomes 2 only on a successful update, and a node whose image Tag is already
            // "1" keeps it.
            if (WebDAL.UpdateTzxx(tzId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(dataItemList)).Replace("\"", "'")).ResultCode)
            {
                if (Utilities.ToString2(node.Image.Tag) != "1" && !string.IsNullOrEmpty(node.Name))
                {
                    //设置节点前打钩标志
                    SetNodeImage(node.Name, 2);
                }

            }
        }
        private void btnSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }

        private void ToolSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }
        /// <summary>
        /// 加载分屏
        /// </summary>
        public void SetSplitScreen()
        {
            // Opens the selected drawing's cached file in a separate SplitScreen_Azt window using
            // the same path rules as the double-click handler; it neither checks that the file
            // exists nor downloads it.
            string tzUid = System.Windows.Forms.Application.StartupPath + @"\WjTzFolder\" + _xmid + @"\" + _dtgcId;
            DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
            node = advTree1.SelectedNode;
            // A missing selection or a node too shallow for the ancestor chain throws here and is
            // reported as a prompt to pick an opened drawing.
            try
            {
                // NodeLevel 1 selects the same folder depth as in advTree1_DoubleClick.
                if (((NodeTagObject)node.Tag).NodeLevel == 1)
                {
                    tzUid += @"\" + node.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Text + @"\" + node.Parent.Name;
                }
                else
                {
                    tzUid += @"\" + node.Parent.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Parent.Text + @"\" + node.Parent.Parent.Name;
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
            }
            // Same round-suffixed name as the double-click handler, e.g. "A.pdf" in round 2 gives
            // "A(2).pdf".
            string tempTzId = Path.GetFileNameWithoutExtension(node.Text) + "(" + Utilities.ToString2(node.Name.Split('|')[1]) + ")" + Path.GetExtension(node.Text);
            string tzPath = tzUid + @"\" + tempTzId;
            if (tzPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
            {
                // Only the path is adjusted for 勘察 drawings, since no folder is created here.
                tzPath = tzPath.Replace(@"\" + _dtgcId + @"\" + node.Parent.Parent.Parent.Text, "");
            }
            SplitScreen_Azt split1 = new SplitScreen_Azt(tzPath);
            split1.Show();
        }

        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }
        /// <summary>
        /// 设置图纸整改
        /// </summary>
        public void SetTzzg()
        {
            //这里是给树加的标签，1:表示打钩，0:表示取消打钩。
            string tzId;
            // Marks the selected drawing as rectified, with the same selection, round and major
            // checks as SetCheck, but it writes only the Sfzg flag "1" and no timestamp.
            int sclc;
            DevComponents.AdvTree.Node node = advTree1.SelectedNode;
            if (node == null || !Utilities.ToString2(node.Tag).Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]))
            {
                if (node.Name.Split('|')[1] != _sclc_com.ToString())
                {
                    MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                    return;
                }
            }
            tzId = node.Name.Split('|')[0];
            sclc = Utilities.ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> tzxxBykeys = new List<IDataItem>();
            DataUtility.AddDataItem(tzxxBykeys, "TzxxID", tzId);
            DataUtility.AddDataItem(tzxxBykeys, "sclc", sclc.ToString());
            DataTable tzInfoDt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzxxBykeys))).ResultObject;
            if (Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() &&
                _gclb_com != Common.GclbType.LJ.ToString() &&
                Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            List<IDataItem> checkItemList = new List<IDataItem>();
            // Prefix rule matches SetCheck, e.g. a 消防 reviewer with _scrsf "1" writes
            // "xfsc_Sfzg_1".
            if (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(checkItemList, "mfsc_Sfzg_" + _scrsf, "1");

            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(checkItemList, "xfsc_Sfzg_" + _scrsf, "1");

            }
            else
            {
                DataUtility.AddDataItem(checkItemList, "Sfzg_" + _scrsf, "1");
            }
            // "技术审查文件" writes the shared Sfzg and Sfzg_0 columns instead of the reviewer's own.
            if (Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                checkItemList.Clear();
                DataUtility.AddDataItem(checkItemList, "Sfzg", "1");
                DataUtility.AddDataItem(checkItemList, "Sfzg_0", "1");
            }
            // On success the node image is set to 1 without looking at its current Tag.
            if (WebDAL.UpdateTzxx(tzId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(checkItemList)).Replace("\"", "'")).ResultCode)
            {
                if (!string.IsNullOrEmpty(node.Name))
                {
                    //设置节点前打钩标志
                    SetNodeImage(node.Name, 1);
                }
            }
        }

        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }
        /// <summary>
        /// 取消选择复选框
        /// </summary>
        public void CancelTzzg()
        {
            //这里是给树加的标签，1:表示打钩，0:表示取消打钩。
            axAnyPDFActiveX1.CloseFile(-1);
            // Reverses rectification after closing any open PDF: the same checks run, then the
            // reviewer's Sfzg flag is set to "0" and the matching AnnotXML column is emptied.
            string tzId;
            int sclc;
            DevComponents.AdvTree.Node node = advTree1.SelectedNode;
            if (node == null || !Utilities.ToString2(node.Tag).Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]))
            {
                if (node.Name.Split('|')[1] != _sclc_com.ToString())
                {
                    MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                    return;
                }
            }
            tzId = node.Name.Split('|')[0];
            sclc = Utilities.ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> tzxxBykeys = new List<IDataItem>();
            DataUtility.AddDataItem(tzxxBykeys, "TzxxID", tzId);
            DataUtility.AddDataItem(tzxxBykeys, "sclc", sclc.ToString());
            DataTable tzInfoDt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzxxBykeys))).ResultObject;
            if (Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) != _sczy_com &&
                _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() &&
                _gclb_com != Common.GclbType.LJ.ToString() &&
                Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) != "技术审查文件")
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            // "技术审查文件" is shared by all majors' reviewers, so cancelling is refused even after it
            // passed the major check.
            if (Utilities.ToString2(tzInfoDt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;
            }
            List<IDataItem> checkItemList = new List<IDataItem>();
            if (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(tzInfoDt.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(checkItemList, "mfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(checkItemList, "mfsc_AnnotXML_" + _scrsf, string.Empty);

            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(checkItemList, "xfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(checkItemList, "xfsc_AnnotXML_" + _scrsf, string.Empty);

            }
            else
            {
                DataUtility.AddDataItem(checkItemList, "Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(checkItemList, "AnnotXML_" + _scrsf, string.Empty);
            }
            // The node image becomes 0 only if the update succeeded.
            if (WebDAL.UpdateTzxx(tzId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(checkItemList)).Replace("\"", "'")).ResultCode)
            {
                if (!string.IsNullOrEmpty(node.Name))
                {
                    //设置节点前打钩标志
                    SetNodeImage(node.Name, 0);
                }
            }
            // Removes this reviewer's opinions for the drawing and round, with the round sent
            // under the key "scyjbh"; this runs whether or not the update above succeeded, and the
            // grid reloads only when the deletion succeeds.
            List<IDataItem> dataItemList = new List<IDataItem>();
            DataUtility.AddDataItem(dataItemList, "TzxxID", tzId);
            DataUtility.AddDataItem(dataItemList, "scyjbh", sclc.ToString());
            DataUtility.AddDataItem(dataItemList, "scr_sf", _scrsf);
            SimpleResult simpleResult = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dataItemList)));
            if (simpleResult.ResultCode)
            {
                LoadYjxx();
            }
        }
        public void Pro(int copy)
        {

        }
        #endregion
        #endregion
        #region pdf
        /// <summary>
        /// 添加批注
        /// </summary>
        /// <param name="tzId"></param>
        /// <param name="sclc_com"></param>
        public void FillAnnot(string tzId, string sclc_com)
        {
            // Reads the drawing record for the given round and loads one annotation XML column
            // into the PDF viewer; an empty result adds nothing.
            List<IDataItem> dataItemList = new List<IDataItem>();
            DataUtility.AddDataItem(dataItemList, "TzxxID", tzId);
            DataUtility.AddDataItem(dataItemList, "sclc", sclc_com);
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(dataItemList))).ResultObject;
            if (dt.Rows.Count > 0)
            {
                string AnnotXML = string.Empty;
                // Column choice: "技术审查文件" uses the shared AnnotXML; otherwise
                // mfsc_AnnotXML_<_scrsf> for the 人防-prefixed match, xfsc_AnnotXML_<_scrsf> for a
                // 消防 reviewer, AnnotXML_<_scrsf> for the drawing's own major or an LJ project, and
                // the shared AnnotXML for anyone else.
                if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    AnnotXML = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                }
                else
                {
                    if (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
                    {
                        AnnotXML = Utilities.ToString2(dt.Rows[0]["mfsc_AnnotXML_" + _scrsf]);

                    }
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())
                    {
                        AnnotXML = Utilities.ToString2(dt.Rows[0]["xfsc_AnnotXML_" + _scrsf]);
                    }
                    else if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        AnnotXML = Utilities.ToString2(dt.Rows[0]["AnnotXML_" + _scrsf]);
                    }
                    else if (AnnotXML == string.Empty)
                    {
                        AnnotXML = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                    }
                }

                axAnyPDFActiveX1.AddAnnot(3, AnnotXML, "");
            }
        }
        /// <summary>
        /// 打开常用审查意见
        /// </summary>
        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            // The picker is filtered by project class and the major's display name; selected
            // opinions come back through GetOpinions while the dialog is open.
            string majorName = WebDAL.GetMajorValueByCode(_sczy_com).ResultObject;
            CommonScyj_Select commonScyj_Select = new CommonScyj_Select(_gclb_com, majorName, "");
            commonScyj_Select.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(GetOpinions);
            commonScyj_Select.ShowDialog();
        }
        /// <summary>
        /// 保存项目审查信息
        /// </summary>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            // The same control values update the project first and then the single-building
            // record, with the "jnmb" item removed for the second call; the building is updated
            // only if the project update succeeded.
            List<IDataItem> dataItemList = GetControlValue();
            if (WebDAL.UpdateXmxx(_xmid, DataUtility.ToJson(DataUtility.ToDataTable(dataItemList))).ResultCode)
            {
                dataItemList.Remove(Bigdesk8.Data.DataUtility.GetDataItem(dataItemList, "jnmb"));
                if (WebDAL.UpdateDtgcxx(_dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(dataItemList))).ResultCode)
                {
                    MessageBoxEx.Show("信息更新成功！");
                }
                else
                {
                    MessageBoxEx.Show("单体信息更新失败！");
                }
            }
            else
            {
                MessageBoxEx.Show("项目信息更新失败！");
            }
        }

        /// <summary>
        /// 查看pdf中选择的annot
        /// </summary>        
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {
            // Refreshes the drawing key before use; an annotation without a guid cannot be matched
            // to an opinion.
            GetTzIdAndSclc();
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
                return;
            }
            activeAnnotGuid = e.guid;
            ShowSCYJForm();
            // Looks up the opinion by reviewer and guid, then falls back to the overload that also
            // takes the major.
            DataTable dataTable = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
            if (dataTable.Rows.Count <= 0)
            {
                dataTable = WebDAL.ReadScyjbBYUniqueName(e.guid, _scrsf, _sczy_com).ResultObject;
            }
            //获取页面上的审查意见
            if (dataTable.Rows.Count > 0)
            {
                // A found opinion stores "scyjbID|guid" in panelFloat.Tag, and the radio button
                // whose Tag equals scyjfl_com is checked.
                panelFloat.Tag = Utilities.ToString2(dataTable.Rows[0]["scyjbID"]) + "|" + e.guid;
                foreach (Control item in panel1.Controls)
                {
                    if (item is RadioButton)
                    {
                        RadioButton ctrl = item as RadioButton;
                        if (Utilities.ToString2(ctrl.Tag) == Utilities.ToString2(dataTable.Rows[0]["scyjfl_com"]))
                        {
                            ctrl.Checked = true;
                        }
                    }
                }
                // qtaqfl_com and sfjryjs are stored as integers, so any non-zero value checks the
                // box.
                chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dataTable.Rows[0]["qtaqfl_com"]));
                //加载意见分类且显示意见分类
                DataTable ddlData = WebDAL.Retrieve_Yjmx(Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]),
                    Utilities.ToString2(dataTable.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                // The category list is loaded for the opinion's own major and category, not the
                // current reviewer's.
                BindCombox(ddl_yjfl, ddlData, true);
                ddl_yjfl.Text = Utilities.ToString2(dataTable.Rows[0]["qtfl"]);
                txt_gfbh.Text = Utilities.ToString2(dataTable.Rows[0]["gfbh"]);
                txt_gfmc.Text = Utilities.ToString2(dataTable.Rows[0]["gfmc"]);
                txt_wftwh.Text = Utilities.ToString2(dataTable.Rows[0]["wftwh"]);
                // Editing is allowed only when the opinion belongs to the current major; the
                // specification fields stay disabled while radioButton3 is checked.
                if (Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]) == _sczy_com)
                {
                    ddl_yjfl.Enabled = true;
                    btn_Save.Visible = false;
                    if (radioButton3.Checked)
                    {
                        txt_gfbh.Enabled = false;
                        txt_gfmc.Enabled = false;
                        txt_wftwh.Enabled = false;
                    }
                    else
                    {
                        txt_gfbh.Enabled = true;
                        txt_gfmc.Enabled = true;
                        txt_wftwh.Enabled = true;
                    }
                }
                else
                {
                    // Opinions from another major are fully locked for 人防-prefixed, 消防 or LJ
                    // reviewers; the save button is hidden in every branch.
                    if (Utilities.ToInt32(Common.Xmsczy.人防) + Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]) == _sczy_com ||
                             _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() ||
                             _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        btn_Save.Visible = false;
                        ddl_yjfl.Enabled = false;
                        txt_gfbh.Enabled = false;
                        txt_gfmc.Enabled = false;
                        txt_wftwh.Enabled = false;
                    }
                    else
                    {
                        btn_Save.Visible = false;
                    }
                }
                chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dataTable.Rows[0]["sfjryjs"]));

                txt_Scyj.Text = Utilities.ToString2(dataTable.Rows[0]["scyj"]);
            }
            else
            {
                // No stored opinion: an empty id in the Tag marks a new one, defaults are set
                // (radioButton3, included in the opinion letter, no safety flag), and categories
                // load for "qtwt".
                panelFloat.Tag = "|" + e.guid;
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;
                //根据专业代码及意见分类加载出问题类别下拉框
                DataTable ddlData = WebDAL.Retrieve_Yjmx(_sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, ddlData, true);
                // The category list is disabled when the first character of _sczy_com equals the
                // 人防 integer as text, or for 消防 or LJ.
                if (_sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString() ||
                    _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() ||
                    _gclb_com == Common.GclbType.LJ.ToString())
                {
                    ddl_yjfl.Enabled = false;
                }
                txt_gfbh.Enabled = false;
                txt_gfmc.Enabled = false;
                txt_wftwh.Enabled = false;
                txt_Scyj.Text = string.Empty;
                btn_Save.Visible = false;
            }
        }

        /// <summary>
        /// pdf切换文件时隐藏审查意见窗体
        /// </summary>
        private void axAnyPDFActiveX1_Event_ChangeFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_ChangeFileEvent e)
        {
            // Switching files in the PDF viewer hides the opinion panel, so an opinion from the
            // previous drawing is not left on screen.
            HideSCYJForm();
        }
        #endregion
        #endregion
    }
}
