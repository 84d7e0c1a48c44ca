/*
 * Event handlers for a drawing-review control, covering the tree, toolbar, opinion and PDF-viewer
 * events. Double-clicking a tree node opens a drawing. A PDF is cached under a per-project folder,
 * downloaded again if missing or empty, and loaded by a background worker behind a modal progress
 * dialog; a DWG or RVT file is routed by its model-translation status. The other handlers mark the
 * selected drawing as checked or under rectification, cancel rectification, open a split-screen
 * viewer, manage review opinions, and fill the floating opinion panel when a PDF annotation is
 * selected. Tree node names carry "id|round" and are split by most methods. State passes between
 * handlers through fields such as tzPath, tzName, tzIdAndSclc, activeAnnotGuid and panelFloat.Tag,
 * which holds "opinionId|annotationGuid".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Threading;
using System.Timers;
using System.Web;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using ICSharpCode.SharpZipLib.Zip;
using Minetro.Base;
using RENVONIX.SGTSC.BIMFACE;
using Newtonsoft.Json;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using SGTSC.Common.Log;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
    {
        /// <summary>
        /// Opens the double-clicked drawing; the floating opinion panel is hidden first so it never
        /// stays over a different drawing.
        /// </summary>
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            panelFloat.Hide();
            Node selectedNode = ((AdvTree)sender).SelectedNode;
            if (selectedNode == null)
                return;
            // Every node's Tag is cast to NodeTagObject, so a node without one throws here; ROOT
            // nodes are grouping nodes and open nothing.
            var selectedNodeTagObject = (NodeTagObject)selectedNode.Tag;
            if (selectedNodeTagObject.NodeType == NodeType.ROOT)
                return;
            // Node text and the "id|round" name are kept in fields for the other handlers; for
            // PDFs both are replaced below with the round-suffixed file name.
            tzName = selectedNode.Text;
            tzIdAndSclc = selectedNode.Name;
            if (selectedNode.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;

                // The local cache root is StartupPath\WjTzFolder\<_xmid>\<_dtgcId>, and the
                // ancestor folders are appended below.
                string dir = Application.StartupPath + @"\WjTzFolder\" + _xmid + @"\" + _dtgcId;
                // Level-1 nodes sit one level shallower than the others, so the folder comes from
                // ancestors three levels up rather than four. The last segment uses that
                // ancestor's Name, not its Text. Example: great-grandparent "A", grandparent "B",
                // parent named "P" gives ...\<_dtgcId>\A\B\P.
                if (selectedNodeTagObject.NodeLevel == 1)
                {
                    dir =
                        dir + @"\" + selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Text  + @"\" +
                        selectedNode.Parent.Name;
                }
                else
                {
                    dir =
                        dir + @"\" + selectedNode.Parent.Parent.Parent.Parent.Text + @"\" +
                        selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Name ;
                }
                // The review round is inserted before the extension so each round is cached as its
                // own file. Example: text "plan.pdf" with name "123|2" gives "plan(2).pdf". The
                // node name must contain '|' or the index throws.
                string txt = Path.GetFileNameWithoutExtension(selectedNode.Text) + "(" + selectedNode.Name.Split('|')[1].ToString2() + ")" + Path.GetExtension(selectedNode.Text);

                // tzUrl keeps only the folder, while tzPath and tzName point at the round-specific
                // file.
                tzPath = dir + @"\" + txt;
                tzUrl = dir ;
                tzName = txt;
                // Survey drawings of a project with _kcxmid set are stored without the _dtgcId and
                // ancestor segments, so they are shared across buildings. dir and tzPath are
                // trimmed the same way so the folder created below matches the file path.
                if (tzPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    dir = dir.Replace(@"\" + _dtgcId + @"\"+ selectedNode.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace(@"\" + _dtgcId + "\\" + selectedNode.Parent.Parent.Parent.Text, "");
                }
                if (File.Exists(tzPath))
                {
                    try
                    {
                        //判断此文件，时候有内容.有可能是异常原因，下载到的为空文件
                        long length = 0;
                        // The file is opened only to read its length. A zero-length file is
                        // deleted so the download branch below runs again instead of loading an
                        // empty PDF.
                        FileStream fs = File.OpenRead(tzPath);
                        length = fs.Length;
                        fs.Close();
                       
                        if (length == 0)
                        {
                            File.Delete(tzPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox2.ShowError("文件读取失败！" + ex.Message);
                        return;
                    }
                }
                // Reached when the file was never cached or was just deleted as empty.
                if (!File.Exists(tzPath))
                {
                    List<IDataItem> listTerms = new List<IDataItem>();
                    DataUtility.AddDataItem(listTerms, "TzxxID", tzIdAndSclc.Split('|')[0].ToString2());
                    DataUtility.AddDataItem(listTerms, "sclc", tzIdAndSclc.Split('|')[1].ToString2());
                    // Looks up the drawing record by id and round; the code assumes at least one
                    // row comes back. TzNewFileName is the name under which the server stores the
                    // file.
                    DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultObject;
                    tzServerName = dt.Rows[0]["TzNewFileName"].ToString();
                    // A node image tagged "1" marks a drawing that already has annotations, and
                    // tzHasAnnot records that.
                    if (selectedNode.Image.Tag.ToString2() == "1")
                    {
                        //存在批注
                        tzHasAnnot = true;
                    }
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    
                    // Downloads the server file into tzPath. A one-second pause follows before
                    // loading starts.
                    DownFile(_xmid, dt.Rows[0]["TzNewFileName"].ToString(), tzPath);
                    Thread.Sleep(1000);
                  
                }
                // A new worker is created on each open. Its DoWork and RunWorkerCompleted handlers
                // do the loading, and FrmProcess gets the worker so it can follow it and cancel
                // it. The progress dialog is modal, so the tree is blocked until it closes.
                backgroundWorker = new System.ComponentModel.BackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);

                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                    frmProcess = new FrmProcess(backgroundWorker, true);
                    frmProcess.ShowDialog();
                }
            }
            else if (selectedNode.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) || selectedNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                // CAD and BIM files are shown through BIMFACE using the file id and translation
                // status kept in the node tag.
                tabControl_TZ.SelectedTab = tabPage_CAD;

                string fileId=selectedNodeTagObject.BIMFaceFileId;//图纸ID
                string fileTranslateStatus=selectedNodeTagObject.BIMFaceFileTranslateStatus;//图纸转换状态
                try
                {
                    // The status is compared case-insensitively. "success" loads the viewer,
                    // "failed" only informs the user, and any other value asks for the current
                    // status again. A null status throws inside the try and is reported and logged
                    // like any other failure.
                    if (fileTranslateStatus.ToLower()=="success")
                    {
                        CreateTabAndLoadWebBrowser(fileId);
                    }
                    else if (fileTranslateStatus.ToLower() == "failed")
                    {
                        System.Windows.Forms.MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        GetFileTranslateStatus(fileId);
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex);
                }
            }
        }

        //获取图纸批注信息
        public void FillAnnot(string tzId, string sclc_com)
        {
            // Loads the annotation XML stored for this drawing and round into the PDF control.
            // Which column is used depends on the document kind and the reviewer's specialty, with
            // _scrsf choosing the reviewer's own copy. If the lookup returns no rows, nothing is
            // added.
            List<IDataItem> listTerms = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms, "TzxxID", tzId);
            DataUtility.AddDataItem(listTerms, "sclc", sclc_com);
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultObject;
            if (dt.Rows.Count > 0)
            {
                string strAnnotXml = string.Empty;
                // Technical review files keep one shared annotation column for all specialties.
                if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
                {
                    strAnnotXml = dt.Rows[0]["AnnotXML"].ToString2();
                }
                else
                {
                    // The current specialty matches when it equals the 人防 enum's integer text
                    // followed by the drawing's Sczy_code. Such a reviewer reads the mfsc_ column
                    // of their own copy.
                    if (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
                    {
                        strAnnotXml = dt.Rows[0]["mfsc_AnnotXML_" + _scrsf].ToString2();
                    }
                    else if(_sczy_com==Common.Xmsczy.消防.ToInt32().ToString())
                    {
                        strAnnotXml = dt.Rows[0]["xfsc_AnnotXML_" + _scrsf].ToString2();
                    }
                    else if (dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com || _gclb_com==Common.GclbType.LJ.ToString())
                    {
                        strAnnotXml = dt.Rows[0]["AnnotXML_" + _scrsf].ToString2();
                    }
                    else
                    {
                        // strAnnotXml is still empty here, so other specialties' drawings fall
                        // back to the shared AnnotXML column.
                        if (strAnnotXml==string.Empty)
                        {
                            strAnnotXml = dt.Rows[0]["AnnotXML"].ToString2();
                        }
                    }
                }
                // The chosen XML, possibly empty, is passed to the viewer.
                axAnyPDFActiveX1.AddAnnot(3, strAnnotXml, "");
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
        /// 设置校对状态
        /// </summary>
        public void SetCheck()
        {
            // Marks the selected drawing as checked by the current reviewer and updates its tree
            // icon when the server accepts the change.
            Node selectedNode = advTree1.SelectedNode;
            if (selectedNode == null)
                return;
            var selectedNodeTagObject = (NodeTagObject)selectedNode.Tag;
            if (selectedNodeTagObject.NodeType == NodeType.ROOT)
                return;
            // Only drawings of the current round (_sclc_com) can be changed; a node whose round
            // part differs is refused.
            if (!string.IsNullOrEmpty(selectedNode.Name) && !string.IsNullOrEmpty(selectedNode.Name.Split('|')[1]) && selectedNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            string tzxxId = selectedNode.Name.Split('|')[0];
            int sclc = selectedNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> listTerms = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms, "TzxxID", tzxxId);
            DataUtility.AddDataItem(listTerms, "sclc", sclc.ToString());
            // Like the double-click handler, this assumes the lookup returns at least one row.
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultObject;

            // Specialty gate: the action is allowed for the reviewer's own specialty, its
            // 人防-prefixed form, any drawing for a 消防 reviewer, any drawing in category LJ, or any
            // technical review file.
            if (dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && _sczy_com != Common.Xmsczy.消防.ToInt32().ToString() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }

            List<IDataItem> listTerms1 = new List<IDataItem>();
            // The flag and time columns are chosen like the annotation columns in FillAnnot: mfsc_
            // or xfsc_ prefix, or none, plus the _scrsf suffix. Example: with _scrsf "1" and no
            // prefix, sfcy_1 becomes "1" and cysj_1 the current local time.
            if (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "mfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(listTerms1, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else if (Common.Xmsczy.消防.ToInt32().ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "xfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(listTerms1, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(listTerms1, "sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(listTerms1, "cysj_" + _scrsf, DateTime.Now.ToString());
            }
            // Technical review files discard the per-reviewer columns and set both the unsuffixed
            // and the _0 columns instead.
            if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
            {
                listTerms1.Clear();
                DataUtility.AddDataItem(listTerms1, "sfcy", "1");
                DataUtility.AddDataItem(listTerms1, "cysj", DateTime.Now.ToString());
                DataUtility.AddDataItem(listTerms1, "sfcy_0", "1");
                DataUtility.AddDataItem(listTerms1, "cysj_0", DateTime.Now.ToString());
            }
            // Double quotes in the JSON are swapped for single quotes before sending. The icon
            // changes only on success, and never when the node already shows the annotation icon
            // (Tag "1"), so that marker is not overwritten.
            if (WebDAL.UpdateTzxx(tzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(listTerms1)).Replace("\"", "'")).ResultCode)
            {
                if (selectedNode.Image.Tag.ToString2() != "1" && !string.IsNullOrEmpty(selectedNode.Name))
                {
                    SetNodeImage(selectedNode.Name,CheckType.CHECK);
                }
            }
        }

        private void btnAddYj_Click(object sender, EventArgs e)
        {
            // Opens the opinion entry dialog with this review's context; the opinion list is
            // reloaded only when the dialog returns OK.
            frmYjtx myfrmYjtx = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            myfrmYjtx.StartPosition = FormStartPosition.CenterScreen;
            if (myfrmYjtx.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }

        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            // Closes the open PDF and clears the drawing context. panelFloat.Tag is set to "|",
            // meaning no opinion id and no annotation, so the entered opinion is not tied to a
            // drawing.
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
            // Deletes a general review opinion from the grid. Nothing happens when no row or id is
            // selected.
            string scyjbID = dataGridViewX1.CurrentRow.Cells["scyjbID"].Value.ToString2();
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // Opinions bound to a drawing annotation have a UniqueName and are refused here; they
            // must be deleted on the drawing itself.
            string uniqueName = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject.Rows[0]["UniqueName"].ToString2();
            if (!string.IsNullOrEmpty(uniqueName))
            {
                MessageBox2.ShowWarning("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }
            List<IDataItem> listTerms = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms, "scyjbID", scyjbID);
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // On success the grid is reloaded from the server.
            SimpleResult sR = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(listTerms)));
            if (sR.ResultCode)
            {
                MessageBox2.ShowInfo("删除成功。");
                LoadYjxx();
            }
            else
            {
                MessageBox2.ShowError("删除失败。" + sR.ResultMessage);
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
        /// 加载分屏IFrame
        /// </summary>
        public void SetSplitScreen()
        {
            // Builds the same local path as the double-click handler and opens it in a separate
            // split-screen window.
            string dir = Application.StartupPath + @"\WjTzFolder\" + _xmid + @"\" + _dtgcId;

            Node selectedNode = new Node();
            selectedNode = advTree1.SelectedNode;
            // Any failure while walking the ancestors, for example no selected node or too few
            // parent levels, is caught and reported as "select an opened drawing".
            try
            {
                if (((NodeTagObject)selectedNode.Tag).NodeLevel == 1)
                {
                    dir = dir + @"\" + selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Text +
                          @"\" + selectedNode.Parent.Name;
                }
                else
                {
                    dir = dir + @"\" + selectedNode.Parent.Parent.Parent.Parent.Text + @"\" +
                          selectedNode.Parent.Parent.Parent.Text + @"\" + selectedNode.Parent.Parent.Name;
                }
            }
            catch (Exception)
            {
                MessageBox2.ShowError("请选择对应打开的图纸设置分屏！");
                return;
            }
            string txt = Path.GetFileNameWithoutExtension(selectedNode.Text) + "(" + selectedNode.Name.Split('|')[1].ToString2() + ")" + Path.GetExtension(selectedNode.Text);

            string path = dir + @"\" + txt;
            // Only the file path gets the survey rewrite here, matching the location the
            // double-click handler downloads to.
            if (path.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
            {
                path = path.Replace(@"\" + _dtgcId + "\\" + selectedNode.Parent.Parent.Parent.Text, "");
            }

            // The window is shown modeless and receives only the local path; the file's existence
            // is not checked here.
            SplitScreen_Azt splitScreen_Azt = new SplitScreen_Azt(path);
            splitScreen_Azt.Show();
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
            // Marks the selected drawing as under rectification, using the same round and
            // specialty gates as SetCheck.
            Node selectedNode = advTree1.SelectedNode;
            if (selectedNode == null)
                return;
            var selectedNodeTagObject = (NodeTagObject)selectedNode.Tag;
            if (selectedNodeTagObject.NodeType == NodeType.ROOT)
                return;
            if (!string.IsNullOrEmpty(selectedNode.Name) && !string.IsNullOrEmpty(selectedNode.Name.Split('|')[1]) && selectedNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            string tzxxId = selectedNode.Name.Split('|')[0];
            int sclc = selectedNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> listTerms = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms, "TzxxID", tzxxId);
            DataUtility.AddDataItem(listTerms, "sclc", sclc.ToString());
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultObject;

            if (dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && _sczy_com != Common.Xmsczy.消防.ToInt32().ToString() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }

            List<IDataItem> listTerms1 = new List<IDataItem>();
            // Only the Sfzg flag is written, with the same prefix and _scrsf rules as in SetCheck;
            // no timestamp is recorded.
            if (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "mfsc_Sfzg_" + _scrsf, "1");
            }
            else if (Common.Xmsczy.消防.ToInt32().ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "xfsc_Sfzg_" + _scrsf, "1");
            }
            else
            {
                DataUtility.AddDataItem(listTerms1, "Sfzg_" + _scrsf, "1");
            }
            // Technical review files set both the unsuffixed and the _0 Sfzg columns.
            if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
            {
                listTerms1.Clear();
                DataUtility.AddDataItem(listTerms1, "Sfzg", "1");
                DataUtility.AddDataItem(listTerms1, "Sfzg_0", "1");
            }
            // Unlike SetCheck, the RECTIFYING icon replaces the current icon even when the node
            // shows annotations.
            if (WebDAL.UpdateTzxx(tzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(listTerms1)).Replace("\"", "'")).ResultCode)
            {
                if (!string.IsNullOrEmpty(selectedNode.Name))
                {
                    SetNodeImage(selectedNode.Name,CheckType.RECTIFYING);
                }
            }
        }

        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }

        public void CancelTzzg()
        {
            // Cancels rectification, so the open PDF is closed before its annotations are cleared
            // on the server.
            axAnyPDFActiveX1.CloseFile(-1);
            Node selectedNode = advTree1.SelectedNode;
            if (selectedNode == null)
                return;
            var selectedNodeTagObject = (NodeTagObject)selectedNode.Tag;
            if (selectedNodeTagObject.NodeType == NodeType.ROOT)
                return;
            if (!string.IsNullOrEmpty(selectedNode.Name) && !string.IsNullOrEmpty(selectedNode.Name.Split('|')[1]) && selectedNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            string tzxxId = selectedNode.Name.Split('|')[0];
            int sclc = selectedNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> listTerms = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms, "TzxxID", tzxxId);
            DataUtility.AddDataItem(listTerms, "sclc", sclc.ToString());
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultObject;

            if (dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com && _sczy_com != Common.Xmsczy.消防.ToInt32().ToString() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }
            // Technical review files are shared by all specialties, so cancelling is refused for
            // them even after the gates pass.
            if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;

            }
            List<IDataItem> listTerms1 = new List<IDataItem>();
            // Resets the rectification flag to "0" and empties the matching annotation XML column,
            // removing this reviewer's annotations for the round.
            if (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "mfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(listTerms1, "mfsc_AnnotXML_" + _scrsf, string.Empty);
            }
            else if (Common.Xmsczy.消防.ToInt32().ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(listTerms1, "xfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(listTerms1, "xfsc_AnnotXML_" + _scrsf, string.Empty);
            }
            else
            {
                DataUtility.AddDataItem(listTerms1, "Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(listTerms1, "AnnotXML_" + _scrsf, string.Empty);
            }
            // The icon goes back to NO only if the update succeeds.
            if (WebDAL.UpdateTzxx(tzxxId, sclc, DataUtility.ToJson(DataUtility.ToDataTable(listTerms1)).Replace("\"", "'")).ResultCode)
            {
                if (!string.IsNullOrEmpty(selectedNode.Name))
                {
                    SetNodeImage(selectedNode.Name,CheckType.NO);
                }
            }
            
            //图纸对应意见删除这份图纸的意见
            List<IDataItem> listTerms_y = new List<IDataItem>();
            DataUtility.AddDataItem(listTerms_y, "TzxxID", tzxxId);
            DataUtility.AddDataItem(listTerms_y, "scyjbh", sclc.ToString());
            DataUtility.AddDataItem(listTerms_y, "scr_sf", _scrsf);
            SimpleResult sR = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(listTerms_y)));
            if (sR.ResultCode)
            {
                LoadYjxx();
            }
        }

        public void Pro(int copy)
        {
        }

        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            // The selection dialog expects the specialty value, not its code. Opinions picked
            // there come back through SendOpinionsEvent to GetOpinions.
            string sczy_value = WebDAL.GetMajorValueByCode(_sczy_com).ResultObject;

            CommonScyj_Select frm = new CommonScyj_Select(_gclb_com, sczy_value, "");
            frm.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(GetOpinions);
            frm.ShowDialog();
        }

        /// <summary>
        /// 提交项目信息
        /// </summary>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            // The same control values update the project first. Then, with "jnmb" removed, they
            // update the single building. The building update runs only after the project update
            // succeeds, and each failure has its own message.
            List<IDataItem> listTerms = GetControlValue();
            if (WebDAL.UpdateXmxx(_xmid, DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultCode)
            {
                listTerms.Remove(DataUtility.GetDataItem(listTerms, "jnmb"));
                if (WebDAL.UpdateDtgcxx(_dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(listTerms))).ResultCode)
                {
                    MessageBox2.ShowInfo("信息更新成功！");
                }
                else
                {
                    MessageBox2.ShowError("单体信息更新失败！");
                }
            }
            else
            {
                MessageBox2.ShowError("项目信息更新失败！");
            }
        }

        /// <summary>
        /// 批注选中操作
        /// </summary>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, _DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {
            // Shows the opinion panel for the clicked annotation. GetTzIdAndSclc runs first so the
            // drawing context matches the opened file.
            GetTzIdAndSclc();
            if (string.IsNullOrEmpty(e.guid))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
                return;
            }
            // The selected annotation guid is kept for later saves.
            activeAnnotGuid = e.guid;
            ShowSCYJForm();

            // First looks the opinion up by reviewer and guid; if none is found, it tries the
            // overload that also takes the specialty.
            DataTable dt = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
            if (dt.Rows.Count <= 0)
            {
                dt= WebDAL.ReadScyjbBYUniqueName(e.guid, _scrsf, _sczy_com).ResultObject;
            }
            if (dt.Rows.Count > 0)
            {
                // An existing opinion sets panelFloat.Tag to "opinionId|guid", and the radio
                // button whose Tag equals the stored category is checked.
                panelFloat.Tag = dt.Rows[0]["scyjbID"].ToString2() + "|" + e.guid;
                foreach (Control c in panel1.Controls)
                {
                    if (c is RadioButton)
                    {
                        RadioButton r = c as RadioButton;
                        if (r.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                        {
                            r.Checked = true;
                        }
                    }
                }
                // The stored integer flags become checkbox states, where any nonzero value is
                // true.
                chk_sfAqyh.Checked = Convert.ToBoolean(dt.Rows[0]["qtaqfl_com"].ToInt32());
                // The subcategory list is loaded for the opinion's own specialty and category
                // before its saved text is restored.
                DataTable dtyjfl = WebDAL.Retrieve_Yjmx(dt.Rows[0]["xmsczy_com"].ToString2(), dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                BindCombox(ddl_yjfl, dtyjfl, true);
                ddl_yjfl.Text = dt.Rows[0]["qtfl"].ToString2();
                txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                // Editing rights depend on whose opinion it is. The same specialty can change the
                // subcategory, and can edit the regulation fields unless radioButton3 is checked.
                // The save button stays hidden for every existing opinion.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com)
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
                    // A 人防-prefixed match, a 消防 reviewer or category LJ sees the opinion fully
                    // read-only.
                    if (Common.Xmsczy.人防.ToInt32().ToString() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com ||
                        _sczy_com == Common.Xmsczy.消防.ToInt32().ToString() || _gclb_com == Common.GclbType.LJ.ToString())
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
                chk_sfjryjs.Checked =Convert.ToBoolean(dt.Rows[0]["sfjryjs"].ToInt32());
                txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();
            }
            else
            {
                // A new annotation has no opinion yet, so the Tag holds "|guid". Defaults are: not
                // a safety hazard, included in the opinion letter, radioButton3 checked, and the
                // "qtwt" subcategory list.
                panelFloat.Tag="|" + e.guid;
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;
                radioButton3.Checked = true;
                DataTable dtyjfl = WebDAL.Retrieve_Yjmx(_sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dtyjfl, true);
                // Only the first character of _sczy_com is compared with the 人防 integer text, so
                // any 人防-prefixed specialty matches; an empty _sczy_com would throw in Substring.
                if (_sczy_com.Substring(0,1).ToString() == Common.Xmsczy.人防.ToInt32().ToString() ||
                        _sczy_com == Common.Xmsczy.消防.ToInt32().ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    ddl_yjfl.Enabled = false;
                }
                txt_gfbh.Enabled = false;
                txt_gfmc.Enabled = false;
                txt_wftwh.Enabled = false;
                txt_Scyj.Text = string.Empty;
                // Save is shown only for new annotations.
                btn_Save.Visible = true;
            }
        }

        /// <summary>
        /// Switching files in the viewer hides the opinion panel so it never shows an annotation
        /// from another file.
        /// </summary>
        private void axAnyPDFActiveX1_Event_ChangeFile(object sender, _DAnyPDFActiveXEvents_Event_ChangeFileEvent e)
        {
            HideSCYJForm();
        }
    }
}
