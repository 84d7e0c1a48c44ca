/*
 * Loads review opinions into two grids: one for the reviewer's own discipline and one for other
 * disciplines. A double-click on an opinion row opens its drawing. PDF drawings open from a local
 * folder, with their annotations loaded and the linked one located; BIM/CAD drawings open in a web
 * view, in edit mode for own-discipline rows and view mode for other-discipline rows. The PDF path
 * stores the drawing id, review round, folder, file name and a panelFloat.Tag of the form
 * "opinionId|annotationName" on the control, then calls ShowScyj to fill the opinion editor.
 * CalcaDiffTK turns a BIMFACE drawing comparison result into child nodes under a given tree node.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using AxAnyPDFActiveXLib;
using Bigdesk8;
using BIMFace.SDK.CSharp;
using BIMFace.SDK.CSharp.Common.Extensions;
using BIMFace.SDK.CSharp.Constants;
using ICSharpCode.SharpZipLib.Zip;
using OBDADEX.BLL.BIM;
using SGTSC.Common;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RENVONIX.SGTSC;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using RENVONIX.SGTSC.BIMFACE;
using BIMFace.SDK.CSharp.Entity.Response;
using PdfSharp.Pdf;
using WebServiceDAL = Minetro.Sczj.WebServiceDAL;
namespace Minetro.Sczj
{
	public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : UserControl
	{
		/// <summary>
		/// Fills both opinion grids with two service queries that differ only in the discipline
		/// scope argument ("本专业" for the own grid, "其他专业" for the other grid). Both queries use the
		/// current project, review round, discipline and reviewer identity.
		/// </summary>
		public void LoadYjxx()
		{
			// Column generation is switched off before binding, so only the columns already
			// defined on the grid are shown.
			this.dataGridViewX1.AutoGenerateColumns = false;
			DataTable value = this.WebDAL.Retrieve_ZjscYj2(this._dtgcId, this._sclc_com, this._sczy_com, this._scrsf, "施工图审查", "本专业", "CAD").ResultObject;
			// The own-discipline grid is rebound even when no rows come back, so an empty result
			// clears its earlier rows; the other-discipline grid below is always rebound.
			this.dataGridViewX1.DataSource = value;
			this.dataGridViewX2.AutoGenerateColumns = false;
			DataTable dataSource = this.WebDAL.Retrieve_ZjscYj2(this._dtgcId, this._sclc_com, this._sczy_com, this._scrsf, "施工图审查", "其他专业", "CAD").ResultObject;
			this.dataGridViewX2.DataSource = dataSource;
		}
		/// <summary>
		/// 计算图框bim比较差异点
		/// </summary>
		private void CalcaDiffTK(Node node_Child, long compareId, string diffResult)
		{
			//类型转换
			var calcDiffRes = diffResult.DeserializeJsonToObject<DrawingCompareDiffResponse>();
			// If the JSON cannot be read into a response object, no nodes are added.
			if (calcDiffRes != null)
			{
				// Only a response whose code is exactly "success" and which carries data produces
				// nodes; any other code leaves node_Child unchanged.
				if (calcDiffRes.Code == "success" && calcDiffRes.Data != null)
				{
					// The diff entries are split into three lists by comparing each entry's
					// DiffType string with the enum member name (add, modification, delete).
					List<BIMCompareDiffDetail> additions = new List<BIMCompareDiffDetail>();
					List<BIMCompareDiffDetail> modifications = new List<BIMCompareDiffDetail>();
					List<BIMCompareDiffDetail> deletions = new List<BIMCompareDiffDetail>();
					var datas = calcDiffRes.Data.Data;
					if (datas != null && datas.Length > 0)
					{
						// Entries are de-duplicated by element id, so an element that appears
						// twice as an addition yields one node. For example, diff ids [a, a, b]
						// give additions [a, b].
						additions = datas.Where(x => x.DiffType == ModelCompareDiffType.add.ToString()).Select(x => new BIMCompareDiffDetail
						{
							categoryName = "",
							elementId = x.Id,
							elementName = ""
						}).DistinctBy(x => x.elementId).ToList();
						modifications = datas.Where(x => x.DiffType == ModelCompareDiffType.modification.ToString()).Select(x => new BIMCompareDiffDetail
						{
							categoryName = "",
							elementId = x.Id,
							elementName = ""
						}).DistinctBy(x => x.elementId).ToList();
						deletions = datas.Where(x => x.DiffType == ModelCompareDiffType.delete.ToString()).Select(x => new BIMCompareDiffDetail
						{
							categoryName = "",
							elementId = x.Id,
							elementName = ""
						}).DistinctBy(x => x.elementId).ToList();
						//获取图框数据
						var res = new WebServiceDAL().GetDrawingCompareDatabagDiffResult(compareId);
						if (res.ResultCode)
						{
							if (!string.IsNullOrWhiteSpace(res.ResultObject))
							{
								//类型转换
								var dat = res.ResultObject.DeserializeJsonToObject<DrawingCompareDatabagDiffResult>();
								if (dat.Model != null)
								{
									// An empty or missing databag list skips that whole category,
									// even when the diff reported elements of that type.
									if (dat.Model.Additions != null && dat.Model.Additions.Count > 0)
									{
										// Nodes are appended in diff order: all additions first,
										// then modifications, then deletions.
										foreach (var item in additions)
										{
											var tk = dat.Model.Additions.Where(x => x.Id == item.elementId).FirstOrDefault();
											if (tk != null)
											{
												Node node_tk = new Node();
												node_tk.DragDropEnabled = false;
												node_tk.Name = item.elementId;
												// A real frame name of "unknown-name" and a missing
												// frame both get the same "未知图框" label.
												node_tk.Text = "【新增构件】" + (tk.Frame != null ? tk.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
												node_tk.TagString = string.Empty;
												node_tk.Tag = string.Empty;
												node_tk.Image = DataUtility.GetYjImage(20);
												// The NodeTagObject tag marks the node as a BIMFACE
												// review-opinion node; it replaces the empty tag set
												// just before.
												node_tk.Tag = new NodeTagObject() { NodeType = NodeType.BIMFACE审查意见 };
												node_Child.Nodes.Add(node_tk);
											}
										}
									}
									if (dat.Model.Modifications != null && dat.Model.Modifications.Count > 0)
									{
										foreach (var item in modifications)
										{
											var tk = dat.Model.Modifications.Where(x => x.Id == item.elementId).FirstOrDefault();
											if (tk != null)
											{
												Node node_tk = new Node();
												node_tk.DragDropEnabled = false;
												node_tk.Name = item.elementId;
												// Modified elements are labelled by their current
												// frame, whereas added and deleted elements use
												// Frame.
												node_tk.Text = "【修改构件】" + (tk.CurrentFrame != null ? tk.CurrentFrame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
												node_tk.TagString = string.Empty;
												node_tk.Tag = string.Empty;
												node_tk.Image = DataUtility.GetYjImage(20);
												node_tk.Tag = new NodeTagObject() { NodeType = NodeType.BIMFACE审查意见 };
												node_Child.Nodes.Add(node_tk);
											}
										}
									}
									if (dat.Model.Deletions != null && dat.Model.Deletions.Count > 0)
									{
										foreach (var item in deletions)
										{
											var tk = dat.Model.Deletions.Where(x => x.Id == item.elementId).FirstOrDefault();
											if (tk != null)
											{
												Node node_tk = new Node();
												node_tk.DragDropEnabled = false;
												node_tk.Name = item.elementId;
												node_tk.Text = "【删除构件】" + (tk.Frame != null ? tk.Frame.Name.ToString2().Replace("unknown-name", "未知图框") : "未知图框");
												node_tk.TagString = string.Empty;
												node_tk.Tag = string.Empty;
												node_tk.Image = DataUtility.GetYjImage(20);
												node_tk.Tag = new NodeTagObject() { NodeType = NodeType.BIMFACE审查意见 };
												node_Child.Nodes.Add(node_tk);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A double-click on the header row (index -1) is ignored.
			if (e.RowIndex == -1)
				return;
			string folderPath = "";
			string filePath = "";
			string fileName = "";
			DataGridViewCellCollection cells = this.dataGridViewX1.Rows[e.RowIndex].Cells;
			string scyjbId = cells["scyjbID"].Value.ToString();
			string typestr = cells["Tz_Type"].Value.ToString();
			// An empty drawing type is handled as a PDF. Any other value goes to the BIM/CAD web
			// view.
			if (typestr == "PDF" || typestr == string.Empty)
			{
				this.tabControl_TZ.SelectedTab = this.tabPage_PDF; 
				// Only the first returned row is used to build the local file location.
				DataTable dataTable = this.WebDAL.ReadTzxxByyjId(scyjbId).ResultObject;
				folderPath = Application.StartupPath + "\\WjTzFolder\\" + this._xmid + "\\" + this._dtgcId;
				// The review round is inserted before the extension, so "A1.pdf" in round 2
				// becomes "A1(2).pdf".
				fileName = Path.GetFileNameWithoutExtension(dataTable.Rows[0]["TzFileName"].ToString()) + "(" +dataTable.Rows[0]["sclc"].ToString()+ ")" + Path.GetExtension(dataTable.Rows[0]["TzFileName"].ToString());
				// The resulting path is StartupPath\WjTzFolder\project\dtgcId\TzFl\Sczy\Tzlb\file.
				folderPath = folderPath + "\\" + dataTable.Rows[0]["TzFl"].ToString() + "\\" + dataTable.Rows[0]["Sczy"].ToString() + "\\" + dataTable.Rows[0]["Tzlb"].ToString();
				filePath = filePath + folderPath + "\\" + fileName;
				if (string.IsNullOrEmpty(dataTable.Rows[0]["TzxxID"].ToString()))
				{
					this.tzIdAndSclc = string.Empty;
				}
				else
				{
					// Drawing id and round are kept as "id|round". This string is split again just
					// below to pass both parts to FillAnnot.
					this.tzIdAndSclc = dataTable.Rows[0]["TzxxID"].ToString() + "|" + dataTable.Rows[0]["sclc"].ToString();
				}
				this.tzUrl =   folderPath ;
				this.tzName = fileName;
				if (File.Exists(filePath))
				{ 
					this.axAnyPDFActiveX1.OpenFile(1, filePath, "", "");
					this.FillAnnot(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToString2(this.tzIdAndSclc.Split('|')[1]));
					string uniqueName = Utilities.ToString2(dataTable.Rows[0]["UniqueName"]);
					// After FillAnnot loads the stored annotations for this drawing and round, the
					// viewer jumps to the annotation whose name is stored on the opinion.
					this.axAnyPDFActiveX1.GotoAnnot(uniqueName, "1");
					// The floating panel's tag carries "opinionId|annotationName" so later
					// handlers can find the opinion and its annotation.
					this.panelFloat.Tag = scyjbId + "|" + uniqueName;
				}
				else
				{
					// When the file is not on disk, any open PDF is closed. The tag keeps an empty
					// annotation part, and the panel is centred over the viewer: a viewer 800 wide
					// with a 200-wide panel gives x = 300.
					this.axAnyPDFActiveX1.CloseFile(-1);
					this.panelFloat.Tag = scyjbId + "|";
					this.panelFloat.Location = new Point((this.axAnyPDFActiveX1.Width - this.panelFloat.Width) / 2, (this.axAnyPDFActiveX1.Height - this.panelFloat.Height) / 2);
				}
				// The opinion editor is filled whether or not the PDF file was found.
				this.ShowScyj(scyjbId);
			}
			else
			{
				this.tabControl_TZ.SelectedTab = this.tabPage_CAD;
				string bimFaceFileId = Utilities.ToString2(cells["BIMFaceFileId"].Value);
				string sclcName = Utilities.ToString2(cells["TzFileName"].Value);
				int dtgcId = Utilities.ToInt32(cells["dtgcID"].Value);
				int tzxxid = Utilities.ToInt32(cells["TzxxID"].Value);
				int sczycode = Utilities.ToInt32(cells["xmsczy_com"].Value);
				string scjlbid = Utilities.ToString2(cells["scjlbID"].Value);
				string scrsf = Utilities.ToString2(cells["scr_sf"].Value);
				string bimAnnotationCurrentState = Utilities.ToString2(cells["BIMAnnotationCurrentState"].Value);
				string bimAnnotationList = Utilities.ToString2(cells["BIMAnnotationList"].Value);
				string tzsczy=Utilities.ToString2(cells["TZ_Sczy_code"].Value);
				int sclc = Utilities.ToInt32(cells["sclc_com"].Value);
				// configSclc is 0 when the row belongs to the current review round and 1 for a
				// different round.
				int configSclc = sclc == _sclc_com ? 0 : 1;
				// Own-discipline rows open the BIM view with "Review"/"edit" and the "BZY" marker,
				// so the opinion can be edited there.
				this.ChangeTabAndLoadWebBrowser(bimFaceFileId, sclcName, this._xmid, dtgcId, tzxxid, sclc, configSclc, sczycode, Utilities.ToInt32(scjlbid), scrsf, Utilities.ToInt32(scyjbId), this._gclb_com, tzsczy, "BIM", "Review", "edit", "BZY", bimAnnotationCurrentState, bimAnnotationList);
			}
		}
		/// <summary>
		/// Works like dataGridViewX1_CellDoubleClick, but reads the other-discipline grid and opens
		/// BIM drawings read-only.
		/// </summary>
		private void dataGridViewX2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1)
				return;
			// Column names in the other-discipline grid carry this suffix, so each cell lookup
			// appends it to the same base names used by the first grid.
			string suffix = "_QTZY";
			string folderPath = "";
			string filePath = "";
			string fileName = "";
			DataGridViewCellCollection cells = this.dataGridViewX2.Rows[e.RowIndex].Cells;
			string scyjbId = cells["scyjbID" + suffix].Value.ToString();
			string typestr = cells["Tz_Type" + suffix].Value.ToString();
			if (typestr == "PDF" || typestr == string.Empty)
			{ 
				this.tabControl_TZ.SelectedTab = this.tabPage_PDF;
				DataTable dataTable = this.WebDAL.ReadTzxxByyjId(scyjbId).ResultObject;
				folderPath = Application.StartupPath + "\\WjTzFolder\\" + this._xmid + "\\" + this._dtgcId;
				fileName = Path.GetFileNameWithoutExtension(dataTable.Rows[0]["TzFileName"].ToString()) + "(" + dataTable.Rows[0]["sclc"].ToString() + ")" + Path.GetExtension(dataTable.Rows[0]["TzFileName"].ToString());
				folderPath = folderPath + "\\" + dataTable.Rows[0]["TzFl"].ToString() + "\\" + dataTable.Rows[0]["Sczy"].ToString() + "\\" + dataTable.Rows[0]["Tzlb"].ToString();
				filePath = filePath + folderPath + "\\" + fileName;
				if (string.IsNullOrEmpty(dataTable.Rows[0]["TzxxID"].ToString()))
				{
					this.tzIdAndSclc = string.Empty;
				}
				else
				{
					this.tzIdAndSclc = dataTable.Rows[0]["TzxxID"].ToString() + "|" + dataTable.Rows[0]["sclc"].ToString();
				}
				this.tzUrl = folderPath;
				this.tzName = fileName;
				if (File.Exists(filePath))
				{ 
					this.axAnyPDFActiveX1.OpenFile(1, filePath, "", "");
					this.FillAnnot(Utilities.ToString2(this.tzIdAndSclc.Split('|')[0]), Utilities.ToString2(this.tzIdAndSclc.Split('|')[1]));
					string uniqueName = Utilities.ToString2(dataTable.Rows[0]["UniqueName"]);
					this.axAnyPDFActiveX1.GotoAnnot(uniqueName, "1");
					this.panelFloat.Tag = scyjbId + "|" + uniqueName;
				}
				else
				{ 
					this.axAnyPDFActiveX1.CloseFile(-1);
					this.panelFloat.Tag = scyjbId + "|";
					this.panelFloat.Location = new Point((this.axAnyPDFActiveX1.Width - this.panelFloat.Width) / 2, (this.axAnyPDFActiveX1.Height - this.panelFloat.Height) / 2);
				}
				this.ShowScyj(scyjbId);
			}
			else
			{
				this.tabControl_TZ.SelectedTab = this.tabPage_CAD;
				string bimFaceFileId = Utilities.ToString2(cells["BIMFaceFileId" + suffix].Value);
				string sclcName = Utilities.ToString2(cells["TzFileName" + suffix].Value);
				int dtgcId = Utilities.ToInt32(cells["dtgcID" + suffix].Value);
				int tzxxid = Utilities.ToInt32(cells["TzxxID" + suffix].Value);
				int sczycode = Utilities.ToInt32(cells["xmsczy_com" + suffix].Value);
				string scjlbid = Utilities.ToString2(cells["scjlbID" + suffix].Value);
				string scrsf = Utilities.ToString2(cells["scr_sf" + suffix].Value);
				string bimAnnotationCurrentState = Utilities.ToString2(cells["BIMAnnotationCurrentState" + suffix].Value);
				string bimAnnotationList = Utilities.ToString2(cells["BIMAnnotationList" + suffix].Value);
				string tzsczy = Utilities.ToString2(cells["TZ_Sczy_code" + suffix].Value);
				int sclc = Utilities.ToInt32(cells["sclc_com" + suffix].Value);
				int configSclc = sclc == _sclc_com ? 0 : 1;
				// Other-discipline rows pass "View"/"view" and the "QTZY" marker, so the BIM view
				// opens read-only.
				this.ChangeTabAndLoadWebBrowser(bimFaceFileId, sclcName, this._xmid, dtgcId, tzxxid, sclc, configSclc, sczycode, Utilities.ToInt32(scjlbid), scrsf, Utilities.ToInt32(scyjbId), this._gclb_com, tzsczy, "BIM", "View", "view", "QTZY", bimAnnotationCurrentState, bimAnnotationList);
			}
		}
		private void dataGridViewX1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Only a right-click on a data cell selects that cell and opens the copy menu; header
			// and row-header clicks are ignored.
			if (e.Button == MouseButtons.Right && e.ColumnIndex > -1 && e.RowIndex > -1)
			{
				this.dataGridViewX1.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
				this.contextMenuStrip2.Show(Control.MousePosition.X, Control.MousePosition.Y);
			}
		}
		private void ToolCopy_Click(object sender, EventArgs e)
		{
			// A null, DBNull or blank cell is copied as a single space because Clipboard.SetText
			// throws on empty text.
			object cellValue = this.dataGridViewX1.CurrentCell.Value;
			// Non-blank values are trimmed before they are copied.
			string cellText = (cellValue == null || cellValue == DBNull.Value || string.IsNullOrWhiteSpace(cellValue.ToString())) ? " " : cellValue.ToString().Trim();
			Clipboard.SetText(cellText);
		}
		/// <summary>
		/// 绑定右侧审查意见
		/// </summary>
		public void ShowScyj(string scyjbID)
		{
			// A row count of zero means no stored opinion exists for this id, and the editor is
			// reset for a new opinion in the else branch.
			DataTable dataTable = this.WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject;
			if (dataTable.Rows.Count > 0)
			{
				// The stored category, safety flag and reference fields are restored only when the
				// opinion belongs to the current discipline. Otherwise the radio buttons and
				// safety flag are cleared, while the reference texts are still shown.
				if (dataTable.Rows[0]["xmsczy_com"].ToString2() == this._sczy_com)
				{
					foreach (Control control in this.panel1.Controls)
					{
						if (control is RadioButton)
						{
							RadioButton radioButton = control as RadioButton;
							// A radio button is checked when its Tag equals the stored category
							// code; buttons that don't match are not changed here.
							if (Utilities.ToString2(radioButton.Tag) == Utilities.ToString2(dataTable.Rows[0]["scyjfl_com"]))
							{
								radioButton.Checked = true;
							}
						}
					}
					// The stored flag is read as an integer, so any nonzero value checks the box.
					this.chk_sfAqyh.Checked = Convert.ToBoolean(Utilities.ToInt32(dataTable.Rows[0]["qtaqfl_com"]));
					this.txt_gfbh.Text = Utilities.ToString2(dataTable.Rows[0]["gfbh"]);
					this.txt_gfmc.Text = Utilities.ToString2(dataTable.Rows[0]["gfmc"]);
					this.txt_wftwh.Text = Utilities.ToString2(dataTable.Rows[0]["wftwh"]);
				}
				else
				{
					foreach (Control control in this.panel1.Controls)
					{
						if (control is RadioButton)
						{
							RadioButton radioButton = control as RadioButton;
							radioButton.Checked = false;
						}
					}
					this.chk_sfAqyh.Checked = false;
					this.txt_gfbh.Text = Utilities.ToString2(dataTable.Rows[0]["gfbh"]);
					this.txt_gfmc.Text = Utilities.ToString2(dataTable.Rows[0]["gfmc"]);
					this.txt_wftwh.Text = Utilities.ToString2(dataTable.Rows[0]["wftwh"]);
				}
				// The sub-category dropdown is cleared and disabled in three cases: for Xmsczy.消防
				// opinions, when the current discipline equals the Xmsczy.人防 code followed by the
				// opinion's discipline code, or for LJ projects.
				if (dataTable.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]) == this._sczy_com || this._gclb_com == Common.GclbType.LJ.ToString())
				{
					this.ddl_yjfl.Text = "";
					this.ddl_yjfl.Enabled = false;
				}
				else
				{
					// In all other cases the options are loaded for the current discipline, the
					// stored category and the user type, and the stored sub-category is selected.
					DataTable dt = this.WebDAL.Retrieve_Yjmx(this._sczy_com, Utilities.ToString2(dataTable.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
					this.ddl_yjfl.Enabled = true;
					BindCombox(this.ddl_yjfl, dt, true);
					this.ddl_yjfl.SelectedValue = Utilities.ToString2(dataTable.Rows[0]["qtfl_com"]);
				}
				// Save is shown for the same cases as above, plus opinions of the current
				// discipline. It is hidden for any other discipline.
				if (Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]) == this._sczy_com || Utilities.ToInt32(Common.Xmsczy.人防).ToString() + Utilities.ToString2(dataTable.Rows[0]["xmsczy_com"]) == this._sczy_com || dataTable.Rows[0]["xmsczy_com"].ToString() == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || this._gclb_com == Common.GclbType.LJ.ToString())
				{
					this.btn_Save.Visible = true;
				}
				else
				{
					this.btn_Save.Visible = false;
				}
				// When radioButton3 is the checked category, the code, name and document-number
				// fields are locked.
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
				// The include flag and opinion text are filled for every stored opinion, whatever
				// its discipline.
				this.chk_sfjryjs.Checked = Convert.ToBoolean(Utilities.ToInt32(dataTable.Rows[0]["sfjryjs"]));
				this.txt_Scyj.Text = Utilities.ToString2(dataTable.Rows[0]["scyj"]);
			}
			else
			{
				// New-opinion defaults: not a safety item, included, radioButton3 as the category,
				// and sub-category options loaded with the "qzxtw" category code.
				this.chk_sfAqyh.Checked = false;
				this.chk_sfjryjs.Checked = true;
				this.radioButton3.Checked = true;
				DataTable dt = this.WebDAL.Retrieve_Yjmx(this._sczy_com, "qzxtw", Global.gstrUserType).ResultObject;
				this.ddl_yjfl.Enabled = true;
				BindCombox(this.ddl_yjfl, dt, true);
				// The dropdown stays disabled for LJ projects, for the Xmsczy.消防 discipline, and
				// when the first character of the current discipline code equals the Xmsczy.人防
				// code.
				if (this._sczy_com.Substring(0, 1).ToString() == Utilities.ToInt32(Common.Xmsczy.人防).ToString() || this._sczy_com == Utilities.ToInt32(Common.Xmsczy.消防).ToString() || this._gclb_com == Common.GclbType.LJ.ToString())
				{
					this.ddl_yjfl.Enabled = false;
				}
				// radioButton3 was just checked, so this step locks the reference fields for a new
				// opinion.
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
				this.btn_Save.Visible = true;
			}
			// The opinion form is shown after either branch has filled it.
			this.ShowSCYJForm();
		}
	}
}
