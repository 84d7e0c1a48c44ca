/*
 * Lets a reviewer open drawing files picked in a tree, review and mark them, and edit opinions
 * tied to annotations on the drawing. Double-clicking a file node builds a local cache path from
 * _xmid, _dtgcId and ancestor node texts, downloads the file through WebDAL if it is absent, and
 * then runs a background worker behind a modal progress form. The resulting path, "id|round" key,
 * folder and file name are kept in shared fields. The review, rectify and cancel actions each
 * re-read the drawing record, check round and specialty, and write per-reviewer flag columns whose
 * names depend on _sczy_com and _scrsf, then recolour the node. Double-clicking an annotation
 * fills the floating panel and tags it "scyjbID|guid" so a later save knows which opinion and
 * annotation it belongs to.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using DevComponents.AdvTree;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.DotNetBar;
using static Minetro.Sczj.Common;


namespace Minetro.Sczj
{
    public partial class UC_WjtzSc : UserControl
    {
        //鼠标双击树节点打开图纸
        private void advTree1_DoubleClick(object sender, EventArgs e)
		{
			// Showing the plugin and hiding the floating opinion panel first means a panel left
			// over from an earlier annotation does not cover the newly opened drawing.
			axPDFDiffPlugin1.Visible = true;
			panelFloat.Visible = false;
			string urlPath = string.Empty;
			string fileName = string.Empty;
			nodeSelected = (sender as AdvTree).SelectedNode;
			// Base cache folder is startup directory\WjTzFolder\<_xmid>\<_dtgcId>; the deeper
			// segments are appended below from the node's ancestors.
			urlPath = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
            string tag = string.Empty;
			try
			{
                // Any exception from here on, such as a folder node with too few ancestors or a
                // Tag without '|', falls to the outer catch, which asks the user to choose a
                // drawing node.
                tag = Utilities.ToString2(nodeSelected.Tag);
                // A node whose text has no file extension is treated as a folder, so
                // double-clicking it does nothing.
                if (string.IsNullOrEmpty(Path.GetExtension(nodeSelected.Text)))
                {
                    return;//双击文件达标点返回
                }
                else
				{
                    // When the second '|' part of Tag is "1", the file sits one level higher, so
                    // the path uses great-grandparent text, grandparent text and the parent's
                    // Name. Otherwise each reference moves one level up. Example: Tag "x|1" with
                    // ancestors A > B > C gives ...\A\B\<C.Name>.
                    if (Utilities.ToString2(tag.Split('|')[1]) == "1")
                    {
                        urlPath = urlPath + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Text + "\\" + nodeSelected.Parent.Name;
                    }
                    else {
                        urlPath = urlPath + "\\" + nodeSelected.Parent.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Name;
                    }

					// The review round from the node Name is embedded in the local name, so each
					// round gets its own cached copy. For example, text "plan.pdf" with Name
					// "123|2" becomes "plan(2).pdf".
					fileName = Path.GetFileNameWithoutExtension(nodeSelected.Text) + "(" + Utilities.ToString2(nodeSelected.Name.Split('|')[1]) + ")" + Path.GetExtension(nodeSelected.Text);

					// These four fields hold the selected drawing's full path, "id|round" key,
					// folder and file name for use outside this handler.
					tzPath = urlPath + "\\" + fileName;
					tzIdAndSclc = (nodeSelected.Name);
					tzUrl = urlPath;
					tzName = fileName;

                    //如果是勘察并且勘察查看修改图查看，会走带工程名称的地址
                    if (tzPath.Contains("\\勘察\\")&&!string.IsNullOrEmpty(_kcxmid))
                    {
                        // Removing "\<_dtgcId>\<great-grandparent text>" from both the folder and
                        // the file path drops those two segments. Survey drawings with a survey
                        // project id are then cached directly under the project folder.
                        urlPath = urlPath.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text,"");
                        tzPath = tzPath.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text,"");
                    }
                    //校验文件是否可以正常打开
                    if (File.Exists(tzPath))
                    {
                        // A zero-length file is deleted, so the download block below fetches it
                        // again. A file that cannot be opened at all shows the error and stops
                        // here without downloading.
                        try
                        {
                            long b;
                            FileStream fs = File.OpenRead(tzPath);
                            b = fs.Length;
                            fs.Close();
                            if (b == 0)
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
					//文件不存在时下载
					if (!File.Exists(tzPath))
					{
						// Looks up the drawing record by id and round to get its server file name.
						// If the node image's Tag is "1", tzHasAnnot is set.
						List<IDataItem> lsttz = new List<IDataItem>();
						DataUtility.AddDataItem(lsttz, "TzxxID", Utilities.ToString2(tzIdAndSclc.Split('|')[0]));
						DataUtility.AddDataItem(lsttz, "sclc", Utilities.ToString2(tzIdAndSclc.Split('|')[1]));
						DataTable TzTable = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lsttz))).ResultObject;
						tzServerName = TzTable.Rows[0]["TzNewFileName"].ToString();
						if (Utilities.ToString2(nodeSelected.Image.Tag) == "1")
						{
                            tzHasAnnot = true;
						}
						// The folder must exist before DownFile writes tzPath inside it.
						if (!Directory.Exists(urlPath))
						{
							Directory.CreateDirectory(urlPath);
						}
					    
                             // DownFile receives the project id, server file name and local
                             // target. The UI thread then blocks for one second before the worker
                             // starts.
                             DownFile(_xmid, TzTable.Rows[0]["TzNewFileName"].ToString(), tzPath);
                             System.Threading.Thread.Sleep(1000);
                       
						
					}
					//第一次打开显示等待
					backgroundWorker = new BackgroundWorker();
					backgroundWorker.WorkerSupportsCancellation = true;
					backgroundWorker.WorkerReportsProgress = true;
					backgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
					backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
					if (!backgroundWorker.IsBusy)
					{
						backgroundWorker.RunWorkerAsync();
						frmProcess = new FrmProcess(backgroundWorker, true);
						DialogResult dialogResult = frmProcess.ShowDialog();
						if (dialogResult == DialogResult.OK)
						{

						}
					}
				}
			}
			catch (Exception)
			{
				MessageBoxEx.Show("请操作图纸节点！");
				return;
			}
		}

		//根据图纸ID和审查轮次获取批注

		public void FillAnnot(string tzId, string sclc_com)
        {
            // Imports the annotation XML for a drawing id and round, choosing the column by
            // reviewer. Technical review files use the shared AnnotXML. A 人防 reviewer whose
            // _sczy_com equals the 人防 code followed by the record's Sczy_code uses
            // mfsc_AnnotXML_<_scrsf>, and a 消防 reviewer uses xfsc_AnnotXML_<_scrsf>. A matching
            // specialty or project class LJ uses AnnotXML_<_scrsf>, and anyone else gets the
            // shared AnnotXML.
            List<IDataItem> lstWhere = new List<IDataItem>();
            DataUtility.AddDataItem(lstWhere, "TzxxID", tzId);
            DataUtility.AddDataItem(lstWhere, "sclc", sclc_com);
            DataTable tzTable = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstWhere))).ResultObject;
            // If no record is found, ImportAnnot is not called.
            if (tzTable.Rows.Count > 0)
            {
                string tzAnnotxml = string.Empty;
                if (Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) == "技术审查文件")
                {
                    tzAnnotxml = Utilities.ToString2(tzTable.Rows[0]["AnnotXML"]);
                }
                else {
                    // This is string concatenation, not addition. If the 人防 code were 5 and
                    // Sczy_code "2", _sczy_com would have to be "52" to match.
                    if (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) == this._sczy_com)
                    {
                        tzAnnotxml = Utilities.ToString2(tzTable.Rows[0]["mfsc_AnnotXML_" + this._scrsf]);
                    }
                    else if (this._sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString())
                    {
                        tzAnnotxml = Utilities.ToString2(tzTable.Rows[0]["xfsc_AnnotXML_" + this._scrsf]);
                    }
                    else if (Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) == this._sczy_com || this._gclb_com == GclbType.LJ.ToString())
                    {
                        tzAnnotxml = Utilities.ToString2(tzTable.Rows[0]["AnnotXML_" + this._scrsf]);
                    }
                    else
                    {
                        if (tzAnnotxml == string.Empty)
                        {
                            tzAnnotxml = Utilities.ToString2(tzTable.Rows[0]["AnnotXML"]);
                        }
                    }
                }
                axPDFDiffPlugin1.ImportAnnot(tzAnnotxml);
            }
        }

        //审查
        private void btnCheck_Click(object sender, EventArgs e)
		{
			// The toolbar button and the context menu item both go through SetCheck.
			SetCheck();
		}
        //审查
        private void ToolSmCheck_Click(object sender, EventArgs e)
        {
            SetCheck();
        }
        

		#region 审查按钮
		public void SetCheck()
		{
			// Marks the selected drawing as reviewed by this reviewer: the sfcy flag is set to "1"
			// and cysj to the current time. Nodes whose Tag has no '|' are rejected as non-drawing
			// nodes.
			Node nodeSelected = this.advTree1.SelectedNode;
			if (!Utilities.ToString2(nodeSelected.Tag).Contains("|"))
			{
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
			}
			#region 是否选中当前审查轮次
			// Node Name is "id|round". A drawing from another round is refused, for example Name
			// "77|2" while _sclc_com is 3. An empty Name or empty round part skips this check.
			if (!string.IsNullOrEmpty(nodeSelected.Name) && !string.IsNullOrEmpty(nodeSelected.Name.Split('|')[1]) && nodeSelected.Name.Split('|')[1] != this._sclc_com.ToString())
			{
				MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
				return;
			}
			#endregion
			//TzxxId和审查轮次
			string tzId = nodeSelected.Name.Split('|')[0];
			int sclc_com = Utilities.ToInt32(nodeSelected.Name.Split('|')[1]);

			#region 是否选中本专业
			List<IDataItem> lstWhere = new List<IDataItem>();
			DataUtility.AddDataItem(lstWhere, "TzxxID", tzId);
			DataUtility.AddDataItem(lstWhere, "sclc", sclc_com.ToString());
			DataTable tzTable = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstWhere))).ResultObject;
            // Proceeds only when one of these holds: the record's specialty equals _sczy_com, its
            // 人防-prefixed form equals it, the reviewer is 消防, the project class is LJ, or the file
            // is a technical review file. SetTzzg and CancelTzzg use the same guard.
            if (Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) != "技术审查文件")
			{
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
			}
			#endregion
			//sfcy和cysj
			List<IDataItem> lstTz = new List<IDataItem>();
            // The column prefix is mfsc_ for 人防 reviewers, xfsc_ for 消防 and none otherwise, always
            // suffixed with _scrsf. The time is written with the current culture's default format.
            if (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) == this._sczy_com) {
                DataUtility.AddDataItem(lstTz, "mfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstTz, "mfsc_cysj_" + _scrsf, System.DateTime.Now.ToString());
            }
            else if (Utilities.ToInt32(Xmsczy.消防).ToString() == this._sczy_com) {
                DataUtility.AddDataItem(lstTz, "xfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstTz, "xfsc_cysj_" + _scrsf, System.DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(lstTz, "sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(lstTz, "cysj_" + _scrsf, System.DateTime.Now.ToString());
            }
            // Technical review files drop the per-reviewer columns and set the shared sfcy/cysj
            // plus the _0 columns instead.
            if (Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) == "技术审查文件") {
                lstTz.Clear();
                DataUtility.AddDataItem(lstTz, "sfcy", "1");
                DataUtility.AddDataItem(lstTz, "cysj", System.DateTime.Now.ToString());
                DataUtility.AddDataItem(lstTz, "sfcy_0", "1");
                DataUtility.AddDataItem(lstTz, "cysj_0", System.DateTime.Now.ToString());
            }
            // Double quotes in the JSON are replaced with single quotes before sending. A failed
            // update shows nothing and leaves the node as it was.
            if (WebDAL.UpdateTzxx(tzId, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(lstTz)).Replace("\"", "'"))
				    .ResultCode)
			{
				if (Utilities.ToString2(nodeSelected.Image.Tag) != "1" && !string.IsNullOrEmpty(nodeSelected.Name))
				{
					//图纸节点图片1,树节点变红
					SetNodeImage(nodeSelected.Name, 2);
				}
			}
		}
		#endregion

		#region 添加意见
		//添加意见/返回提资
		private void btnAddYj_Click(object sender, EventArgs e)
		{
			// Opens the opinion entry dialog with the current building, class, round, specialty,
			// review record id and reviewer. The opinion list is reloaded only when the dialog
			// returns OK.
			frmYjtx frm = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, this._scrsf);
			frm.StartPosition = FormStartPosition.CenterScreen;
			if (frm.ShowDialog() == DialogResult.OK)
			{
				//加载意见
				LoadYjxx();
			}
		}
		#endregion

		#region 批注
		//批注
		private void btnAddscyj_Click(object sender, EventArgs e)
		{
			// Closes the drawing and clears tzIdAndSclc, so the opinion entered next is not tied
			// to a drawing. A panel Tag of "|" means both the opinion id and the annotation guid
			// are empty in the "scyjbID|guid" format. The panel is then centred over the plugin.
			axPDFDiffPlugin1.CloseWindow();
			tzIdAndSclc = string.Empty;
			panelFloat.Tag = "|";
			ShowScyj("-1");
			panelFloat.Location = new Point((axPDFDiffPlugin1.Width - panelFloat.Width) / 2, (axPDFDiffPlugin1.Height - panelFloat.Height) / 2);
		}
		#endregion

		#region 删除问题
		//删除问题
		private void btnDelYj_Click(object sender, EventArgs e)
		{
			if (dataGridViewX1.CurrentRow == null)
			{
				return;
			}
			// The first grid column holds the opinion id, and an empty id does nothing.
			string scyjbId = Utilities.ToString2(dataGridViewX1.CurrentRow.Cells[0].Value);
			if (string.IsNullOrEmpty(scyjbId))
			{
				return;
			}
			// An opinion with a non-empty UniqueName belongs to an annotation and can only be
			// removed from the opened drawing, so deletion is refused here.
			string uniqueName = Utilities.ToString2(WebDAL.ReadScyjbBYScyjbID(scyjbId).ResultObject.Rows[0]["UniqueName"]);
			if (!string.IsNullOrEmpty(uniqueName))
			{
				MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
				return;
			}

			List<IDataItem> lstindex = new List<IDataItem>();
			DataUtility.AddDataItem(lstindex, "scyjbID", scyjbId);
			if (string.IsNullOrEmpty(scyjbId))
			{
				return;
			}
			// Deletes by opinion id. On success the opinion list is reloaded; on failure the
			// server message is shown.
			SimpleResult sr = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(lstindex)));
			if (sr.ResultCode)
			{
				MessageBoxEx.Show("删除成功");
				LoadYjxx();
			}
			else
			{
				MessageBoxEx.Show("删除失败" + sr.ResultMessage);
			}
		}
		#endregion

		#region 分屏
		//分屏
		private void btnSplitScreen_Click(object sender, EventArgs e)
		{
			// The button and the menu item both open the split screen.
			SetSplitScreen();
		}
        //分屏
        private void ToolSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }

		public void SetSplitScreen()
		{
			// Builds the same local path as the double-click handler but never downloads. The path
			// is handed to a new SplitScreen window whether or not the file exists.
			string urlPath = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
			string fileName = string.Empty;
			Node nodeSelected = new Node();
			nodeSelected = this.advTree1.SelectedNode;
			try
			{
                //新开发平台修改文件路径判断
                if (Utilities.ToString2(Utilities.ToString2(nodeSelected.Tag).Split('|')[1]) == "1")
                {
                    urlPath = urlPath + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Text + "\\" + nodeSelected.Parent.Name;
                }
                else {
                    urlPath = urlPath + "\\" + nodeSelected.Parent.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Parent.Text + "\\" + nodeSelected.Parent.Parent.Name;
                }
            }
            catch (Exception)
			{
				MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
			}
			fileName = Path.GetFileNameWithoutExtension(nodeSelected.Text) + "(" + Utilities.ToString2(nodeSelected.Name.Split('|')[1]) + ")" + Path.GetExtension(nodeSelected.Text);

			string _tzPath = urlPath + "\\" + fileName;
			// Only the file path is shortened for survey drawings here, the same way as in the
			// double-click handler.
			if (_tzPath.Contains("\\勘察\\") && !string.IsNullOrEmpty(_kcxmid))
			{
				_tzPath = _tzPath.Replace("\\" + _dtgcId + "\\" + nodeSelected.Parent.Parent.Parent.Text, "");
			}
			SplitScreen s = new SplitScreen(_tzPath);
			s.Show();
		}
		#endregion

		#region 整改
		//整改
		private void ToolZg_Click(object sender, EventArgs e)
		{
			// Rectification goes through SetTzzg.
			SetTzzg();
        }
        public void SetTzzg()
		{
			// Marks the selected drawing as rectified (Sfzg = "1") for this reviewer, after the
			// same node, round and specialty checks as SetCheck.
			Node nodeSelected = this.advTree1.SelectedNode;
			if (!Utilities.ToString2(nodeSelected.Tag).Contains("|"))
			{
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
			}
			#region 是否选中当前审查轮次
			if (!string.IsNullOrEmpty(nodeSelected.Name) && !string.IsNullOrEmpty(nodeSelected.Name.Split('|')[1]) && nodeSelected.Name.Split('|')[1] != this._sclc_com.ToString())
			{
				MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
				return;
			}
			#endregion
			//TzxxId和审查轮次
			string tzId = nodeSelected.Name.Split('|')[0];
			int sclc_com = Utilities.ToInt32(nodeSelected.Name.Split('|')[1]);

			#region 是否选中本专业
			List<IDataItem> lstWhere = new List<IDataItem>();
			DataUtility.AddDataItem(lstWhere, "TzxxID", tzId);
			DataUtility.AddDataItem(lstWhere, "sclc", sclc_com.ToString());
			DataTable tzTable = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstWhere))).ResultObject;
			if (Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) != "技术审查文件")
			{
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
				return;
			}
			#endregion
			List<IDataItem> lstTz = new List<IDataItem>();
            // Column choice mirrors SetCheck: mfsc_ for 人防, xfsc_ for 消防, otherwise no prefix,
            // suffixed with _scrsf. Technical review files set the shared Sfzg and Sfzg_0 instead.
            if (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) == this._sczy_com)
			{
				DataUtility.AddDataItem(lstTz, "mfsc_Sfzg_" + this._scrsf, "1");
			}
			else if (Utilities.ToInt32(Xmsczy.消防).ToString() == this._sczy_com)
			{
				DataUtility.AddDataItem(lstTz, "xfsc_Sfzg_" + this._scrsf, "1");
			}
			else
			{
				DataUtility.AddDataItem(lstTz, "Sfzg_" + this._scrsf, "1");
            }
            if (Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                lstTz.Clear();
                DataUtility.AddDataItem(lstTz, "Sfzg", "1");
                DataUtility.AddDataItem(lstTz, "Sfzg_0", "1");
            }
			// On success the node image is changed whatever its current image Tag, unlike
			// SetCheck, which leaves nodes whose image Tag is "1" alone.
			if (WebDAL.UpdateTzxx(tzId, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(lstTz)).Replace("\"", "'"))
					.ResultCode)
			{
				if (!string.IsNullOrEmpty(nodeSelected.Name))
				{
					//图纸节点图片2,树节点变绿
					SetNodeImage(nodeSelected.Name,1);
				}
			}
		}
		#endregion

		#region 取消整改
		//取消整改
		private void ToolQxZg_Click(object sender, EventArgs e)
		{
			CancelTzzg();
        }
        public void CancelTzzg()
		{
			// Closes the drawing first, then undoes rectification. Unlike SetCheck and SetTzzg,
			// this also checks for no selected node.
			axPDFDiffPlugin1.CloseWindow();
			Node nodeSelected = this.advTree1.SelectedNode;
			if (nodeSelected == null || !Utilities.ToString2(nodeSelected.Tag).Contains("|"))
			{
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
			}
			#region 是否选中当前审查轮次
			if (!string.IsNullOrEmpty(nodeSelected.Name) && !string.IsNullOrEmpty(nodeSelected.Name.Split('|')[1]) && nodeSelected.Name.Split('|')[1] != this._sclc_com.ToString())
			{
				MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
				return;
			}
			#endregion
			//TzxxId和审查轮次
			string tzId = nodeSelected.Name.Split('|')[0];
			int sclc_com = Utilities.ToInt32(nodeSelected.Name.Split('|')[1]);

			#region 是否选中本专业
			List<IDataItem> lstWhere = new List<IDataItem>();
			DataUtility.AddDataItem(lstWhere, "TzxxID", tzId);
			DataUtility.AddDataItem(lstWhere, "sclc", sclc_com.ToString());
			DataTable tzTable = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(lstWhere))).ResultObject;
			if (Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) != this._sczy_com && _sczy_com != Utilities.ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString()&&Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) != "技术审查文件")
			{
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
			}
            // Technical review files are refused here, after the specialty guard has already let
            // them pass.
            if (Utilities.ToString2(tzTable.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;
            }
			#endregion
			// Resets this reviewer's Sfzg to "0" and clears their annotation XML column, using the
			// same prefix rules as SetTzzg.
			List<IDataItem> lstTz = new List<IDataItem>();
            if (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(tzTable.Rows[0]["Sczy_code"]) == this._sczy_com)
			{
				DataUtility.AddDataItem(lstTz, "mfsc_Sfzg_" + this._scrsf, "0");
				DataUtility.AddDataItem(lstTz, "mfsc_AnnotXML_" + this._scrsf, string.Empty);
			}
			else if (Utilities.ToInt32(Xmsczy.消防).ToString() == this._sczy_com)
			{
				DataUtility.AddDataItem(lstTz, "xfsc_Sfzg_" + this._scrsf, "0");
				DataUtility.AddDataItem(lstTz, "xfsc_AnnotXML_" + this._scrsf, string.Empty);
			}
			else
			{
				DataUtility.AddDataItem(lstTz, "Sfzg_" + this._scrsf, "0");
				DataUtility.AddDataItem(lstTz, "AnnotXML_" + this._scrsf, string.Empty);
			}
			if (WebDAL.UpdateTzxx(tzId, sclc_com, DataUtility.ToJson(DataUtility.ToDataTable(lstTz)).Replace("\"", "'"))
					.ResultCode)
			{
				if (!string.IsNullOrEmpty(nodeSelected.Name))
				{
					SetNodeImage(nodeSelected.Name, 0);
				}
			}
			#region 删除问题
			// The reviewer's opinions for this drawing and round are deleted even if the flag
			// update above failed. The round is passed under the key scyjbh, and the opinion list
			// is reloaded only when the deletion succeeds.
			List<IDataItem> lstS = new List<IDataItem>();
			DataUtility.AddDataItem(lstS, "TzxxID", tzId);
			DataUtility.AddDataItem(lstS, "scyjbh", sclc_com.ToString());
			DataUtility.AddDataItem(lstS, "scr_sf", this._scrsf);
			SimpleResult srs = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(lstS)));
			if (srs.ResultCode)
			{
				LoadYjxx();
			}
			#endregion
		}
		#endregion

	

		public void Pro(int copy)
		{
		
		}

		//审查修改工程信息
		private void btnSaveXmxx_Click(object sender, EventArgs e)
		{
			// Writes the form's control values to the project record first. Only if that succeeds
			// is the jnmb item removed and the remaining values written to the building record.
			List<IDataItem> lst = GetControlValue();
			if (WebDAL.UpdateXmxx(_xmid, DataUtility.ToJson(DataUtility.ToDataTable(lst))).ResultCode)
			{
				lst.Remove(Bigdesk8.Data.DataUtility.GetDataItem(lst, "jnmb"));
                if (WebDAL.UpdateDtgcxx(_dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(lst))).ResultCode)
                {
                    MessageBoxEx.Show("信息更新成功！");
                }
                else {
                    MessageBoxEx.Show("单体信息更新失败！");
                }
				
				return;
			}
			else
			{
				MessageBoxEx.Show("项目信息更新失败！");
				return;
			}
		}

		#region 批注双击事件
		private void axPDFDiffPlugin1_OnDbClkAnnot(object sender, AxPDFPluginLib._IPDFDiffPluginEvents_OnDbClkAnnotEvent e)
		{
			// Runs GetTzIdAndSclc before anything else. The annotation rectangle is read before
			// the guid is checked.
			GetTzIdAndSclc();
			PDFPluginLib.CRectDataEx annotRect = axPDFDiffPlugin1.GetAnnotWindowRect(e.sGuid);
			
            if (string.IsNullOrEmpty(e.sGuid))
            {
                MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
				return;
            }
			
			activeAnnotGuid = e.sGuid;
			//获取该批注下是否存在意见
			DataTable pizhuTable = WebDAL.ReadScyjbBYUniqueName(_scrsf, e.sGuid).ResultObject;
            if (pizhuTable.Rows.Count <= 0) {
                //通过批次Id去查询。
                pizhuTable = WebDAL.ReadScyjbBYUniqueName(e.sGuid, _scrsf, _sczy_com).ResultObject;
            }
			if (pizhuTable.Rows.Count > 0)
			{
				// The panel is placed at the rectangle's centre, shifted 20 right and 62 down. For
				// example, left 100, right 300, top 50 and bottom 150 give Left 220 and Top 162.
				panelFloat.Left = annotRect.lLeft + (annotRect.lRight - annotRect.lLeft) / 2 + 20;
				panelFloat.Top = annotRect.lTop + (annotRect.lBottom - annotRect.lTop) / 2 + 62;
				panelFloat.Show();
				// Tag "scyjbID|guid" identifies the existing opinion and its annotation for a
				// later save.
				panelFloat.Tag = Utilities.ToString2(pizhuTable.Rows[0]["scyjbID"]) + "|" + e.sGuid;
				//遍历批注内容
				foreach (Control c in panel1.Controls)
				{
					if (c is RadioButton)
					{
						RadioButton rdo = c as RadioButton;
						if (Utilities.ToString2(rdo.Tag) == Utilities.ToString2(pizhuTable.Rows[0]["scyjfl_com"]))
						{
							rdo.Checked = true;
						}
					}
				}

				// A non-zero qtaqfl_com or sfjryjs value checks the matching box.
				chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(pizhuTable.Rows[0]["qtaqfl_com"]));
				// The dropdown is filled from the opinion's own specialty and category for the
				// current user type, then set to the stored text.
				DataTable dt = WebDAL.Retrieve_Yjmx(Utilities.ToString2(pizhuTable.Rows[0]["xmsczy_com"]), Utilities.ToString2(pizhuTable.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
				BindCombox(ddl_yjfl, dt, true);
				ddl_yjfl.Text = Utilities.ToString2(pizhuTable.Rows[0]["qtfl"]);
				this.txt_gfbh.Text = Utilities.ToString2(pizhuTable.Rows[0]["gfbh"]);
				this.txt_gfmc.Text = Utilities.ToString2(pizhuTable.Rows[0]["gfmc"]);
				this.txt_wftwh.Text = Utilities.ToString2(pizhuTable.Rows[0]["wftwh"]);
				// The opinion's own specialty may edit it. Code fields stay disabled while
				// radioButton3 is checked.
				if (Utilities.ToString2(pizhuTable.Rows[0]["xmsczy_com"]) == _sczy_com)
				{
					ddl_yjfl.Enabled = true;
					btn_Save.Visible = true;
					//如果选中无法查明，input不可编辑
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
				}
				else {
                    // 人防-prefixed, 消防 or LJ reviewers may still save, but every field stays
                    // locked. Any other reviewer cannot save.
                    if (Utilities.ToInt32(Xmsczy.人防).ToString() + Utilities.ToString2(pizhuTable.Rows[0]["xmsczy_com"]) == _sczy_com || _sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString())
                    {
                        btn_Save.Visible = true;
                        ddl_yjfl.Enabled = false;
                        txt_gfbh.Enabled = false;
                        txt_gfmc.Enabled = false;
                        txt_wftwh.Enabled = false;
                    }
                    else {
                        btn_Save.Visible = false;
                    }
					
				}

				this.chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(pizhuTable.Rows[0]["sfjryjs"]));
				this.txt_Scyj.Text = Utilities.ToString2(pizhuTable.Rows[0]["scyj"]);
			}
			else
			{
				panelFloat.Left = annotRect.lLeft + (annotRect.lRight - annotRect.lLeft) / 2 + 20;
				panelFloat.Top = annotRect.lTop + (annotRect.lBottom - annotRect.lTop) / 2 + 62;
				panelFloat.Show();
				// A new annotation gets Tag "|guid" with an empty opinion id, so a save creates a
				// new opinion. The defaults are: not a safety issue, included in the opinion
				// letter, and radioButton3 selected.
				panelFloat.Tag = "|" + e.sGuid;
				this.chk_sfAqyh.Checked = false;
				this.chk_sfjryjs.Checked = true;
				this.radioButton3.Checked = true;
                //取得批注下拉框数据（审查那边专业）
				DataTable dt = WebDAL.Retrieve_Yjmx(this._sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                this.ddl_yjfl.Enabled = true;
                BindCombox(this.ddl_yjfl, dt, true);
                // The dropdown is locked when the first character of _sczy_com equals the 人防 code,
                // for 消防 reviewers, or for LJ projects.
                if (this._sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Xmsczy.人防).ToString() || this._sczy_com == Utilities.ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString())
                {
                    this.ddl_yjfl.Enabled = false;
                }
                this.txt_gfbh.Enabled = false;
                this.txt_gfmc.Enabled = false;
                this.txt_wftwh.Enabled = false;
                this.txt_Scyj.Text = string.Empty;
                btn_Save.Visible = true;
			}
			//在图形界面上显示该infoWindow，将Panel遮出来，保存时能获取Panel的Tag的guid
			panelFloat.BringToFront();
		}
		#endregion
	}
}
