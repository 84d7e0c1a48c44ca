/*
 * Event handlers for a drawing-review user control, driven by a tree of drawings (advTree1), a PDF
 * ActiveX viewer and a BIMFACE CAD tab. Double-clicking a drawing node opens it. A PDF is first
 * downloaded into a local cache under StartupPath\WjTzFolder\<_xmid>\<_dtgcId>, then loaded by a
 * background worker. A .dwg or .rvt file is shown in the BIMFACE page or has its translation
 * status polled. Toolbar actions mark a drawing as checked, mark it rectified or cancel
 * rectification by writing per-reviewer columns through WebDAL.UpdateTzxx. They key everything on
 * a node Name of the form "TzxxID|round" and on the shared fields _sczy_com, _scrsf and _sclc_com.
 * Selecting an annotation in the PDF viewer fills the opinion form and stores
 * "opinionId|annotationGuid" in panelFloat.Tag for the save step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data.Common;
using System.Web.Services.Protocols;
using Microsoft.Web.WebView2.WinForms;
using Microsoft.Web.WebView2.Core;
using Bigdesk8;
using RENVONIX.SGTSC.BIMFACE;
using BIMFace.SDK.CSharp;
using System.Web;
using Node = DevComponents.AdvTree.Node;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using Bigdesk8.Data;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_CAD_PDF : UserControl
    {
        /// <summary>
        /// Opens the double-clicked drawing node: PDFs go through the local cache and the
        /// background loader, .dwg and .rvt files go to BIMFACE, and any other extension does
        /// nothing.
        /// </summary>
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            // The floating opinion panel is hidden first, so a form left over from the previous
            // drawing does not stay on screen.
            panelFloat.Hide();

            Node selectNode = ((DevComponents.AdvTree.AdvTree)sender).SelectedNode;
            if (selectNode == null) return;

            // Major nodes are grouping nodes and hold no drawing, so a double-click on one is
            // ignored.
            NodeTagObject tag = (NodeTagObject)selectNode.Tag;
            if (tag.NodeType == NodeType.Major)
                return;

            // Node Name holds "TzxxID|round", for example "123|2", and is kept in tzIdAndSclc for
            // later server calls.
            tzName = selectNode.Text;
            tzIdAndSclc = selectNode.Name;
            // 获取文件扩展名
            if (selectNode.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;
                // The cache folder depends on the tree depth: a level-1 drawing uses its
                // great-grandparent text, its grandparent text and its parent Name; a deeper
                // drawing uses the same chain one level higher.
                string dataPath = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
                if (tag.NodeLevel == 1)
                {
                    dataPath = dataPath + "\\" + selectNode.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Text + "\\" + selectNode.Parent.Name;
                }
                else
                {
                    dataPath = dataPath + "\\" + selectNode.Parent.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Name;
                }
                // The submission round is placed in the local file name so that rounds do not
                // overwrite each other, e.g. Text "A.pdf" with Name "123|2" gives "A(2).pdf".
                string docFileName = Path.GetFileNameWithoutExtension(selectNode.Text) + "(" + selectNode.Name.Split('|')[1].ToString2() + ")" + Path.GetExtension(selectNode.Text);
                tzPath = dataPath + "\\" + docFileName;//图纸存放完整路径
                tzUrl = dataPath;//图纸存放路径
                tzName = docFileName;//图纸名称
                // For a drawing under a "勘察" folder when _kcxmid is set, the
                // "\<_dtgcId>\<great-grandparent text>" segment is cut out of both the folder and
                // the file path, so these files are cached one level up.
                if (tzPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    dataPath = dataPath.Replace( "\\" + _dtgcId + "\\" + selectNode.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace("\\" + _dtgcId + "\\" + selectNode.Parent.Parent.Parent.Text, "");
                }
                //本地图纸不存在，则下载。
                if (File.Exists(tzPath))
                { //检查本地图纸文件是否是空文件，如果是则删除本地文件，重新下载服务器图纸文件。
                    try
                    {
                        long low;
                        // A zero-length cached file is deleted here so that the existence check
                        // below fails and the file is fetched again; a read error stops the whole
                        // open.
                        FileStream fs = File.OpenRead(tzPath);
                        low = fs.Length;
                        fs.Close();
                        if (low == 0)
                        {
                            File.Delete(tzPath);//删除文件
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox2.ShowError("文件读取失败！" + ex.Message);
                        return;
                    }
                }
                // Reached when there was no cached file or the cached file was empty and has just
                // been deleted.
                if (!File.Exists(tzPath))
                {
                    List<IDataItem> list = new List<IDataItem>();
                    // The server lookup uses the drawing id and round split from the node Name;
                    // the code reads row 0 of the result without checking the row count.
                    DataUtility.AddDataItem(list, "TzxxID", tzIdAndSclc.Split('|')[0].ToString2());
                    DataUtility.AddDataItem(list, "sclc", tzIdAndSclc.Split('|')[1].ToString2());
                    //服务器上图纸文件名不能修改；若修改，则下载，计算是否需要瘦身会报错；
                    DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultObject;
                    // The server-side stored file name is needed for the download, whereas tzName
                    // holds the local name with the round.
                    tzServerName = dt.Rows[0]["TzNewFileName"].ToString();//服务器存储文件名
                    // A node whose image Tag is "1" sets tzHasAnnot before the download.
                    if (selectNode.Image.Tag.ToString2() == "1")
                    {
                        tzHasAnnot = true;
                    }

                    if (!Directory.Exists(dataPath))
                    {
                        Directory.CreateDirectory(dataPath);
                    }
                    // The download target is tzPath, so it includes the "勘察" path adjustment made
                    // above.
                    DownFile(_xmid, dt.Rows[0]["TzNewFileName"].ToString(), @tzPath);
                    // Blocks the UI thread for one second after the download and before loading
                    // begins.
                    Thread.Sleep(1000);
                }
                // A new worker is built on each open; BackgroundWorker_DoWork performs the load
                // and BackgroundWorker_RunWorkerCompleted handles the end of it.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
                if (backgroundWorker.IsBusy != true)
                {
                    backgroundWorker.RunWorkerAsync();//开启线程，加载文件

                    // The progress form gets the worker and is shown modally, so the user stays on
                    // it while the worker runs.
                    frmProcess = new FrmProcess(backgroundWorker, true);
                    DialogResult result = frmProcess.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                    }
                }
            }
            else if (selectNode.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) || selectNode.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))//调取BIMFace电子审图CAD接口，打开CAD图纸
            {
                // For CAD, the BIMFACE file id and translation status come from the node's tag
                // rather than from the server.
                tabControl_TZ.SelectedTab = tabPage_CAD;
                string BIMFaceFileId = tag.BIMFaceFileId;
                string BIMFaceFileTranslateStatus = tag.BIMFaceFileTranslateStatus;
                // If the status is null, ToLower throws; the catch below shows the generic error
                // and writes the exception to the log.
                try
                {
                    // Only "success" opens the viewer page and "failed" only reports an error; any
                    // other status, such as one still in progress, is handed to
                    // GetFileTranslateStatus.
                    if (BIMFaceFileTranslateStatus.ToLower() == "success")
                    {
                        //创建tab页加载webbrower 控件，用来加载电子审图插件页面
                        CreateTabAndLoadWebBrowser(BIMFaceFileId);
                    }
                    else if (BIMFaceFileTranslateStatus.ToLower() == "failed")
                    {
                        System.Windows.Forms.MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        GetFileTranslateStatus(BIMFaceFileId);
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SGTSC.Common.Log.LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex);
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Reads one drawing's stored annotation XML for the current reviewer and adds it to the
        /// open PDF; if the server returns no rows, nothing is added.
        /// </summary>
        public void FillAnnot(string tzId, string sclc_com)
        {
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "TzxxID", tzId);
            DataUtility.AddDataItem(list, "sclc", sclc_com);
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultObject;
            if (dt.Rows.Count > 0)
            {
                string strAnnotInfo = string.Empty;
                // A technical review file always uses the shared AnnotXML column; any other
                // drawing uses a column chosen by the current reviewer's major and suffixed with
                // _scrsf.
                if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
                {
                    strAnnotInfo = dt.Rows[0]["AnnotXML"].ToString2();
                }
                else
                {
                    // A civil-defence reviewer is recognised when _sczy_com equals the
                    // civil-defence enum number followed by the drawing's Sczy_code; that reviewer
                    // reads mfsc_AnnotXML_<_scrsf>.
                    if (((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
                    {
                        strAnnotInfo = dt.Rows[0]["mfsc_AnnotXML_" + _scrsf].ToString2();
                    }
                    else if (_sczy_com == ((int)Common.Xmsczy.消防).ToString2())
                    {
                        strAnnotInfo = dt.Rows[0]["xfsc_AnnotXML_" + _scrsf].ToString2();
                    }
                    else if (dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        strAnnotInfo = dt.Rows[0]["AnnotXML_" + _scrsf].ToString2();
                    }
                    else
                    {
                        if (strAnnotInfo == string.Empty)//如果没有本专业
                        {
                            strAnnotInfo = dt.Rows[0]["AnnotXML"].ToString2();
                        }
                    }
                }
                // The XML chosen above, possibly empty, is passed to the viewer with fixed
                // arguments 3 and "".
                axAnyPDFActiveX1.AddAnnot(3, strAnnotInfo, "");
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
        /// Marks the selected drawing as checked by the current reviewer for the current round,
        /// then updates the node icon.
        /// </summary>
        public void SetCheck()
        {
            Node selectNode = advTree1.SelectedNode;
            if (selectNode == null) return;

            NodeTagObject tag = (NodeTagObject)selectNode.Tag;
            if (tag.NodeType == NodeType.Major)
                return;

            // Only drawings of the current round (_sclc_com) may be marked; a node whose round
            // part is empty passes this guard.
            if (!string.IsNullOrEmpty(selectNode.Name) && !string.IsNullOrEmpty(selectNode.Name.Split('|')[1]) 
                                                      && selectNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            // The id and round taken here are also the keys that UpdateTzxx uses below.
            string strTzxxID = selectNode.Name.Split('|')[0];
            int sclc_com = selectNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> ls = new List<IDataItem>();
            DataUtility.AddDataItem(ls, "TzxxID", strTzxxID);
            DataUtility.AddDataItem(ls, "sclc", sclc_com.ToString());
            // The check that follows lets the action proceed if any one of these holds: the
            // drawing's major equals the user's, it matches in the civil-defence prefixed form,
            // the user is a fire reviewer, the project category is LJ, or the drawing is a
            // technical review file.
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(ls))).ResultObject;

            //防止选中其它专业的签名
            if (
                 dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                 ((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                 _sczy_com != ((int)Common.Xmsczy.消防).ToString2() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }
            else
            {
                // The checked flag and time go to reviewer-suffixed columns, with an mfsc_ prefix
                // for civil defence, an xfsc_ prefix for fire and no prefix otherwise.
                List<IDataItem> list = new List<IDataItem>();
                if (((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "mfsc_sfcy_" + _scrsf, "1");//是否已审查
                    DataUtility.AddDataItem(list, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());//审查时间
                }
                else if (((int)Common.Xmsczy.消防).ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "xfsc_sfcy_" + _scrsf, "1");//是否已审查
                    DataUtility.AddDataItem(list, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());//审查时间
                }
                else
                {
                    DataUtility.AddDataItem(list, "sfcy_" + _scrsf, "1");//是否已审查
                    DataUtility.AddDataItem(list, "cysj_" + _scrsf, DateTime.Now.ToString());//审查时间
                }
                // A technical review file replaces the list, so its unprefixed sfcy/cysj columns
                // and its _0 columns are written instead of the per-reviewer ones.
                if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
                {
                    list.Clear();
                    DataUtility.AddDataItem(list, "sfcy", "1");//是否已审查
                    DataUtility.AddDataItem(list, "cysj", DateTime.Now.ToString());//审查时间
                    DataUtility.AddDataItem(list, "sfcy_0", "1");//是否已审查
                    DataUtility.AddDataItem(list, "cysj_0", DateTime.Now.ToString());//审查时间
                }

                // The JSON's double quotes are turned into single quotes before it is sent; the
                // same conversion appears in every UpdateTzxx call here.
                if (WebDAL.UpdateTzxx(strTzxxID, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(list)).Replace("\"", "'")).ResultCode == true)
                {
                    // Icon state 2 is applied only when the image Tag is not "1", so a node
                    // already showing that state keeps its icon.
                    if (selectNode.Image.Tag.ToString2() != "1" && !string.IsNullOrEmpty(selectNode.Name))
                    {
                        SetNodeImage(selectNode.Name, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the opinion entry dialog with the current project context and reloads the opinion
        /// grid only when it returns OK.
        /// </summary>
        private void btnAddYj_Click(object sender, EventArgs e)
        {
            frmYjtx frm = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            frm.StartPosition = FormStartPosition.CenterScreen;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }

        /// <summary>
        /// Starts an opinion that is not tied to any drawing: the PDF is closed and the current
        /// drawing key cleared.
        /// </summary>
        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            axAnyPDFActiveX1.CloseFile(-1);
            tzIdAndSclc = string.Empty;
            // "|" follows the "opinionId|annotationGuid" format used for panelFloat.Tag with both
            // parts empty, marking a new opinion without an annotation.
            panelFloat.Tag = "|";
            ShowScyj("-1");
        }

        /// <summary>
        /// Deletes the opinion selected in the grid after confirmation, then reloads the grid.
        /// </summary>
        private void btnDelYj_Click(object sender, EventArgs e)
        {
            if (dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            string scyjbID = ((DataGridView)dataGridViewX1).CurrentRow.Cells["scyjbID"].Value.ToString2();
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // Only opinions with a non-empty UniqueName are deleted here; an empty one stops with
            // a warning that points the user to the drawing.
            string UniqueName = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject.Rows[0]["UniqueName"].ToString2();
            if (string.IsNullOrEmpty(UniqueName))
            {
                MessageBox2.ShowWarning("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }
            DialogResult dr = MessageBox2.ShowQuestionWithOkCancel("确定要删除吗？");
                    if (dr == DialogResult.Cancel) return;
                    List<IDataItem> ls = new List<IDataItem>();
            DataUtility.AddDataItem(ls, "scyjbID", scyjbID);
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // On failure the server's message is appended to the error shown.
            SimpleResult sr= WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(ls)));
                    if (sr.ResultCode == true)
                    {
                        MessageBox2.ShowInfo("删除成功。");

                LoadYjxx();
            }
            else
            {
                MessageBox2.ShowError("删除失败。" + sr.ResultMessage);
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
        /// Opens the selected drawing's cached PDF in a separate non-modal split-screen window,
        /// using the same path rules as the double-click handler.
        /// </summary>
        public void SetSplitScreen()
        {
            string dataPath = System.Windows.Forms.Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
            Node selectNode = new Node();
            selectNode = advTree1.SelectedNode;
            // A null selection or a node too shallow for the Parent chain throws here, and the
            // catch turns that into a "select a drawing" message.
            try
            {
                if (((NodeTagObject)selectNode.Tag).NodeLevel == 1)
                {
                    dataPath = dataPath + "\\" + selectNode.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Text + "\\" + selectNode.Parent.Name;
                }
                else
                {
                    dataPath = dataPath + "\\" + selectNode.Parent.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Parent.Text + "\\" + selectNode.Parent.Parent.Name;
                }
            }
            catch (Exception) 
            {
                MessageBox2.ShowError("请选择对应打开的图纸设置分屏！");
                return;
            }           
            // Builds the same "<name>(<round>)<ext>" file name as the open path, so it points at
            // the file that double-click cached.
            string docFileName = Path.GetFileNameWithoutExtension(selectNode.Text) + "(" + selectNode.Name.Split('|')[1].ToString2() + ")" + Path.GetExtension(selectNode.Text);
            string tzPath2 = dataPath + "\\" + docFileName;//图纸存放完整路径
            // Only the file path gets the "勘察" adjustment, because the folder is not used again
            // here.
            if (tzPath2.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
            {
                tzPath2 = tzPath2.Replace("\\" + _dtgcId + "\\" + selectNode.Parent.Parent.Parent.Text, "");
            }
            // The file is not downloaded here, so it must already be in the cache.
            SplitScreen_Azt frmSplit = new SplitScreen_Azt(tzPath2);
            frmSplit.Show();
        }

        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }
        /// <summary>
        /// Marks the selected drawing as rectified for the current reviewer and sets icon state 1;
        /// it uses the same round and major checks as SetCheck.
        /// </summary>
        public void SetTzzg()
        {
            Node selectNode = advTree1.SelectedNode;
            if (selectNode == null) return;

            NodeTagObject tag = (NodeTagObject)selectNode.Tag;
            if (tag.NodeType == NodeType.Major)
                return;

            if (!string.IsNullOrEmpty(selectNode.Name) && !string.IsNullOrEmpty(selectNode.Name.Split('|')[1]) && selectNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            string strTzxxID = selectNode.Name.Split('|')[0];
            int sclc_com = selectNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> ls = new List<IDataItem>();
            DataUtility.AddDataItem(ls, "TzxxID", strTzxxID);
            DataUtility.AddDataItem(ls, "sclc", sclc_com.ToString());
            // The check that follows is the same major rule as in SetCheck: any one of the five
            // conditions lets the action continue.
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(ls))).ResultObject;

            if (
                 dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                 ((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                _sczy_com != ((int)Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }
            else
            {
                // Only the rectified flag is written, in the mfsc_, xfsc_ or plain
                // reviewer-suffixed column.
                List<IDataItem> list = new List<IDataItem>();                
                if (((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "mfsc_Sfzg_" + _scrsf, "1");//是否已整改     
                }
                else if (((int)Common.Xmsczy.消防).ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "xfsc_Sfzg_" + _scrsf, "1");//是否已整改    
                }
                else
                {
                    DataUtility.AddDataItem(list, "Sfzg_" + _scrsf, "1");//是否已整改            
                }

                // A technical review file writes the unsuffixed Sfzg and Sfzg_0 columns instead.
                if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
                {
                    list.Clear();
                    DataUtility.AddDataItem(list, "Sfzg", "1");//是否已整改                   
                    DataUtility.AddDataItem(list, "Sfzg_0", "1");//是否已整改                 
                }

                // The icon is set to state 1 only when the server reports success.
                if (WebDAL.UpdateTzxx(strTzxxID, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(list)).Replace("\"", "'")).ResultCode == true)
                {
                    if (!string.IsNullOrEmpty(selectNode.Name))
                    {
                        SetNodeImage(selectNode.Name, 1);
                    }
                }
            }
        }

        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }
        /// <summary>
        /// Reverses rectification: it clears the flag and this reviewer's annotation XML, sets icon
        /// state 0 and deletes this reviewer's opinions for the drawing and round.
        /// </summary>
        public void CancelTzzg()
        {
            //关闭图纸（清除意见），防止批注插入到图纸pdf中
            axAnyPDFActiveX1.CloseFile(-1);

            Node selectNode = advTree1.SelectedNode;
            if (selectNode == null) return;

            NodeTagObject tag = (NodeTagObject)selectNode.Tag;
            if (tag.NodeType == NodeType.Major)
                return;

            // Same current-round guard as SetCheck and SetTzzg.
            if (!string.IsNullOrEmpty(selectNode.Name) && !string.IsNullOrEmpty(selectNode.Name.Split('|')[1])
                                                      && selectNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBox2.ShowWarning("请选中当前轮次图纸进行操作！");
                return;
            }
            string strTzxxID = selectNode.Name.Split('|')[0];
            int sclc_com = selectNode.Name.Split('|')[1].ToInt32();
            List<IDataItem> ls = new List<IDataItem>();
            DataUtility.AddDataItem(ls, "TzxxID", strTzxxID);
            DataUtility.AddDataItem(ls, "sclc", sclc_com.ToString());
            // The check that follows applies the same major rule, and technical review files are
            // then refused, because reviewers of several majors share them.
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(ls))).ResultObject;
            if (
                 dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                 ((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() != _sczy_com &&
                _sczy_com != ((int)Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && dt.Rows[0]["CodeDesc"].ToString2() != "技术审查文件")
            {
                MessageBox2.ShowWarning("请选中本专业的图纸进行操作！");
                return;
            }
            else if (dt.Rows[0]["CodeDesc"].ToString2() == "技术审查文件")
            {
                MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;
            }
            else
            {
                // The annotation XML column is emptied together with the flag, so FillAnnot has
                // nothing to restore for this reviewer later.
                List<IDataItem> list = new List<IDataItem>();
                
                if (((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["Sczy_code"].ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "mfsc_Sfzg_" + _scrsf, "0");//是否已整改
                    DataUtility.AddDataItem(list, "mfsc_AnnotXML_" + _scrsf, string.Empty);//批注信息置空
                }
                else if (((int)Common.Xmsczy.消防).ToString2() == _sczy_com)
                {
                    DataUtility.AddDataItem(list, "xfsc_Sfzg_" + _scrsf, "0");//是否已整改  
                    DataUtility.AddDataItem(list, "xfsc_AnnotXML_" + _scrsf, string.Empty);//批注信息置空
                }
                else
                {
                    DataUtility.AddDataItem(list, "Sfzg_" + _scrsf, "0");//是否已整改       
                    DataUtility.AddDataItem(list, "AnnotXML_" + _scrsf, string.Empty);//批注信息置空

                }
                // Icon state 0 is applied only after a successful update.
                if (WebDAL.UpdateTzxx(strTzxxID, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(list)).Replace("\"", "'")).ResultCode == true)
                {
                    if (!string.IsNullOrEmpty(selectNode.Name))
                    {
                        SetNodeImage(selectNode.Name, 0);
                    }
                }
                // The opinion delete runs whether or not the update above succeeded; it matches on
                // drawing id, round (sent as scyjbh) and reviewer, and the grid is reloaded only
                // if the delete succeeds.
                List<IDataItem> yj_list = new List<IDataItem>();
                DataUtility.AddDataItem(yj_list, "TzxxID", strTzxxID);
                DataUtility.AddDataItem(yj_list, "scyjbh", sclc_com.ToString());
                DataUtility.AddDataItem(yj_list, "scr_sf", _scrsf);
                SimpleResult sr = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(yj_list)));
                if (sr.ResultCode==true)
                {
                    LoadYjxx();
                }
            }
        }
        public void Pro(int copy)
        {
        }

        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            // The selection dialog takes the major's id, which is looked up from the major code
            // _sczy_com.
            string majorID = WebDAL.GetMajorValueByCode(_sczy_com).ResultObject;
            CommonScyj_Select frmChoise = new CommonScyj_Select(_gclb_com,majorID,"");
            // Opinions chosen in the dialog come back through GetOpinions while the dialog is open
            // modally.
            frmChoise.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(GetOpinions);
            frmChoise.ShowDialog();
        }

        /// <summary>
        /// Saves the form values in two steps: first to the project record, then to the building
        /// unit record.
        /// </summary>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            //更新项目信息+单体信息
            List<IDataItem> list = GetControlValue();
            // The unit update is tried only after the project update succeeds, so a project
            // failure leaves both records unchanged.
            if (WebDAL.UpdateXmxx(_xmid, DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultCode == true)
            {
                // The "jnmb" item is dropped before the unit update, so it is written only to the
                // project record.
                list.Remove(Bigdesk8.Data.DataUtility.GetDataItem(list,"jnmb"));
                if (WebDAL.UpdateDtgcxx(_dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(list))).ResultCode == true)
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
        /// Runs when the user selects an annotation in the PDF; it loads the linked opinion into
        /// the form, or prepares defaults for a new one.
        /// </summary>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {            
            GetTzIdAndSclc();//获取当前专业图纸ID和送审轮次
            // Without a guid the annotation cannot be linked to an opinion, so the form is not
            // opened.
            if (string.IsNullOrEmpty(e.guid))
            {
                MessageBox2.ShowWarning("未找到您批注的意见框，请重新批注！");
                return;
            }
            activeAnnotGuid = e.guid;//赋值给当前批注guid
            ShowSCYJForm();//加载意见表单，获得意见填写区域表单 
            // The opinion is looked up first by reviewer and guid; if that finds nothing, a second
            // overload also passes the major code.
            DataTable dt = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;//根据批注guid查询关联的意见
            if (dt.Rows.Count <= 0)
            {
                dt = WebDAL.ReadScyjbBYUniqueName(e.guid, _scrsf, _sczy_com).ResultObject;
            }
            //重新编辑批注时，填充表单意见
            if (dt.Rows.Count > 0)
            {
                // panelFloat.Tag becomes "scyjbID|guid", so a later save updates this opinion
                // instead of creating a new one.
                panelFloat.Tag = dt.Rows[0]["scyjbID"].ToString2() + "|" + e.guid;
                foreach (Control ctr in this.panel1.Controls)
                {
                    if (ctr is RadioButton)
                    {
                        RadioButton rdo = ctr as RadioButton;

                        // The category radio button whose Tag equals scyjfl_com is checked; the
                        // other buttons are not changed in this loop.
                        if (rdo.Tag.ToString2() == dt.Rows[0]["scyjfl_com"].ToString2())
                        {
                            rdo.Checked = true;
                        }
                    }
                }
                // The integer flag columns become check states, where 0 is false and any other
                // value is true.
                chk_sfAqyh.Checked = Convert.ToBoolean(dt.Rows[0]["qtaqfl_com"].ToInt32());
                DataTable dtYjmx = WebDAL.Retrieve_Yjmx(dt.Rows[0]["xmsczy_com"].ToString2(), dt.Rows[0]["scyjfl_com"].ToString2(), Global.gstrUserType).ResultObject;
                BindCombox(ddl_yjfl, dtYjmx, true);
                ddl_yjfl.Text = dt.Rows[0]["qtfl"].ToString2();
                txt_gfbh.Text = dt.Rows[0]["gfbh"].ToString2();
                txt_gfmc.Text = dt.Rows[0]["gfmc"].ToString2();
                txt_wftwh.Text = dt.Rows[0]["wftwh"].ToString2();
                // The reviewer's own opinion is editable; the regulation number, name and document
                // fields are locked when radioButton3 is checked.
                if (dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com)//查看本专业批注
                {
                    ddl_yjfl.Enabled = true;
                    btn_Save.Visible = true;
                    if (radioButton3.Checked == true)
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
                else//查看其它专业批注
                {
                    // For another major's opinion, civil-defence, fire and LJ users may still save
                    // but cannot edit the fields; everyone else only views it.
                    if (((int)Common.Xmsczy.人防).ToString2() + dt.Rows[0]["xmsczy_com"].ToString2() == _sczy_com ||
                        _sczy_com == ((int)Common.Xmsczy.消防).ToString2() || _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        btn_Save.Visible = true;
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
                chk_sfjryjs.Checked = Convert.ToBoolean(dt.Rows[0]["sfjryjs"].ToInt32());
                txt_Scyj.Text = dt.Rows[0]["scyj"].ToString2();
            }
            else
            {
                //批注创建时，当前轮次无批注时，批注属性中为当前轮次
                //状态标记
                panelFloat.Tag = "|" + e.guid;
                chk_sfAqyh.Checked = false;
                chk_sfjryjs.Checked = true;//默认提交到建设单位
                radioButton3.Checked = true;
                // New opinions default to the "qtwt" category list for the user's major and to
                // inclusion in the opinion letter.
                DataTable dtFl = WebDAL.Retrieve_Yjmx(_sczy_com, "qtwt", Global.gstrUserType).ResultObject;//默认问题分类为”其它问题“
                ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, dtFl, true);
                // The civil-defence test looks only at the first character of _sczy_com; for these
                // users and for fire and LJ users the category list is also locked.
                if (_sczy_com.Substring(0, 1).ToString() == ((int)Common.Xmsczy.人防).ToString2() ||
                    _sczy_com == ((int)Common.Xmsczy.消防).ToString2() || _gclb_com == Common.GclbType.LJ.ToString())
                {//人防、消防、勘察采用【其它编号，其它文号，其它名称】3个字段记录规范
                    ddl_yjfl.Enabled = false;//问题分类为”其它问题“
                }
                txt_gfbh.Enabled = false;
                txt_gfmc.Enabled = false;
                txt_wftwh.Enabled = false;
                txt_Scyj.Text = string.Empty;
                btn_Save.Visible = true;
            }
        }
        /// <summary>
        /// Any file change in the PDF viewer hides the opinion form, so a form filled for one
        /// drawing is never shown over another.
        /// </summary>
        private void axAnyPDFActiveX1_Event_ChangeFile(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_ChangeFileEvent e)
        {
            HideSCYJForm();//隐藏审查意见表单
        }
    }
}
