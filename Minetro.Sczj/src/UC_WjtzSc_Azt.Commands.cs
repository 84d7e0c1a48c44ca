/*
 * Event handlers for the review control's drawing tree, policy-file tree, opinion grid and
 * toolbar. Double-clicking a drawing node builds a local cache path from _xmid, _dtgcId and
 * ancestor node texts. If the file is missing it is downloaded through WebDAL, the PDF is
 * verified, and opening is handed to a BackgroundWorker shown behind a modal FrmProcess. The read,
 * rectify and cancel-rectify commands share one pattern: fetch the drawing row with ReadTzxx,
 * check the review round and discipline, write columns suffixed with _scrsf through UpdateTzxx,
 * then change the node icon with SetNodeImage. The selected node, tzPath, tzIdAndSclc, tzUrl,
 * tzName, tzServerName and tzHasAnnot are kept in class fields that other members of the control
 * can read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using Bigdesk8;
using Bigdesk8.Data;
using Newtonsoft.Json.Linq;
using SGTSC.Common;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Data;
using AxAnyPDFActiveXLib;
using Newtonsoft.Json;
using System.Dynamic;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_Azt : UserControl
    {
        /// <summary>
        /// Single-click-free path that opens a drawing without PDF verification; it re-downloads a
        /// cached file only when that file is zero bytes long.
        /// </summary>
        private void advTree1_DoubleClick_OLD(object sender, EventArgs e)
        {
            axAnyPDFActiveX1.Visible = true;
            panelFloat.Visible = false;

            string tzurl = string.Empty;
            string fileName = string.Empty;
            // The node is expected to carry Tag as "x|level" and Name as "tzid|round"; any missing
            // part makes a later Split index or Parent access throw, which the outer catch reports
            // as "not a drawing node".
            nodeSelected = ((AdvTree)sender).SelectedNode; //当前节点
            tzurl = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId; //根据项目ID创建文件夹

            string docType = string.Empty;
            try
            {
                docType = nodeSelected.Tag.ToString2();
                // Folder and category nodes have no extension in their text, so they are ignored
                // silently.
                if (string.IsNullOrEmpty(Path.GetExtension(nodeSelected.Text))) { return; }
                // A level of "1" means the folder is the parent node; otherwise it is the
                // grandparent, so every ancestor lookup moves up one step.
                if (docType.Split('|')[1].ToString2() == "1")
                { tzurl = tzurl + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Text + "\\" + nodeSelected.Parent.Name; }
                else
                { tzurl = tzurl + "\\" + nodeSelected.Parent.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Name; }

                //获取图纸名称拼接上图纸序号(防止下载覆盖)
                fileName = Path.GetFileNameWithoutExtension(nodeSelected.Text) + "(" + (nodeSelected.Name.Split('|'))[1].ToString2() + ")" + Path.GetExtension(nodeSelected.Text);
                // The round is appended to the file name so different rounds of the same drawing
                // get separate cache files, e.g. Text "A.pdf" with Name "123|2" gives "A(2).pdf".
                tzPath = tzurl + "\\" + fileName;
                tzIdAndSclc = nodeSelected.Name;//保存当前选中图纸信息
                tzUrl = tzurl;
                tzName = fileName;

                //勘察图纸去掉单体及上级目录
                if (tzPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    // For survey drawings of a project with _kcxmid set,
                    // "\_dtgcId\<great-grandparent text>" is removed, so the file is cached
                    // directly under the project folder and shared across buildings.
                    tzurl = tzurl.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text, "");
                }

                //先查看文件是否已经下载
                if (File.Exists(tzPath))
                {
                    try
                    {
                        long FileSize;
                        using (FileStream FS = File.OpenRead(tzPath))
                        {
                            FileSize = FS.Length;
                        }
                        if (FileSize == 0)
                        {
                            // A zero-byte file is deleted so that the !File.Exists check below
                            // treats it as missing and downloads it again.
                            File.Delete(tzPath);//删除0字节的图纸
                        }
                    }
                    catch (Exception ex5)
                    {
                        // Failing to open the cached file ends the handler before any download or
                        // load is attempted.
                        MessageBoxEx.Show("文件读取失败！" + ex5.Message);
                        return;
                    }
                }

                if (!File.Exists(tzPath))
                {
                    List<IDataItem> items = new List<IDataItem>();
                    DataUtility.AddDataItem(items, "TzxxID", tzIdAndSclc.Split('|')[0].ToString2());
                    DataUtility.AddDataItem(items, "sclc", tzIdAndSclc.Split('|')[1].ToString2());
                    // The server row lookup uses the id and round from the node Name; an empty
                    // result throws at Rows[0] and ends in the outer catch.
                    DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                    tzServerName = dt.Rows[0]["TzNewFileName"].ToString();
                    // An image Tag of "1" on the node marks a drawing that already has
                    // annotations; this file only ever sets tzHasAnnot to true, never back to
                    // false.
                    if (nodeSelected.Image.Tag.ToString2() == "1")
                        tzHasAnnot = true;
                    if (!Directory.Exists(tzurl)) { Directory.CreateDirectory(tzurl); }//不存在创建文件夹
                    DownFile(_xmid, dt.Rows[0]["TzNewFileName"].ToString(), tzPath);// 下载文件
                    // Fixed one-second pause on the UI thread after DownFile returns, before the
                    // worker starts loading the file.
                    Thread.Sleep(1000);
                }

                // A fresh worker is created for each double-click, so handlers attached here
                // belong to that worker alone.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                    frmProcess = new FrmProcess(backgroundWorker, true);
                    // The progress form is modal and receives the worker, so the user stays
                    // blocked until the form closes; its result is not used.
                    DialogResult result = frmProcess.ShowDialog();
                    if (result == DialogResult.OK)
                    {

                    }
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("请操作图纸节点！");
            }
        }

        /// <summary>
        /// Entry point for opening a drawing. It starts the retry counter at zero and passes a new
        /// worker that any recursive retries will reuse.
        /// </summary>
        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            int times = 0;
            Node currentNode = ((AdvTree)sender).SelectedNode; //当前节点
            backgroundWorker = new BackgroundWorker();
            DownLoadAndOpenFile(currentNode, backgroundWorker, times);

        }

        /// <summary>
        /// Resolves the cache path, downloads the drawing if needed, and verifies the PDF. It calls
        /// itself to re-download a damaged file, allowing three attempts in total, and ends by
        /// starting the worker behind the progress form.
        /// </summary>
        private void DownLoadAndOpenFile(Node currentNode, BackgroundWorker backgroundWorker, int times)     //双击下载并打开文件
        {
            // The count is incremented on entry: the first call sees 1, the first retry 2, the
            // second retry 3, and a failure at 3 stops retrying.
            times++;
            axAnyPDFActiveX1.Visible = true;
            panelFloat.Visible = false;

            string tzurl = string.Empty;
            string fileName = string.Empty;
            // Stored in the shared field so the background load and later commands refer to the
            // same node.
            nodeSelected = currentNode; //当前节点
           
            tzurl = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId; //根据项目ID创建文件夹

            string docType = string.Empty;
            try
            {
                docType = nodeSelected.Tag.ToString2();
                if (string.IsNullOrEmpty(Path.GetExtension(nodeSelected.Text))) { return; }
                if (docType.Split('|')[1].ToString2() == "1")
                { tzurl = tzurl + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Text + "\\" + nodeSelected.Parent.Name; }
                else
                { tzurl = tzurl + "\\" + nodeSelected.Parent.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Name; }

                //获取图纸名称拼接上图纸序号(防止下载覆盖)
                fileName = Path.GetFileNameWithoutExtension(nodeSelected.Text) + "(" + (nodeSelected.Name.Split('|'))[1].ToString2() + ")" + Path.GetExtension(nodeSelected.Text);
                tzPath = tzurl + "\\" + fileName;
                tzIdAndSclc = nodeSelected.Name;//保存当前选中图纸信息
                tzUrl = tzurl;
                tzName = fileName;

                //勘察图纸去掉单体及上级目录
                if (tzPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    tzurl = tzurl.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text, "");
                }


                if (!File.Exists(tzPath))
                {
                    List<IDataItem> items = new List<IDataItem>();
                    DataUtility.AddDataItem(items, "TzxxID", tzIdAndSclc.Split('|')[0].ToString2());
                    DataUtility.AddDataItem(items, "sclc", tzIdAndSclc.Split('|')[1].ToString2());
                    DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                    tzServerName = dt.Rows[0]["TzNewFileName"].ToString();
                    if (nodeSelected.Image.Tag.ToString2() == "1")
                        tzHasAnnot = true;
                    if (!Directory.Exists(tzurl)) { Directory.CreateDirectory(tzurl); }//不存在创建文件夹
                    DownFile(_xmid, dt.Rows[0]["TzNewFileName"].ToString(), tzPath);// 下载文件
                    Thread.Sleep(1000);
                }
                //加载到软件之前，检查pdf是否损坏；如果损坏，删除后重新下载，超出次数限制则停止
                if (File.Exists(tzPath) && !list_opentzPath.Contains(tzPath))
                {
                    //判断pdf文件是否损坏（加密文档或损坏文档）
                    bool flag = true;//校验是否通过
                    PDFVerifyresult docResult = WebDAL.VerifyPDFByPDFSharp(tzPath);
                    // Both the 其他 and 加密 results fail the check; every other result lets the file
                    // be opened.
                    if (docResult == PDFVerifyresult.其他)
                    {
                        flag = false;
                    }
                    else if (docResult == PDFVerifyresult.加密)
                    {
                        flag = false;
                    }
                        


                    if (flag == false)
                    {
                        MessageBoxEx.Show("本地图纸损坏，系统将自动删除本地图纸，自动重新下载");
                            
                        try
                        {
                            // A failed delete is ignored, and the retry below still runs.
                            File.Delete(tzPath);
                        }
                        catch
                        {

                        }
                        if (times < 3)
                        {
                            // The retry reuses the same node and worker. Returning right after it
                            // means the worker's handlers are attached only by the call that
                            // reaches the end.
                            DownLoadAndOpenFile(currentNode, backgroundWorker, times);
                            return;
                        }
                        else
                        {
                            MessageBoxEx.Show("系统自动尝试下载并校验多次不通过，请联系系统管理员处理！");
                            return;
                        }
                    } 
                }   
                // Handlers are attached only after the file has passed verification or
                // verification was skipped.
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                if (!backgroundWorker.IsBusy)
                {
                    backgroundWorker.RunWorkerAsync();
                    frmProcess = new FrmProcess(backgroundWorker, true);
                    DialogResult result = frmProcess.ShowDialog();
                    if (result == DialogResult.OK)
                    {

                    }
                }

            }
            catch (Exception)
            {
                MessageBoxEx.Show("请操作图纸节点！");
            }
           
        }

        /// <summary>
        /// Opens a policy document from the second tree. It always deletes the cached copy and
        /// downloads it again, then opens it straight in the viewer without a worker or progress
        /// form.
        /// </summary>
        private void advTree2_DoubleClick(object sender, EventArgs e)
        {//打开政策性文件
            axAnyPDFActiveX1.Visible = true;
            panelFloat.Visible = false;

            string tzurl = string.Empty;
            string filePath = string.Empty;
            string docType = string.Empty;
            nodeSelected = ((AdvTree)sender).SelectedNode; //当前节点
            // Folder nodes (no extension) and nodes whose Tag lacks "|" are ignored.
            if (nodeSelected == null || string.IsNullOrEmpty(Path.GetExtension(nodeSelected.Text))) { return; }
            if (!nodeSelected.Tag.ToString2().Contains("|"))
            {
                return;
            }
            // Policy files are cached under the project in a fixed "政策性材料" folder, then the parent
            // node's text, with no building id.
            tzurl = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\政策性材料" + "\\" + nodeSelected.Parent.Text; //根据项目ID创建文件夹

            // "-1|-1" replaces the drawing id and round, so code reading tzIdAndSclc sees that no
            // review drawing is open.
            tzIdAndSclc = "-1|-1";
            filePath = tzurl + "\\" + nodeSelected.Text;
            //文件已存在时先删除再重新下载
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception)
                {
                    // A failed delete is taken to mean the file is locked by an open viewer, so
                    // the handler stops without downloading.
                    MessageBoxEx.Show("当前文档已被打开！请关闭系统后在重新打开此文档！");
                    return;
                }
            }
            if (!Directory.Exists(tzurl)) { Directory.CreateDirectory(tzurl); }//不存在创建文件夹
            DownZcxcl(nodeSelected.Text, filePath);
            tzPath = filePath;
            Thread.Sleep(1000);

            axAnyPDFActiveX1.Refresh();
            // Unlike drawings, policy files are loaded synchronously on the UI thread right after
            // the one-second pause.
            axAnyPDFActiveX1.OpenFile(1, tzPath, "", "");
            axAnyPDFActiveX1.SetReadZoom(0);
        }

        /// <summary>
        /// 加载批注图纸
        /// </summary>
        public void FillAnnot(string tzId, string sclc_com)
        {
            // Reads the drawing row for the given id and round. When no row is found, nothing is
            // added to the viewer.
            List<IDataItem> items = new List<IDataItem>();
            DataUtility.AddDataItem(items, "TzxxID", tzId);
            DataUtility.AddDataItem(items, "sclc", sclc_com);
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
            if (dt.Rows.Count > 0)
            {
                string annotxml = string.Empty;
                //技术审查文件
                if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    annotxml = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                }
                else
                {
                    // _sczy_com is compared with the 人防 code followed by the drawing's Sczy_code.
                    // A match selects the per-reviewer mfsc_ column, e.g. mfsc_AnnotXML_ plus
                    // _scrsf.
                    if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
                    {
                        annotxml = Utilities.ToString2(dt.Rows[0]["mfsc_AnnotXML_" + _scrsf]);
                    }
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() + "")
                    {
                        annotxml = Utilities.ToString2(dt.Rows[0]["xfsc_AnnotXML_" + _scrsf]);
                    }
                    else if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString())
                    {
                        annotxml = Utilities.ToString2(dt.Rows[0]["AnnotXML_" + _scrsf]);
                    }
                    else
                    {
                        if (annotxml == string.Empty)
                        {
                            // A reviewer from another discipline falls back to the common AnnotXML
                            // column.
                            annotxml = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                        }
                    }
                }
                // The chosen XML, which may be empty, is passed to the viewer to draw the
                // annotations.
                axAnyPDFActiveX1.AddAnnot(3, annotxml, "");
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
        /// Marks the selected drawing as read by the current reviewer and sets its icon to the read
        /// state.
        /// </summary>
        public void SetCheck()
        {
            Node currentNode = advTree1.SelectedNode;
            //校验
            if (!currentNode.Tag.ToString2().Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
            }
            else if (!string.IsNullOrEmpty(currentNode.Name) && !string.IsNullOrEmpty(currentNode.Name.Split('|')[1]) && currentNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
            }
            else
            {
                string tzid = currentNode.Name.Split('|')[0];
                int sclc = Utilities.ToInt32(currentNode.Name.Split('|')[1]);
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "TzxxID", tzid);
                DataUtility.AddDataItem(items, "sclc", sclc.ToString());
                // The server row is read again because its discipline and CodeDesc decide which
                // columns may be written.
                DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                //不是本专业图纸不能操作
                if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件")
                {

                    MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                }
                else
                {
                    items = new List<IDataItem>();
                    // Column names follow the reviewer prefix (mfsc_, xfsc_ or none) plus _scrsf,
                    // so each reviewer's read flag and time are stored separately.
                    if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
                    {
                        DataUtility.AddDataItem(items, "mfsc_sfcy_" + _scrsf, "1");
                        DataUtility.AddDataItem(items, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());
                    }
                    else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
                    {
                        DataUtility.AddDataItem(items, "xfsc_sfcy_" + _scrsf, "1");
                        DataUtility.AddDataItem(items, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());
                    }
                    else
                    {
                        DataUtility.AddDataItem(items, "sfcy_" + _scrsf, "1");
                        DataUtility.AddDataItem(items, "cysj_" + _scrsf, DateTime.Now.ToString());
                    }
                    //技术审查文件标记公共及默认查阅字段
                    if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        // For technical review files the per-reviewer fields are discarded, and
                        // the shared sfcy/cysj and the _0 columns are set instead.
                        items.Clear();
                        DataUtility.AddDataItem(items, "sfcy", "1");
                        DataUtility.AddDataItem(items, "cysj", DateTime.Now.ToString());
                        DataUtility.AddDataItem(items, "sfcy_0", "1");
                        DataUtility.AddDataItem(items, "cysj_0", DateTime.Now.ToString());
                    }
                    // The JSON payload has its double quotes turned into single quotes before it
                    // is sent. The icon changes only when the update reports success.
                    if (WebDAL.UpdateTzxx(tzid, sclc, DataUtility.ToJson(DataUtility.ToDataTable(items)).Replace("\"", "'")).ResultCode)
                    {
                            // An icon Tag of "1" marks a drawing already flagged for
                            // rectification; that icon is kept rather than replaced with the read
                            // icon (2).
                            if (Utilities.ToString2(currentNode.Image.Tag) != "1" && !string.IsNullOrEmpty(currentNode.Name))
                            {
                                //已标记整改的节点图标保持不变
                                SetNodeImage(currentNode.Name, 2);
                            }
                    }
                }
            }
        }

        private void btnAddYj_Click(object sender, EventArgs e)
        {
            // The opinion entry dialog gets the building, category, round, discipline, record id
            // and reviewer identity; the opinion list is reloaded only when it returns OK.
            frmYjtx fy = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            fy.StartPosition = FormStartPosition.CenterScreen;
            if (fy.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }

        /// <summary>
        /// Starts a general opinion that is not tied to a drawing. The open drawing is closed and
        /// tzIdAndSclc cleared, so no drawing id is linked.
        /// </summary>
        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            //关闭图纸
            axAnyPDFActiveX1.CloseFile(-1);
            tzIdAndSclc = string.Empty;
            // A Tag of "|" together with ShowScyj("-1") puts the floating panel into the
            // no-drawing mode.
            panelFloat.Tag = "|";
            ShowScyj("-1");
            // Centres the panel over the viewer, e.g. a viewer of 800×600 and a panel of 400×200
            // gives location (200, 200).
            panelFloat.Location = new Point((axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
        }

        private void btnDelYj_Click(object sender, EventArgs e)
        {
            if (dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            // The first grid column holds the opinion id; rows with an empty id are ignored.
            string scyjbID = Utilities.ToString2(dataGridViewX1.CurrentRow.Cells[0].Value);
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // A non-empty UniqueName means the opinion belongs to an annotation on a drawing, so
            // it can only be removed from the drawing itself.
            string uniqueName = Utilities.ToString2(WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject.Rows[0]["UniqueName"]);
            //图纸批注意见需在图纸上删除
            if (!string.IsNullOrEmpty(uniqueName))
            {
                MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
            }
            else
            {
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "scyjbID", scyjbID);
                if (string.IsNullOrEmpty(scyjbID)) return;
                // Other opinions are deleted by id; on success the grid is reloaded, and on
                // failure the server message is shown.
                SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(items)));
                if (result.ResultCode)
                {
                    MessageBoxEx.Show("删除成功");

                    LoadYjxx();
                }
                else
                {
                    MessageBoxEx.Show("删除失败" + result.ResultMessage);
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
        /// 分屏打开选中的图纸
        /// </summary>
        public void SetSplitScreen()
        {
            // Opens the selected drawing's cached file in a separate SplitScreen_Azt window,
            // rebuilding the same path as the double-click open. It does not download or verify
            // anything.
            string tzurl = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
            Node currentNode = advTree1.SelectedNode;
            try
            {
                // Only the folder lookup is guarded; a node without the expected Tag or ancestors
                // shows a message and returns.
                if (currentNode.Tag.ToString2().Split('|')[1].ToString2() == "1")
                { tzurl = tzurl + "\\" + currentNode.Parent.Parent.Parent.Text + "\\" + currentNode.Parent.Parent.Text + "\\" + currentNode.Parent.Name; }
                else
                { tzurl = tzurl + "\\" + currentNode.Parent.Parent.Parent.Parent.Text + "\\" + currentNode.Parent.Parent.Parent.Text + "\\" + currentNode.Parent.Parent.Name; }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
            }
            // Same "name(round).ext" naming as the opened drawing, so the split view points at the
            // same cache file.
            string fileName = Path.GetFileNameWithoutExtension(currentNode.Text) + "(" + currentNode.Name.Split('|')[1].ToString2() + ")" + Path.GetExtension(currentNode.Text);
            string splitPath = tzurl + "\\" + fileName;
            if (splitPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
            {
                // Survey drawings are relocated exactly as when they are opened, otherwise the
                // split view would look in the building folder.
                splitPath = splitPath.Replace("\\" + _dtgcId + "\\" + currentNode.Parent.Parent.Parent.Text, "");
            }
            SplitScreen_Azt splitScreen = new SplitScreen_Azt(splitPath);
            splitScreen.Show();
        }

        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }

        /// <summary>
        /// Flags the selected drawing for rectification by the current reviewer and sets its icon
        /// to 1. It uses the same node, round and discipline checks as SetCheck.
        /// </summary>
        public void SetTzzg()
        {
            Node currentNode = advTree1.SelectedNode;
            //校验
            if (!currentNode.Tag.ToString2().Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
            }
            else if (!string.IsNullOrEmpty(currentNode.Name) && !string.IsNullOrEmpty(currentNode.Name.Split('|')[1]) && currentNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
            }
            else
            {
                string tzid = currentNode.Name.Split('|')[0];
                int sclc = Utilities.ToInt32(currentNode.Name.Split('|')[1]);
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "TzxxID", tzid);
                DataUtility.AddDataItem(items, "sclc", sclc.ToString());
                DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                //不是本专业图纸不能操作
                if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件")
                {

                    MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                }
                else
                {
                    items = new List<IDataItem>();
                    // The column prefix is chosen as in SetCheck; only the Sfzg flag is written,
                    // without a time.
                    if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
                    {
                        DataUtility.AddDataItem(items, "mfsc_Sfzg_" + _scrsf, "1");
                    }
                    else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
                    {
                        DataUtility.AddDataItem(items, "xfsc_Sfzg_" + _scrsf, "1");
                    }
                    else
                    {
                        DataUtility.AddDataItem(items, "Sfzg_" + _scrsf, "1");
                    }
                    //技术审查文件标记公共及默认整改字段
                    if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                    {
                        // Technical review files set the shared Sfzg and Sfzg_0 flags instead of a
                        // per-reviewer flag.
                        items.Clear();
                        DataUtility.AddDataItem(items, "Sfzg", "1");
                        DataUtility.AddDataItem(items, "Sfzg_0", "1");
                    }
                    if (WebDAL.UpdateTzxx(tzid, sclc, DataUtility.ToJson(DataUtility.ToDataTable(items)).Replace("\"", "'")).ResultCode)
                    {
                        if (!string.IsNullOrEmpty(currentNode.Name))
                        {
                            // Icon 1 is set whatever the previous icon was, so a read drawing
                            // turns into a flagged one.
                            SetNodeImage(currentNode.Name, 1);
                        }
                    }
                }
            }
        }

        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }

        /// <summary>
        /// Clears the current reviewer's rectification flag and annotations on the selected drawing
        /// and deletes that reviewer's opinions for it in that round.
        /// </summary>
        public void CancelTzzg()
        {
            // The viewer file is closed first, so annotations on screen are not kept after their
            // stored XML is cleared.
            axAnyPDFActiveX1.CloseFile(-1);
            Node currentNode = advTree1.SelectedNode;
            //校验
            if (currentNode == null || !currentNode.Tag.ToString2().Contains("|"))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
            }
            else if (!string.IsNullOrEmpty(currentNode.Name) && !string.IsNullOrEmpty(currentNode.Name.Split('|')[1]) && currentNode.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
            }
            else
            {
                string tzid = currentNode.Name.Split('|')[0];
                int sclc = Utilities.ToInt32(currentNode.Name.Split('|')[1]);
                List<IDataItem> items = new List<IDataItem>();
                DataUtility.AddDataItem(items, "TzxxID", tzid);
                DataUtility.AddDataItem(items, "sclc", sclc.ToString());
                DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(items))).ResultObject;
                //不是本专业图纸不能操作
                if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString() && _gclb_com != Common.GclbType.LJ.ToString() && Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件")
                {

                    MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                }
                else if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    // Technical review files are shared across disciplines, so cancelling is
                    // refused for them.
                    MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                }
                else
                {
                    items = new List<IDataItem>();
                    if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
                    {
                        // Setting the flag to "0" and emptying the matching AnnotXML column
                        // removes this reviewer's annotations, while other reviewers' columns stay
                        // untouched.
                        DataUtility.AddDataItem(items, "mfsc_Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(items, "mfsc_AnnotXML_" + _scrsf, string.Empty);
                    }
                    else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)
                    {
                        DataUtility.AddDataItem(items, "xfsc_Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(items, "xfsc_AnnotXML_" + _scrsf, string.Empty);
                    }
                    else
                    {
                        DataUtility.AddDataItem(items, "Sfzg_" + _scrsf, "0");
                        DataUtility.AddDataItem(items, "AnnotXML_" + _scrsf, string.Empty);
                    }

                    if (WebDAL.UpdateTzxx(tzid, sclc, DataUtility.ToJson(DataUtility.ToDataTable(items)).Replace("\"", "'")).ResultCode)
                    {
                        if (!string.IsNullOrEmpty(currentNode.Name))
                        {
                            // Icon 0 is the base state, used even if the drawing had been marked
                            // as read before.
                            SetNodeImage(currentNode.Name, 0);
                        }
                    }

                    // Opinions are matched by drawing id, round (sent as scyjbh) and reviewer
                    // identity. This delete runs whether or not the update above succeeded.
                    List<IDataItem> items1 = new List<IDataItem>();
                    DataUtility.AddDataItem(items1, "TzxxID", tzid);
                    DataUtility.AddDataItem(items1, "scyjbh", sclc.ToString());
                    DataUtility.AddDataItem(items1, "scr_sf", _scrsf);
                    SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(items1)));
                    if (result.ResultCode)
                    {
                        // The opinion grid is reloaded only when the delete reports success.
                        LoadYjxx();
                    }
                }

            }

        }

        private void btnCompare_Click(object sender, EventArgs e)
        {
            // The button and the menu item both run the same comparison command.
            Comparison();
        }

        private void ToolCompare_Click(object sender, EventArgs e)
        {
            Comparison();
        }
    }
}
