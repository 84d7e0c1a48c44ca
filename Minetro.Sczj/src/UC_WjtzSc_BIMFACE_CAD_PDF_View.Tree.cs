/*
 * Builds the drawing-review tree under node_sgtsc. LoadTree first fills the shared tables
 * (categories, survey drawings, design drawings, comparison info), then adds one node per review
 * discipline and one per drawing category, calling LoadTzxx for each category. LoadTzxx picks the
 * rows for that category, adds the level-1 drawings, and hands each one to ChildNode. ChildNode
 * recurses down NodeLevel, attaching status icons and, for DWG drawings in a later round, the
 * result of a BIMFACE comparison. The tables must be loaded in LoadTree before LoadTzxx or
 * ChildNode read them.
 */
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using Minetro.Sczj.Properties;
using RENVONIX.SGTSC.BIMFACE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Minetro.Sczj
{
	public partial class UC_WjtzSc_BIMFACE_CAD_PDF_View : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Sets up the whole tree, the floating panel and the two combo boxes. Every table field
		/// that LoadTzxx and ChildNode read is assigned here before the first LoadTzxx call.
		/// </summary>
		private void LoadTree()
		{
			// Comparison info is only fetched for a nonzero round. ChildNode checks _sclc_com != 0
			// as well, so in round 0 the table is never consulted.
			if (_sclc_com != 0)
			{
				dtBIMTZCompareInfo = new WebServiceDAL().GetBIMTZCompareInfo(_xmid, _sclc_com).ResultObject as System.Data.DataTable;
			}
			node_sgtsc.Tag = new NodeTagObject
			{
				NodeType = NodeType.文件类别
			};
			// dt_tzlb holds the category codes (ParentCode, Code, CodeInfo, OrderID, hfmc).
			// dt_tzxx_kc holds survey drawings, and dt_tzxx_sj holds design drawings for this
			// round and _scrsf.
			dt_tzlb = WebDAL.ReadTzlbxx().ResultObject as System.Data.DataTable;
			dt_tzxx_kc = WebDAL.RetrieveWjtz_xmkcbg(_dtgcId).ResultObject as System.Data.DataTable;
			dt_tzxx_sj = WebDAL.RetrieveWjtz_Sczj(_dtgcId, _sclc_com, _scrsf, string.Empty).ResultObject as System.Data.DataTable;
			// _kcxmid is read from the first survey row only, and only when the survey table has
			// rows.
			if (Bigdesk8.Utilities.HasData(dt_tzxx_kc))
			{
				_kcxmid = Bigdesk8.Utilities.ToString2(dt_tzxx_kc.Rows[0]["kcxmid"]);
			}
			// In a nonzero round where IsHfyjs returns true, a "材料信息" group is added first, with
			// the reply document category beneath it.
			if (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)
			{
				DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
				node.Text = "材料信息";
				node.Tag = new NodeTagObject
				{
					NodeType = NodeType.文件类别,
					Object1 = "1201"
				};
				node.Image = Resources.node1;
				node.Expanded = true;
				DevComponents.AdvTree.Node node2 = new DevComponents.AdvTree.Node();
				node2.Name = "住建回复意见书";
				node2.Text = "住建回复意见书";
				node2.Tag = new NodeTagObject
				{
					NodeType = NodeType.文件类别,
					Object1 = "120101"
				};
				node2.Image = Resources.node1;
				node2.Expanded = true;
				node.Nodes.Add(node2);
				// sczy_com "1201" with sf_bzy "0" matches neither the 101 nor the 201 branch in
				// LoadTzxx, so this category is read from dt_tzxx_sj filtered by Tzlb_code 120101.
				LoadTzxx(node2, Common.Tzfl.施工图审查, "1201", "120101", "0", sf_jsscwj: false);
				node_sgtsc.Nodes.Add(node);
			}
			System.Data.DataTable dataTable;
			// Chooses the discipline list by project class. ZX and JG pass the second character of
			// _gczlb_com, so that code needs at least two characters. LJ uses ReadSczyLS. Any
			// other class passes an empty subtype.
			if (_gclb_com == Common.GclbType.ZX.ToString() || _gclb_com == Common.GclbType.JG.ToString())
			{
				dataTable = (WebDAL.ReadSczyxx(_gclb_com, _gczlb_com.Substring(1, 1)).ResultObject as System.Data.DataTable);
			}
			else if (_gclb_com == Common.GclbType.LJ.ToString())
			{
				dataTable = (WebDAL.ReadSczyLS(_gclb_com).ResultObject as System.Data.DataTable);
			}
			else
			{
				dataTable = (WebDAL.ReadSczyxx(_gclb_com, string.Empty).ResultObject as System.Data.DataTable);
			}
			// Select returns a separate array, so removing the BIM rows from the table while
			// looping over that array does not disturb the loop.
			System.Data.DataRow[] array = dataTable.Select("xmsczy_name = 'BIM'");
			if (array != null && array.Length != 0)
			{
				DataRow[] array2 = array;
				foreach (DataRow row in array2)
				{
					dataTable.Rows.Remove(row);
				}
			}
			System.Data.DataTable dataTable2 = WebDAL.ReadKcXmxxByXmid(_xmid).ResultObject as System.Data.DataTable;
			// If the project has survey data, a "勘察" discipline row is appended using that
			// project's discipline code and subtype. CodeDesc is not set on this row.
			if (Bigdesk8.Utilities.HasData(dataTable2))
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow["xmsczy_com"] = dataTable2.Rows[0]["sczy_com"];
				dataRow["xmsczy_name"] = "勘察";
				dataRow["fl"] = _gclb_com;
				dataRow["gczlb_com"] = dataTable2.Rows[0]["gczlb_com"];
				dataTable.Rows.Add(dataRow);
			}
			for (int j = 0; j < dataTable.Rows.Count; j++)
			{
				string text = dataTable.Rows[j]["xmsczy_com"].ToString();
				string text2 = dataTable.Rows[j]["xmsczy_name"].ToString();
				string text3 = dataTable.Rows[j]["CodeDesc"].ToString();
				// Fire (消防) rows and any name beginning with 人防 get no node. The Substring call
				// expects names of at least two characters.
				if (!(text2 == "消防") && !(text2.Substring(0, 2) == "人防"))
				{
					DevComponents.AdvTree.Node node3 = new DevComponents.AdvTree.Node();
					node3.DragDropEnabled = false;
					node3.Text = text2;
					node3.Tag = new NodeTagObject
					{
						NodeType = NodeType.文件类别,
						Object1 = text
					};
					node3.Image = Resources.node1;
					string text4 = string.Empty;
					// text4 "1" means this discipline is shown with the reviewer's own status
					// columns and is expanded. That holds when the code equals _sczy_com or equals
					// the 人防 code followed by this code, when the user is 消防, when the project is
					// LJ, or when the row is a technical review file. Otherwise text4 is "0" and
					// the node starts collapsed.
					if (text == _sczy_com || Bigdesk8.Utilities.ToInt32((object)Common.Xmsczy.人防).ToString() + text == _sczy_com || _sczy_com == Bigdesk8.Utilities.ToInt32((object)Common.Xmsczy.消防).ToString() || _gclb_com == Common.GclbType.LJ.ToString() || text3 == "技术审查文件")
					{
						text4 = "1";
						node3.Expanded = true;
					}
					else
					{
						text4 = "0";
						node3.Expanded = false;
					}
					// sf_jsscwj makes LoadTzxx and ChildNode read the plain Sfzg/Sfcy columns
					// instead of the reviewer-specific ones.
					bool sf_jsscwj = false;
					if (text3 == "技术审查文件")
					{
						sf_jsscwj = true;
					}
					// Child categories of this discipline, ordered by OrderID. The code is
					// concatenated into the filter text.
					System.Data.DataRow[] array3 = dt_tzlb.Select(" ParentCode = '" + text + "' ", "OrderID");
					int num = array3.Length;
					for (int k = 0; k < num; k++)
					{
						string text5 = array3[k]["CodeInfo"].ToString();
						string text6 = array3[k]["Code"].ToString();
						// The condition reduces to "round is 0, or IsHfyjs is true". In that case
						// the category whose name equals hfmc from the first category row is
						// skipped; when IsHfyjs is true it already appears under 材料信息. IsHfyjs is
						// called again for each category checked.
						if ((_sclc_com == 0 || (_sclc_com != 0 && WebDAL.IsHfyjs(_xmid, _dtgcId, _sclc_com).ResultObject)) && text5 == dt_tzlb.Rows[0]["hfmc"].ToString())
						{
							continue;
						}
						List<Bigdesk8.Data.IDataItem> list = new List<Bigdesk8.Data.IDataItem>();
						DataUtility.AddDataItem(list, "Tzlb", text5);
						DataUtility.AddDataItem(list, "Tzlb_code", text6);
						DataUtility.AddDataItem(list, "Sczy", text2);
						DataUtility.AddDataItem(list, "Sczy_code", text);
						DataUtility.AddDataItem(list, "TzFl", Common.Tzfl.施工图审查.ToString());
						DevComponents.AdvTree.Node node4 = new DevComponents.AdvTree.Node();
						node4.DragDropEnabled = false;
						node4.Name = text5;
						node4.Text = text5;
						node4.Tag = new NodeTagObject
						{
							NodeType = NodeType.文件类别,
							Object1 = text6
						};
						node4.Image = Resources.node1;
						node4.Expanded = true;
						node3.Nodes.Add(node4);
						LoadTzxx(node4, Common.Tzfl.施工图审查, text, text6, text4, sf_jsscwj);
					}
					node_sgtsc.Nodes.Add(node3);
				}
			}
			// The floating panel starts hidden, with drag handlers attached. Each call to LoadTree
			// attaches them again.
			panelFloat.Hide();
			panelFloat.MouseDown += MyMouseDown;
			panelFloat.MouseLeave += MyMouseLeave;
			panelFloat.MouseMove += MyMouseMove;
			LoadYjxx();
			List<string> list2 = new List<string>();
			list2.Add("显示工具条");
			list2.Add("隐藏工具条");
			list2.Add("显示图纸标签");
			list2.Add("隐藏图纸标签");
			cb_show.DataSource = list2;
			// The opinion-class combo is bound only when the service returns a table.
			System.Data.DataTable dataTable3 = WebDAL.Retrieve_Yjmx(_sczy_com, "qzxtw", Global.gstrUserType).ResultObject as System.Data.DataTable;
			if (dataTable3 != null)
			{
				BindCombox(ddl_yjfl, dataTable3, true);
			}
		}

		/// <summary>加载图纸信息</summary>
		private void LoadTzxx(DevComponents.AdvTree.Node node, Common.Tzfl tzfl, string sczy_com, string tzlb, string sf_bzy, bool sf_jsscwj)
		{
			// Source selection: with sf_bzy "0" and discipline 101 or 201, rows come from the
			// survey table. There, 施工图审查 filters by TzFl and Tzlb_code and any other tzfl by TzFl
			// only. Every other case reads the design table by TzFl and Tzlb_code, ordered by id,
			// TzxxID, sclc.
			System.Data.DataTable dataTable = new System.Data.DataTable();
			if (sf_bzy == "0" && sczy_com == "101")
			{
				string filterExpression = tzfl.ToString() == Bigdesk8.Utilities.ToString2(Common.Tzfl.施工图审查) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
				System.Data.DataRow[] array = dt_tzxx_kc.Select(filterExpression, " id asc ");
				if (array.Length != 0)
				{
					dataTable = array.CopyToDataTable();
				}
			}
			else if (sf_bzy == "0" && sczy_com == "201")
			{
				string filterExpression2 = tzfl.ToString() == Bigdesk8.Utilities.ToString2(Common.Tzfl.施工图审查) ? " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' " : " TzFl = '" + tzfl.ToString() + "' ";
				System.Data.DataRow[] array2 = dt_tzxx_kc.Select(filterExpression2, " id asc ");
				if (array2.Length != 0)
				{
					dataTable = array2.CopyToDataTable();
				}
			}
			else
			{
				string filterExpression3 = " TzFl = '" + tzfl.ToString() + "' AND Tzlb_code = '" + tzlb + "' ";
				System.Data.DataRow[] array3 = dt_tzxx_sj.Select(filterExpression3, " id,TzxxID,sclc asc ");
				if (array3.Length != 0)
				{
					dataTable = array3.CopyToDataTable();
				}
			}
			// With no rows, the category gets no drawings and no "本轮新增" group.
			if (dataTable.Rows.Count <= 0)
			{
				return;
			}
			// Level-1 rows are the base drawings. ChildNode adds their later levels, matched by
			// the same TzxxID.
			System.Data.DataRow[] array4 = dataTable.Select(string.Format("NodeLevel=1 "), "  id,TzxxID asc ");
			DataRow[] array5 = array4;
			foreach (DataRow dataRow in array5)
			{
				DevComponents.AdvTree.Node node2 = new DevComponents.AdvTree.Node();
				node2.DragDropEnabled = false;
				// For a 消防 user, drawings flagged isXF are shown in red. For a user whose code
				// starts with the 人防 digit, drawings flagged isRF are shown in blue.
				if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
				{
					if (dataRow["isXF"].ToString() == "1")
					{
						DevComponents.DotNetBar.ElementStyle elementStyle = new DevComponents.DotNetBar.ElementStyle();
						elementStyle.TextColor = Color.Red;
						node2.Style = elementStyle;
					}
				}
				else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() && dataRow["isRF"].ToString() == "1")
				{
					DevComponents.DotNetBar.ElementStyle elementStyle2 = new DevComponents.DotNetBar.ElementStyle();
					elementStyle2.TextColor = Color.Blue;
					node2.Style = elementStyle2;
				}
				// The node name packs id and round, e.g. TzxxID 35 in round 2 gives "35|2". The
				// "本轮新增" group uses 0 as its id.
				node2.Name = dataRow["TzxxID"].ToString() + "|" + dataRow["sclc"].ToString();
				node2.Text = dataRow["TzFileName"].ToString();
				node2.Expand();
				// Here TagString carries Datastate, whereas ChildNode stores the TzxxID in it.
				node2.TagString = dataRow["Datastate"].ToString();
				node2.Tag = new NodeTagObject
				{
					NodeType = CalcaNodeType(dataRow["TzFileName"].ToString()),
					Datastate = Bigdesk8.Utilities.ToInt32(dataRow["Datastate"]),
					NodeLevel = Bigdesk8.Utilities.ToInt32(dataRow["NodeLevel"]),
					BIMFaceFileId = Bigdesk8.Utilities.ToString2(dataRow["BIMFaceFileId"]),
					BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(dataRow["BIMFaceFileTranslateStatus"]),
					TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(dataRow["Sczy_code"])
				};
				// The status column depends on sf_bzy, the user's discipline and _scrsf. For
				// example, sf_bzy "1", an ordinary discipline and _scrsf "2" read Sfzg_2. 人防 uses
				// the mfsc_ prefix and 消防 the xfsc_ prefix. sf_bzy "0" always reads the _0
				// columns.
				if (sf_bzy == "1")
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						// ToInt32 with a default of 0 turns empty or non-numeric values into 0
						// before the icon is chosen. The raw string is kept on Image.Tag.
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["mfsc_Sfzg_" + _scrsf], 0));
						node2.Image.Tag = dataRow["mfsc_Sfzg_" + _scrsf].ToString();
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["xfsc_Sfzg_" + _scrsf], 0));
						node2.Image.Tag = dataRow["xfsc_Sfzg_" + _scrsf].ToString();
					}
					else
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["Sfzg_" + _scrsf], 0));
						node2.Image.Tag = dataRow["Sfzg_" + _scrsf].ToString();
					}
					// For a technical review file, the plain Sfzg column replaces the one chosen
					// above.
					if (sf_jsscwj)
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["Sfzg"], 0));
						node2.Image.Tag = dataRow["Sfzg"].ToString();
					}
				}
				else
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["mfsc_Sfzg_0"], 0));
						node2.Image.Tag = dataRow["mfsc_Sfzg_0"].ToString();
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["xfsc_Sfzg_0"], 0));
						node2.Image.Tag = dataRow["xfsc_Sfzg_0"].ToString();
					}
					else
					{
						node2.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(dataRow["Sfzg_0"], 0));
						node2.Image.Tag = dataRow["Sfzg_0"].ToString();
					}
				}
				// The drawing's descendants are built before the node is attached, starting from
				// level 1.
				ChildNode(node2, dataRow["TzxxID"].ToString(), 1, dataTable, sf_bzy, sf_jsscwj);
				node.Nodes.Add(node2);
			}
			// "本轮新增" collects level-2 rows that have no level-1 row with the same TzxxID, i.e.
			// drawings with no base version in this category.
			DevComponents.AdvTree.Node node3 = new DevComponents.AdvTree.Node();
			node3.DragDropEnabled = false;
			node3.Name = "0|" + _sclc_com;
			node3.Text = "本轮新增";
			node3.Expand();
			node3.TagString = Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传).ToString();
			node3.Tag = new NodeTagObject
			{
				NodeType = NodeType.文件类别,
				Datastate = Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传),
				NodeLevel = 1
			};
			node3.Image = DataUtility.GetYjImage(Bigdesk8.Utilities.ToInt32(Common.WjTzState.已上传));
			bool flag = false;
			System.Data.DataRow[] array6 = dataTable.Select(string.Format("NodeLevel=2 "));
			DataRow[] array7 = array6;
			foreach (DataRow dataRow2 in array7)
			{
				// TzxxID is inserted unquoted, so the filter relies on it being numeric.
				if (dataTable.Select(string.Format("NodeLevel=1 and TzxxID ={0}", dataRow2["TzxxID"].ToString())).Length != 0)
				{
					continue;
				}
				flag = true;
				DevComponents.AdvTree.Node node4 = new DevComponents.AdvTree.Node();
				node4.DragDropEnabled = false;
				if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
				{
					if (dataRow2["isXF"].ToString() == "1")
					{
						DevComponents.DotNetBar.ElementStyle elementStyle3 = new DevComponents.DotNetBar.ElementStyle();
						elementStyle3.TextColor = Color.Red;
						node4.Style = elementStyle3;
					}
				}
				else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() && dataRow2["isRF"].ToString() == "1")
				{
					DevComponents.DotNetBar.ElementStyle elementStyle4 = new DevComponents.DotNetBar.ElementStyle();
					elementStyle4.TextColor = Color.Blue;
					node4.Style = elementStyle4;
				}
				node4.Name = dataRow2["TzxxID"].ToString() + "|" + dataRow2["sclc"].ToString();
				node4.Text = dataRow2["TzFileName"].ToString();
				node4.TagString = dataRow2["Datastate"].ToString();
				node4.Tag = new NodeTagObject
				{
					NodeType = CalcaNodeType(Bigdesk8.Utilities.ToString2(dataRow2["TzFileName"])),
					Datastate = Bigdesk8.Utilities.ToInt32(dataRow2["Datastate"]),
					NodeLevel = Bigdesk8.Utilities.ToInt32(dataRow2["NodeLevel"]),
					BIMFaceFileId = Bigdesk8.Utilities.ToString2(dataRow2["BIMFaceFileId"]),
					BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(dataRow2["BIMFaceFileTranslateStatus"]),
					TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(dataRow2["Sczy_code"])
				};
				// value is the Sfzg-style column and value2 the Sfcy-style column, chosen by the
				// same rules as the level-1 icons.
				string value = string.Empty;
				string value2 = string.Empty;
				if (sf_bzy == "1")
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						value = "mfsc_Sfzg_" + _scrsf;
						value2 = "mfsc_Sfcy_" + _scrsf;
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						value = "xfsc_Sfzg_" + _scrsf;
						value2 = "xfsc_Sfcy_" + _scrsf;
					}
					else
					{
						value = "Sfzg_" + _scrsf;
						value2 = "Sfcy_" + _scrsf;
					}
					if (sf_jsscwj)
					{
						value = "Sfzg";
						value2 = "Sfcy";
					}
				}
				else
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						value = "mfsc_Sfzg_0";
						value2 = "mfsc_Sfcy_0";
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						value = "xfsc_Sfzg_0";
						value2 = "xfsc_Sfcy_0";
					}
					else
					{
						value = "Sfzg_0";
						value2 = "Sfcy_0";
					}
				}
				// Icon code: 1 if the Sfzg column is "1", else 2 if the Sfcy column is "1", else
				// 0. For example, Sfzg "0" with Sfcy "1" gives GetYjImage_Current(2). Image.Tag
				// always keeps the Sfzg value.
				if (dataRow2[value].ToString() == "1")
				{
					node4.Image = DataUtility.GetYjImage_Current(1);
				}
				else if (dataRow2[value2].ToString() == "1")
				{
					node4.Image = DataUtility.GetYjImage_Current(2);
				}
				else
				{
					node4.Image = DataUtility.GetYjImage_Current(0);
				}
				node4.Image.Tag = dataRow2[value].ToString();
				node3.Nodes.Add(node4);
			}
			// The group is attached only if at least one unmatched level-2 row was found.
			if (flag)
			{
				node.Nodes.Add(node3);
			}
		}

		/// <summary>递归添加子节点</summary>
		/// <param name="parentNode">父节点</param>
		/// <param name="parenttzxxId">父节点的图纸信息ID</param>
		/// <param name="parentSclc">父节点的层次</param>
		/// <param name="dt_tzxx">所有的图纸信息</param>
		private void ChildNode(DevComponents.AdvTree.Node parentNode, string parenttzxxId, int parentSclc, System.Data.DataTable dt_tzxx, string sf_bzy, bool sf_jsscwj)
		{
			// Finds rows one level below parentSclc that share the parent's TzxxID. Each of those
			// rows recurses with its own NodeLevel, so every row at a level gets all next-level
			// rows with the same TzxxID. The recursion stops when a level has no rows.
			System.Data.DataRow[] array = dt_tzxx.Select(string.Format("NodeLevel={0} and TzxxID ={1}", parentSclc + 1, parenttzxxId));
			DataRow[] array2 = array;
			foreach (DataRow dataRow in array2)
			{
				DevComponents.AdvTree.Node node = new DevComponents.AdvTree.Node();
				node.DragDropEnabled = false;
				if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
				{
					if (dataRow["isXF"].ToString() == "1")
					{
						DevComponents.DotNetBar.ElementStyle elementStyle = new DevComponents.DotNetBar.ElementStyle();
						elementStyle.TextColor = Color.Red;
						node.Style = elementStyle;
					}
				}
				else if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString() && dataRow["isRF"].ToString() == "1")
				{
					DevComponents.DotNetBar.ElementStyle elementStyle2 = new DevComponents.DotNetBar.ElementStyle();
					elementStyle2.TextColor = Color.Blue;
					node.Style = elementStyle2;
				}
				node.Name = dataRow["TzxxID"].ToString() + "|" + dataRow["sclc"].ToString();
				node.Text = dataRow["TzFileName"].ToString();
				// TagString holds the TzxxID here, not Datastate.
				node.TagString = dataRow["TzxxID"].ToString();
				node.Tag = new NodeTagObject
				{
					NodeType = CalcaNodeType(Bigdesk8.Utilities.ToString2(dataRow["TzFileName"])),
					Datastate = Bigdesk8.Utilities.ToInt32(dataRow["Datastate"]),
					NodeLevel = Bigdesk8.Utilities.ToInt32(dataRow["NodeLevel"]),
					BIMFaceFileId = Bigdesk8.Utilities.ToString2(dataRow["BIMFaceFileId"]),
					BIMFaceFileTranslateStatus = Bigdesk8.Utilities.ToString2(dataRow["BIMFaceFileTranslateStatus"]),
					TZ_SCZY_Code = Bigdesk8.Utilities.ToString2(dataRow["Sczy_code"])
				};
				// Column choice and icon mapping match the "本轮新增" drawings in LoadTzxx.
				string value = string.Empty;
				string value2 = string.Empty;
				if (sf_bzy == "1")
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						value = "mfsc_Sfzg_" + _scrsf;
						value2 = "mfsc_Sfcy_" + _scrsf;
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						value = "xfsc_Sfzg_" + _scrsf;
						value2 = "xfsc_Sfcy_" + _scrsf;
					}
					else
					{
						value = "Sfzg_" + _scrsf;
						value2 = "Sfcy_" + _scrsf;
					}
					if (sf_jsscwj)
					{
						value = "Sfzg";
						value2 = "Sfcy";
					}
				}
				else
				{
					if (_sczy_com.Substring(0, 1) == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.人防).ToString())
					{
						value = "mfsc_Sfzg_0";
						value2 = "mfsc_Sfcy_0";
					}
					else if (_sczy_com == Bigdesk8.Utilities.ToInt32(Common.Xmsczy.消防).ToString())
					{
						value = "xfsc_Sfzg_0";
						value2 = "xfsc_Sfcy_0";
					}
					else
					{
						value = "Sfzg_0";
						value2 = "Sfcy_0";
					}
				}
				if (dataRow[value].ToString() == "1")
				{
					node.Image = DataUtility.GetYjImage_Current(1);
				}
				else if (dataRow[value2].ToString() == "1")
				{
					node.Image = DataUtility.GetYjImage_Current(2);
				}
				else
				{
					node.Image = DataUtility.GetYjImage_Current(0);
				}
				node.Image.Tag = dataRow[value].ToString();
				// A comparison is attempted only in a nonzero round, for names ending in .dwg
				// (case-insensitive), and when comparison info was loaded.
				if (_sclc_com != 0 && dataRow["TzFileName"].ToString().EndsWith(".dwg", StringComparison.CurrentCultureIgnoreCase) && Bigdesk8.Utilities.HasData(dtBIMTZCompareInfo))
				{
					// The filter needs both the following and the previous drawing id to equal
					// this TzxxID in this row's round. Only exactly two matches go on, and the
					// first of them is used.
					System.Data.DataRow[] array3 = dtBIMTZCompareInfo.Select("FollowingTzId=" + dataRow["TzxxID"].ToString() + " and PreviousTzId=" + dataRow["TzxxID"].ToString() + " and sclc_com=" + dataRow["sclc"]?.ToString());
					if (array3 != null && array3.Length == 2)
					{
						try
						{
							// After a successful comparison, a stored DiffResult is used directly.
							// If it is empty, the result is fetched from the server. Any other
							// status asks the server for status and result together. Each path
							// passes the CompareId as a long to CalcaDiffTK.
							if (Bigdesk8.Utilities.ToString2(array3[0]["Status"]) == "success")
							{
								if (Bigdesk8.Utilities.ToString2(array3[0]["DiffResult"]) == string.Empty)
								{
									Minetro.Sczj.SgtscWebService.SimpleResultOfString simpleResultOfString = service.GetBIMCompareResultFromBimFaceServer(array3[0]["CompareId"].ToString());
									if (simpleResultOfString.ResultCode)
									{
										CalcaDiffTK(node, Bigdesk8.Utilities.ToInt64(array3[0]["CompareId"]), simpleResultOfString.ResultObject);
									}
								}
								else
								{
									CalcaDiffTK(node, Bigdesk8.Utilities.ToInt64(array3[0]["CompareId"]), Bigdesk8.Utilities.ToString2(array3[0]["DiffResult"]));
								}
							}
							else
							{
								Minetro.Sczj.SgtscWebService.SimpleResultOfString simpleResultOfString2 = service.GetBIMCompareStatusAndResultFromBimFaceServer(array3[0]["CompareId"].ToString());
								if (simpleResultOfString2.ResultCode)
								{
									CalcaDiffTK(node, Bigdesk8.Utilities.ToInt64(array3[0]["CompareId"]), simpleResultOfString2.ResultObject);
								}
							}
						}
						catch
						{
						}
					}
				}
				// The child is filled before it is added to its parent.
				ChildNode(node, parenttzxxId, Bigdesk8.Utilities.ToInt32(dataRow["NodeLevel"].ToString()), dt_tzxx, sf_bzy, sf_jsscwj);
				parentNode.Nodes.Add(node);
			}
		}
	}
}
