/*
 * Handles user actions on a drawing-review control: opening drawings from the linked-opinion grid
 * or the drawing tree, filling the review-opinion form, copying grid cells, marking drawings as
 * checked or passed, adding and deleting opinions, and opening a split-screen PDF window. PDF
 * drawings map to a local cache path under
 * Application.StartupPath\WjTzFolder\{_xmid}\{_dtgcId}\..., named "name(round).ext", and are shown
 * in axAnyPDFActiveX1 with annotations from FillAnnot. .dwg and .rvt tree nodes go to the CAD tab
 * by BIMFACE file id, as do grid rows whose type is neither PDF nor empty. Handlers share the
 * current drawing through tzIdAndSclc ("TzxxID|sclc"), tzUrl, tzName and tzPath. SetCheck and
 * SetTzzg parse the same "id|round" pair from Node.Name and write status flags through
 * WebDAL.UpdateTzxx.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Web.Script.Serialization;

using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.Common;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;
using System.Collections.Concurrent;
using RENVONIX.SGTSC.BIMFACE;
using System.ComponentModel;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using JWT;
using System.Web;
using Newtonsoft.Json.Linq;
using BIMFace.SDK.CSharp;
using Newtonsoft.Json;
using Microsoft.Web.WebView2.Core;

namespace Minetro.Sczj
{
    /// <summary>
    /// PDF和CAD图纸查看界面
    /// </summary>
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF_View : System.Windows.Forms.UserControl
    {
        #region 打开图纸
        /// <summary>
        /// 关联图纸的双击操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row report RowIndex -1 and are ignored.
            if (e.RowIndex == -1) return;
            // Every cell in this grid is looked up by column name plus this suffix, e.g.
            // "scyjbID_QTZY".
            string titlestr = "_QTZY";

            string tzPathFolder = "";  
            string tzPath2 = "";       

            string scyjID = dataGridViewX2.Rows[e.RowIndex].Cells["scyjbID" + titlestr].Value.ToString();
            string TzType = dataGridViewX2.Rows[e.RowIndex].Cells["Tz_Type" + titlestr].Value.ToString();
            // An empty type counts as PDF. Any other value takes the CAD branch.
            if (TzType == "PDF" || TzType == "")
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;//切换标签

                #region PDF打开图纸路径参数获取
                //获取图纸参数
                DataTable dtWjTzInfoById = WebDAL.ReadTzxxByyjId(scyjID).ResultObject;
                //文件夹路径
                tzPathFolder = Application.StartupPath + "\\WjTzFolder" + "\\" + _xmid + "\\" + _dtgcId;
                //文件全路径
                string TzFileName = Path.GetFileNameWithoutExtension(dtWjTzInfoById.Rows[0]["TzFileName"].ToString()) + "(" + dtWjTzInfoById.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dtWjTzInfoById.Rows[0]["TzFileName"].ToString());
                // The folder gets three more levels from the drawing record: TzFl, then Sczy, then
                // Tzlb.
                tzPathFolder = tzPathFolder + "\\" + dtWjTzInfoById.Rows[0]["TzFl"].ToString() + "\\" + dtWjTzInfoById.Rows[0]["Sczy"].ToString() + "\\" + dtWjTzInfoById.Rows[0]["Tzlb"].ToString();
                // tzPath2 starts empty, so it ends up as folder plus cached name. For example,
                // TzFileName "A.pdf" with sclc 2 becomes "...\Tzlb\A(2).pdf". advTree1_DoubleClick
                // uses the same naming.
                tzPath2 = tzPath2 + tzPathFolder + "\\" + TzFileName;
                //赋值             
                if (string.IsNullOrEmpty(dtWjTzInfoById.Rows[0]["TzxxID"].ToString()))
                {
                    // An empty TzxxID clears the current-drawing key. btnAddscyj_Click clears it
                    // the same way when no drawing is open.
                    tzIdAndSclc = string.Empty;
                }
                else
                {
                    // Stored as "TzxxID|sclc", the same layout as drawing node names. Other
                    // methods split it on '|'.
                    tzIdAndSclc = dtWjTzInfoById.Rows[0]["TzxxID"].ToString() + "|" + dtWjTzInfoById.Rows[0]["sclc"].ToString();
                }

                // tzUrl and tzName hold the folder and the cached file name of the drawing now
                // shown.
                tzUrl = tzPathFolder;
                tzName = TzFileName;
                #endregion

                #region 主窗体上打开图纸
                // This handler opens only a file that is already cached. It never downloads,
                // unlike advTree1_DoubleClick.
                if (File.Exists(tzPath2))
                {
                    // The order matters: the file is opened, FillAnnot adds its annotations, and
                    // only then can GotoAnnot jump to the annotation whose name is the opinion's
                    // UniqueName.
                    axAnyPDFActiveX1.OpenFile(1, tzPath2, "", "");
                    FillAnnot(Utilities.ToString2((tzIdAndSclc.Split('|')[0])), Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
                    string UniqueName = Utilities.ToString2(dtWjTzInfoById.Rows[0]["UniqueName"]);
                    axAnyPDFActiveX1.GotoAnnot(UniqueName, "1");
                    // panelFloat.Tag holds "opinionId|annotationName". When the file is missing,
                    // the else branch stores an empty annotation part.
                    panelFloat.Tag = scyjID + "|" + UniqueName;
                }
                else
                {
                    axAnyPDFActiveX1.CloseFile(-1);
                    panelFloat.Tag = scyjID + "|";
                    // Centres panelFloat over the viewer. For example, a viewer 800 wide and a
                    // panel 200 wide give x = 300.
                    panelFloat.Location = new System.Drawing.Point((axAnyPDFActiveX1.Width - panelFloat.Width) / 2, (axAnyPDFActiveX1.Height - panelFloat.Height) / 2);
                }
                // The opinion form is filled whether or not the PDF file was found.
                ShowScyj(scyjID);
                #endregion
            }
            else
            {
                tabControl_TZ.SelectedTab = tabPage_CAD;//切换标签

                #region 展示CAD图纸
                string BIMFaceFileId = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["BIMFaceFileId" + titlestr].Value);
                string FileName = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["TzFileName" + titlestr].Value);

                int dtgcID = Utilities.ToInt32(dataGridViewX2.Rows[e.RowIndex].Cells["dtgcID" + titlestr].Value);
                int TzxxID = Utilities.ToInt32(dataGridViewX2.Rows[e.RowIndex].Cells["TzxxID" + titlestr].Value);
                int xmsczyID = Utilities.ToInt32(dataGridViewX2.Rows[e.RowIndex].Cells["xmsczy_com" + titlestr].Value); //专业
                string scjlbID = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["scjlbID" + titlestr].Value);
                string scr_sf = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["scr_sf" + titlestr].Value);

                string BIMAnnotationCurrentState = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["BIMAnnotationCurrentState" + titlestr].Value);
                string BIMAnnotationList = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["BIMAnnotationList" + titlestr].Value);
                string Sczy_code = Utilities.ToString2(dataGridViewX2.Rows[e.RowIndex].Cells["TZ_Sczy_code" + titlestr].Value);

                int sclc = Utilities.ToInt32(dataGridViewX2.Rows[e.RowIndex].Cells["sclc_com" + titlestr].Value);
                int TzType_CAD = -1;
                // TzType_CAD is 0 when the row's round equals the current round _sclc_com.
                // Otherwise it is 1. For example, row round 2 with current round 3 gives 1.
                if (sclc == _sclc_com)
                    TzType_CAD = 0;//当前轮次
                else
                    TzType_CAD = 1;//往期轮次

                // Every value comes from the grid row or from control fields. The constant strings
                // are passed as they stand.
                ChangeTabAndLoadWebBrowser(BIMFaceFileId, FileName, _xmid,
                dtgcID, //单体工程编号
                TzxxID, //图纸信息ID
                sclc,//轮次
                TzType_CAD, //图纸类型ID
                xmsczyID, //专业
                Utilities.ToInt32(scjlbID),//审查记录表ID                                                                                                                                  
                scr_sf, 
                Utilities.ToInt32(scyjID), //审查意见ID （关联图纸打开，带着意见）
                _gclb_com,
                Sczy_code, //图纸的专业
                "BIM",
                "View",
                "view",
                "QTZY",
                BIMAnnotationCurrentState,
                BIMAnnotationList
                );
                #endregion
            }
        }
        #endregion

        #region 复制文件

        /// <summary>
        /// 右键-复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a right-click on a data cell opens the copy menu. Header cells have index -1.
            if (e.Button == MouseButtons.Right && e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                // Highlights the clicked cell, then shows the menu at the screen position of the
                // cursor.
                this.dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                this.contextMenuStrip2.Show(Control.MousePosition.X, Control.MousePosition.Y);
            }
        }

        private void ToolCopy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on a null or empty string, so a null, DBNull or blank cell
            // copies a single space instead of nothing.
            object cellValue = this.dataGridViewX1.CurrentCell.Value;
            // A non-blank value is trimmed, e.g. "  abc " is copied as "abc".
            string str = (cellValue == null || cellValue == System.DBNull.Value || string.IsNullOrWhiteSpace(cellValue.ToString())) ? " " : cellValue.ToString().Trim();

            Clipboard.SetText(str);
        }
        #endregion

        #region 显示审查意见表单

        /// <summary>
        /// 展示当前审查意见表单数据
        /// </summary>
        /// <param name="scyjbID"></param>
        public void ShowScyj(string scyjbID)
        {
            // When no row comes back, the else branch resets the form for a new opinion.
            DataTable dt = WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
            if (dt.Rows.Count > 0)
            {
                // Only an opinion of the current specialty (_sczy_com) restores its category radio
                // (Tag equal to scyjfl_com) and its safety checkbox.
                if (Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com)
                {
                    foreach (Control item in this.panel1.Controls)
                    {
                        if (item is RadioButton)
                        {
                            RadioButton rdo = item as RadioButton;
                            if (Utilities.ToString2(rdo.Tag) == Utilities.ToString2(dt.Rows[0]["scyjfl_com"]))
                            {
                                rdo.Checked = true;
                            }
                        }
                    }

                    // qtaqfl_com is stored as an integer. Any nonzero value checks the box, e.g. 1
                    // is true and 0 is false.
                    this.chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["qtaqfl_com"]));
                    this.txt_gfbh.Text = Utilities.ToString2(dt.Rows[0]["gfbh"]);
                    this.txt_gfmc.Text = Utilities.ToString2(dt.Rows[0]["gfmc"]);
                    this.txt_wftwh.Text = Utilities.ToString2(dt.Rows[0]["wftwh"]);
                }
                else
                {
                    // An opinion from another specialty clears every radio and the checkbox, but
                    // still shows its regulation number, name and clause text.
                    foreach (Control item in this.panel1.Controls)
                    {
                        if (item is RadioButton)
                        {
                            RadioButton rdo = item as RadioButton;
                            rdo.Checked = false;
                        }
                    }

                    this.chk_sfAqyh.Checked = false;
                    this.txt_gfbh.Text = Utilities.ToString2(dt.Rows[0]["gfbh"]);
                    this.txt_gfmc.Text = Utilities.ToString2(dt.Rows[0]["gfmc"]);
                    this.txt_wftwh.Text = Utilities.ToString2(dt.Rows[0]["wftwh"]);
                }
                // The category drop-down is disabled for three cases: an opinion whose specialty
                // is Xmsczy.消防; a 人防 review, where _sczy_com is the number of Xmsczy.人防 followed
                // by the opinion's specialty code; or project type LJ.
                if (((dt.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Common.Xmsczy.消防).ToString()) || (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com)) || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Text = string.Empty;
                    this.ddl_yjfl.Enabled = false;
                }
                else
                {
                    // Otherwise the templates are loaded for the current specialty and the
                    // opinion's category, bound to the list, and the stored qtfl_com is selected.
                    DataTable qtyjmb = WebDAL.Retrieve_Yjmx(_sczy_com, Utilities.ToString2(dt.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                    this.ddl_yjfl.Enabled = true;
                    BindCombox(this.ddl_yjfl, qtyjmb, true);
                    this.ddl_yjfl.SelectedValue = Utilities.ToString2(dt.Rows[0]["qtfl_com"]);
                }
                if ((Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com) || (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["xmsczy_com"]) == _sczy_com) || (dt.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Common.Xmsczy.消防).ToString()) || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.btn_Save.Visible = false;
                }
                else
                {
                    this.btn_Save.Visible = false;
                }

                // Runs after the radios were set from the record. The three regulation boxes are
                // editable unless radioButton3 is checked.
                if (this.radioButton3.Checked)
                {
                    this.txt_gfbh.Enabled = false;
                    this.txt_gfmc.Enabled = false;
                    this.txt_wftwh.Enabled = false;
                }
                else
                {
                    this.txt_gfbh.Enabled = true;
                    this.txt_gfmc.Enabled = true;
                    this.txt_wftwh.Enabled = true;
                }

                // sfjryjs is an integer flag. Nonzero checks the box.
                this.chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dt.Rows[0]["sfjryjs"]));
                this.txt_Scyj.Text = Utilities.ToString2(dt.Rows[0]["scyj"]);

            }
            else
            {
                // Defaults for a new opinion: safety unchecked, sfjryjs checked, radioButton3
                // selected, and templates loaded for category "qzxtw".
                this.chk_sfAqyh.Checked = false;
                this.chk_sfjryjs.Checked = true;
                this.radioButton3.Checked = true;

                DataTable qtyjmb = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
                this.ddl_yjfl.Enabled = true;
                BindCombox(this.ddl_yjfl, qtyjmb, true);

                // Compares only the first character of _sczy_com with the number of Xmsczy.人防, so
                // _sczy_com must be non-empty for Substring(0, 1).
                if (_sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString() || _sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Enabled = false;
                }

                // radioButton3 was just set to checked, so this takes the branch that disables the
                // regulation boxes.
                if (this.radioButton3.Checked)
                {
                    this.txt_gfbh.Enabled = false;
                    this.txt_gfmc.Enabled = false;
                    this.txt_wftwh.Enabled = false;
                }
                else
                {
                    this.txt_gfbh.Enabled = true;
                    this.txt_gfmc.Enabled = true;
                    this.txt_wftwh.Enabled = true;
                }

                this.txt_Scyj.Text = string.Empty;
                this.btn_Save.Visible = false;
            }
            // Called at the end of both paths, after the fields are set.
            ShowSCYJForm();
        }


        #endregion

        #region 双击图纸

        private void advTree1_DoubleClick(object sender, EventArgs e)
        {
            // The floating opinion panel is hidden before any drawing is opened.
            panelFloat.Hide();

            //判断是图纸节点  还是专业节点
            Node node = ((AdvTree)sender).SelectedNode;
            if (node == null) return;


            // Every node in advTree1 is expected to carry a NodeTagObject. Any other Tag makes
            // this cast throw.
            NodeTagObject nodeTag = (NodeTagObject)node.Tag;

            // Specialty nodes group drawings and open nothing.
            if (nodeTag.NodeType == NodeType.专业节点) return;

            string FileId = nodeTag.BIMFaceFileId;
           

            // Both values are set before the extension test. For drawing nodes, node.Name has the
            // form "TzxxID|sclc".
            tzName = node.Text;
            tzIdAndSclc = node.Name;


            // The file extension picks the viewer, ignoring case: .pdf opens the PDF tab, .dwg and
            // .rvt open the CAD tab, and any other extension does nothing.
            if (node.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_PDF;//切换标签

                #region 图纸路径明确
                string tzPathFolder = Application.StartupPath + "\\WjTzFolder" + "\\" + _xmid + "\\" + _dtgcId;

                // The folder levels come from the tree ancestors. For a level-1 node under parent
                // Name "n", grandparent "g" and great-grandparent "gg", the result is ...\gg\g\n.
                // Deeper nodes start one ancestor higher.
                if (nodeTag.NodeLevel == 1)
                {
                    tzPathFolder = tzPathFolder + "\\" + node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Text + "\\" + node.Parent.Name;
                }
                else
                {
                    tzPathFolder = tzPathFolder + "\\" + node.Parent.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Name;
                }

                //文件全路径
                string TzFileName = Path.GetFileNameWithoutExtension(node.Text) + "(" + Utilities.ToString2((node.Name.Split('|'))[1]) + ")" + Path.GetExtension(node.Text);
                // For example, node "B.pdf" with Name "15|3" gives cached file "B(3).pdf".
                tzPath = tzPathFolder + "\\" + TzFileName;
                tzUrl = tzPathFolder;
                tzName = TzFileName;
                #endregion

                #region 下载图纸

                // For 勘察 drawings when _kcxmid is set, "\{_dtgcId}\{great-grandparent text}" is
                // removed from both folder and path. For example, with _dtgcId "5" and
                // great-grandparent "A", "...\WjTzFolder\10\5\A\勘察\L\B(3).pdf" becomes
                // "...\WjTzFolder\10\勘察\L\B(3).pdf".
                if (tzPath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
                {
                    tzPathFolder = tzPathFolder.Replace("\\" + _dtgcId + "\\" + node.Parent.Parent.Parent.Text, "");
                    tzPath = tzPath.Replace("\\" + _dtgcId + "\\" + node.Parent.Parent.Parent.Text, "");
                }
               
                //打开前先删除打开失败的文档
                if (File.Exists(tzPath))
                {
                    try
                    {
                        long fileLength;
                        // The file's length is read through a stream. A zero-length file is
                        // deleted so that the download step below fetches it again.
                        FileStream fs = File.OpenRead(tzPath); fileLength = fs.Length; fs.Close();
                        if (fileLength == 0)
                        {
                            File.Delete(tzPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // If the cached file cannot be read, a message is shown and the whole open
                        // is abandoned.
                        MessageBoxEx.Show("文件读取失败！" + ex.Message);
                        return;
                    }
                }

                if (!File.Exists(tzPath))
                {
                    // The server file name TzNewFileName is looked up by id and round. This
                    // assumes ReadTzxx returns at least one row.
                    List<IDataItem> lstDataitem = new List<IDataItem>();
                    DataUtility.AddDataItem(lstDataitem, "TzxxID", Utilities.ToString2((tzIdAndSclc.Split('|'))[0]));
                    DataUtility.AddDataItem(lstDataitem, "sclc", Utilities.ToString2((tzIdAndSclc.Split('|'))[1]));
                    DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem))).ResultObject;

                    tzServerName = dt.Rows[0]["TzNewFileName"].ToString();
                    // tzHasAnnot is set to true when the node's image Tag is "1". It is never
                    // reset to false here.
                    if (Utilities.ToString2(node.Image.Tag) == "1") { tzHasAnnot = true; }
                    if (!Directory.Exists(tzPathFolder)) { Directory.CreateDirectory(tzPathFolder); }

                    DownFile(_xmid, dt.Rows[0]["TzNewFileName"].ToString(), tzPath);
                    Thread.Sleep(1000);//稍等片刻，才不会有错误
                }

                #endregion

                #region 播放PDF图纸和批注    使用线程               
                // A new worker is created on every double-click, with DoWork and
                // RunWorkerCompleted attached. Because the worker is new, IsBusy is false and the
                // branch below always runs.
                this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
                this.backgroundWorker.WorkerSupportsCancellation = true;
                this.backgroundWorker.WorkerReportsProgress = true;
                this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
                this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);

                if (!this.backgroundWorker.IsBusy)
                {
                    // The work starts before the modal progress form opens. FrmProcess receives
                    // the worker, and ShowDialog blocks this handler until that form closes. Its
                    // result is not used.
                    this.backgroundWorker.RunWorkerAsync();//开始执行后台操作   
                    frmProcess = new FrmProcess(this.backgroundWorker, true);//传递后台操作参数   
                    DialogResult result = frmProcess.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                    }
                }
                #endregion
            }
            else if (node.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) || node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                tabControl_TZ.SelectedTab = tabPage_CAD;//切换标签

                #region 播放CAD图纸
                // Translation status routes the node: "success" (any case) opens the viewer,
                // "failed" reports an error, and any other value starts GetFileTranslateStatus. A
                // null status throws in ToLower and is caught below as a general error.
                string fts = nodeTag.BIMFaceFileTranslateStatus;

                try
                {
                    if (fts.ToLower() == "success")//转换成功
                    {
                        #region 创建标签页
                        // The BIMFACE file id is the key passed to CreateTabAndLoadWebBrowser.
                        string uniqueKey = FileId;
                        CreateTabAndLoadWebBrowser(uniqueKey);
                        #endregion
                    }
                    else if (fts.ToLower() == "failed")
                    {
                        MessageBox.Show("模型转换失败。暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        #region 文件转换中，开启线程，刷新状态
                        GetFileTranslateStatus(FileId);
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("查看图纸发生异常，暂时无法查看。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SGTSC.Common.Log.LogUtils.Error("查看图纸发生异常，暂时无法查看。" + ex);
                }
                #endregion

            }
            else
            {

            }

        }

        #endregion

        #region 填充批注
        /// <summary>
        /// 填充批注
        /// </summary>
        /// <param name="tzId">图纸ID</param>
        public void FillAnnot(string tzId, string sclc_com)
        {
            // The drawing record is read by id and round. With no row, no annotation is added.
            List<IDataItem> lstDataitem = new List<IDataItem>();
            DataUtility.AddDataItem(lstDataitem, "TzxxID", tzId);
            DataUtility.AddDataItem(lstDataitem, "sclc", sclc_com);
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem))).ResultObject;

            if (dt.Rows.Count > 0)
            {
                string strTemp = string.Empty;
                // Picks the annotation column. A "技术审查文件" record uses AnnotXML. For other records:
                // 人防 review uses mfsc_AnnotXML_{_scrsf}; 消防 uses xfsc_AnnotXML_{_scrsf}; the own
                // specialty or LJ uses AnnotXML_{_scrsf}; linked drawings use AnnotXML. For
                // example, _scrsf "1" on an own-specialty drawing reads AnnotXML_1.
                if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    strTemp = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                }
                else
                {

                    if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com) //人防
                    {
                        strTemp = Utilities.ToString2(dt.Rows[0]["mfsc_AnnotXML_" + _scrsf]);
                    }
                    else if (_sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString())//消防
                    {
                        strTemp = Utilities.ToString2(dt.Rows[0]["xfsc_AnnotXML_" + _scrsf]);
                    }
                    else if (Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com || _gclb_com == Common.GclbType.LJ.ToString()) //本专业的图纸
                    {
                        strTemp = Utilities.ToString2(dt.Rows[0]["AnnotXML_" + _scrsf]);
                    }
                    else//关联图纸
                    {
                        if (strTemp == string.Empty)
                        {
                            strTemp = Utilities.ToString2(dt.Rows[0]["AnnotXML"]);
                        }
                    }
                }
                // 添加批注
                this.axAnyPDFActiveX1.AddAnnot(3, strTemp, "");
            }

        }
        #endregion

        #region 设置审查
        /// <summary>
        /// The toolbar button and the context-menu item both run SetCheck.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }

        private void ToolSmCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }

        /// <summary>
        /// 审查确认图纸
        /// </summary>
        public void SetCheck()
        {
            // Only a selected node whose Tag text contains '|' counts as a drawing. A drawing from
            // a past round is rejected next, e.g. Name "15|2" while _sclc_com is 3.
            Node node = this.advTree1.SelectedNode;
            if (node == null || !Utilities.ToString2(node.Tag).Contains("|"))//非图纸节点
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            else if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]) &&
                node.Name.Split('|')[1] != this._sclc_com.ToString())//往期图纸
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }

            // Here node.Name is "TzxxID|sclc", e.g. "15|3" gives tzxxid "15" and sclc 3.
            string tzxxid = node.Name.Split('|')[0];
            int sclc = Utilities.ToInt32(node.Name.Split('|')[1]);


            List<IDataItem> lstDataitem = new List<IDataItem>();
            DataUtility.AddDataItem(lstDataitem, "TzxxID", tzxxid);
            DataUtility.AddDataItem(lstDataitem, "sclc", sclc.ToString());
            // Rows[0] below assumes the drawing record exists.
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem))).ResultObject;


            //技审文件审图情况
            if ((Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com) && (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com) && (_sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()) && (_gclb_com != Common.GclbType.LJ.ToString()) && (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件"))
            {
                // Rejected only when all five tests hold: another specialty's drawing, no 人防
                // composite match, user not 消防, project not LJ, and record not "技术审查文件".
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }

            List<IDataItem> lstDataitem2 = new List<IDataItem>();
            // The flag columns carry a prefix for the review kind and end with _scrsf. For
            // example, a 消防 reviewer with _scrsf "2" writes xfsc_sfcy_2 = 1 and xfsc_cysj_2 = now.
            if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(lstDataitem2, "mfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstDataitem2, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)//消防
            {
                DataUtility.AddDataItem(lstDataitem2, "xfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstDataitem2, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(lstDataitem2, "sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstDataitem2, "cysj_" + _scrsf, DateTime.Now.ToString());
            }


            // A "技术审查文件" record replaces those items with the shared sfcy and cysj plus sfcy_0 and
            // cysj_0, whatever the specialty.
            if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                lstDataitem2.Clear();
                DataUtility.AddDataItem(lstDataitem2, "sfcy", "1");
                DataUtility.AddDataItem(lstDataitem2, "cysj", DateTime.Now.ToString());
                DataUtility.AddDataItem(lstDataitem2, "sfcy_0", "1");
                DataUtility.AddDataItem(lstDataitem2, "cysj_0", DateTime.Now.ToString());
            }

            // Double quotes in the JSON payload are turned into single quotes before it is sent.
            // DateTime.Now.ToString uses the current culture's format.
            SimpleResult result = WebDAL.UpdateTzxx(tzxxid, sclc, DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem2)).Replace("\"", "'"));
            if (result.ResultCode)
            {
                // After a successful update, the node icon changes to state 2, unless its image
                // Tag is already "1". SetTzzg sets state 1.
                if (Utilities.ToString2(node.Image.Tag) != "1" && !string.IsNullOrEmpty(node.Name))
                {
                    SetNodeImage(node.Name, 2);
                }
            }
        }
        #endregion

        #region 批注的增修删改
        private void btnAddYj_Click(object sender, EventArgs e)
        {
            // The opinion-entry dialog gets this control's project, round, specialty and reviewer
            // context. The opinion list reloads only when the dialog returns OK.
            frmYjtx frmyj = new frmYjtx(this._dtgcId, this._gclb_com, this._sclc_com, this._sczy_com, this._scjlbID, this._scrsf);
            frmyj.StartPosition = FormStartPosition.CenterScreen;
            if (frmyj.ShowDialog() == DialogResult.OK)
            {
                this.LoadYjxx();
            }
        }

        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            // Starts a drawing-free opinion. It closes the PDF, clears the current drawing key,
            // sets panelFloat.Tag to "|" with both parts empty, and resets the form through
            // ShowScyj.
            axAnyPDFActiveX1.CloseFile(-1);
            tzIdAndSclc = string.Empty;
            panelFloat.Tag = "|";
            ShowScyj("-1");
        }

        private void btnDelYj_Click(object sender, EventArgs e)
        {
            if (this.dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            // The opinion id is read from the first column of the current row.
            string pszScyjbID = Utilities.ToString2(this.dataGridViewX1.CurrentRow.Cells[0].Value);
            if (string.IsNullOrEmpty(pszScyjbID))
            {
                return;
            }

            // An opinion with a UniqueName is tied to a PDF annotation, so it is refused here and
            // must be deleted on the drawing.
            String tzUniqueName = Utilities.ToString2(WebDAL.ReadScyjbBYScyjbID(pszScyjbID).ResultObject.Rows[0]["UniqueName"]);

            if (!string.IsNullOrEmpty(tzUniqueName))
            {
                MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }

            List<IDataItem> lstDataitem = new List<IDataItem>();
            DataUtility.AddDataItem(lstDataitem, "scyjbID", pszScyjbID);
            if (string.IsNullOrEmpty(pszScyjbID))
            {
                return;
            }


            // On success the list is reloaded. On failure the server's message is shown.
            SimpleResult result = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem)));
            if (result.ResultCode)
            {
                MessageBoxEx.Show("删除成功");
                this.LoadYjxx();
            }
            else
            {
                MessageBoxEx.Show("删除失败" + result.ResultMessage);
            }
        }
        #endregion

        #region 双屏PDF切屏
        /// <summary>
        /// The toolbar button and the context-menu item both run SetSplitScreen.
        /// </summary>
        private void btnSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }

        private void ToolSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }


        /// <summary>
        /// PDF图纸双屏设置分屏
        /// </summary>
        public void SetSplitScreen()
        {

            // Builds the same cache path as advTree1_DoubleClick, but from the selected node.
            string tzPathFolder = Application.StartupPath + "\\WjTzFolder" + "\\" + _xmid + "\\" + _dtgcId;
            Node node = new Node();
            //审核图纸
            node = this.advTree1.SelectedNode;
            // A node without the expected ancestors, or a Tag that is not a NodeTagObject, throws
            // here. That is reported as "no drawing selected".
            try
            {
                // NodeLevel 1 uses the same ancestor layout as the double-click handler.
                if (((NodeTagObject)node.Tag).NodeLevel == 1)
                {
                    // A null SelectedNode also throws inside this try and gets the same message.
                    tzPathFolder = tzPathFolder + "\\" + node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Text + "\\" + node.Parent.Name;
                }
                else
                {
                    tzPathFolder = tzPathFolder + "\\" + node.Parent.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Name;
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
            }


            // The cached name is "name(round).ext", taken from the second part of node.Name.
            string TzFileName = Path.GetFileNameWithoutExtension(node.Text) + "(" + Utilities.ToString2((node.Name.Split('|'))[1]) + ")" + Path.GetExtension(node.Text);
            string filePath = tzPathFolder + "\\" + TzFileName;
            // Same 勘察 adjustment as the double-click handler, applied only to the file path.
            if (filePath.Contains(@"\勘察\") && !string.IsNullOrEmpty(_kcxmid))
            {
                filePath = filePath.Replace("\\" + _dtgcId + "\\" + node.Parent.Parent.Parent.Text, "");
            }

            // The window is shown modeless, so the main control stays usable while it is open.
            SplitScreen_Azt frmSplitScreen = new SplitScreen_Azt(filePath);

            frmSplitScreen.Show();
        }
        #endregion

        #region 设置通过
        /// <summary>
        /// The context-menu item runs SetTzzg.
        /// </summary>
        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }

        /// <summary>
        /// 设置图纸通过
        /// </summary>
        public void SetTzzg()
        {
            // Same guards as SetCheck: the node must be a drawing of the current round and of the
            // reviewer's own specialty.
            Node node = this.advTree1.SelectedNode;
            if (node == null || !Utilities.ToString2(node.Tag).Contains("|"))//非图纸节点
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }
            else if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]) &&
                node.Name.Split('|')[1] != this._sclc_com.ToString())//往期图纸
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }

            string tzxxid = node.Name.Split('|')[0];
            int sclc = Utilities.ToInt32(node.Name.Split('|')[1]);


            List<IDataItem> lstDataitem = new List<IDataItem>();
            DataUtility.AddDataItem(lstDataitem, "TzxxID", tzxxid);
            DataUtility.AddDataItem(lstDataitem, "sclc", sclc.ToString());
            DataTable dt = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem))).ResultObject;



            //技审文件审图情况
            if ((Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com) && (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) != _sczy_com)
                && (_sczy_com != Utilities.ToInt32(Common.Xmsczy.消防).ToString()) && (_gclb_com != Common.GclbType.LJ.ToString()) && (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) != "技术审查文件"))
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }

            List<IDataItem> lstDataitem2 = new List<IDataItem>();
            // Writes only the pass flag: mfsc_Sfzg_, xfsc_Sfzg_ or Sfzg_, followed by _scrsf. No
            // time column is written.
            if (Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dt.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(lstDataitem2, "mfsc_Sfzg_" + _scrsf, "1");
            }
            else if (Utilities.ToInt32(Common.Xmsczy.消防).ToString() == _sczy_com)//消防
            {
                DataUtility.AddDataItem(lstDataitem2, "xfsc_Sfzg_" + _scrsf, "1");
            }
            else
            {
                DataUtility.AddDataItem(lstDataitem2, "Sfzg_" + _scrsf, "1");
            }

            // A "技术审查文件" record writes the shared Sfzg and Sfzg_0 instead.
            if (Utilities.ToString2(dt.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                lstDataitem2.Clear();
                DataUtility.AddDataItem(lstDataitem2, "Sfzg", "1");
                DataUtility.AddDataItem(lstDataitem2, "Sfzg_0", "1");
            }

            SimpleResult result = WebDAL.UpdateTzxx(tzxxid, sclc, DataUtility.ToJson(DataUtility.ToDataTable(lstDataitem2)).Replace("\"", "'"));
            if (result.ResultCode)
            {
                // Unlike SetCheck, state 1 is set whatever the node's current image Tag is.
                if (!string.IsNullOrEmpty(node.Name))
                {
                    SetNodeImage(node.Name, 1);
                }
            }
        }

        /// <summary>
        /// The context-menu item runs CancelTzzg.
        /// </summary>
        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }
        #endregion

    }
}
