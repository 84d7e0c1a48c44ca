/*
 * These command handlers act on the drawing selected in advTree1, the opinion grid and the
 * floating opinion panel. SetCheck, SetTzzg and CancelTzzg share one sequence: accept only
 * .pdf/.dwg/.rvt nodes, split node.Name as "TzxxID|round" and check the round against _sclc_com,
 * read the drawing with WebDAL.ReadTzxx, check the discipline, build per-reviewer columns ending
 * in _scrsf, send them to UpdateTzxx, and on success call SetNodeImage with status 2, 1 or 0. The
 * other handlers open the opinion entry, opinion library and split-screen windows, and delete
 * opinions and then reload them with LoadYjxx. They also save project information in two steps.
 * When a PDF annotation is selected, the floating panel is filled and panelFloat.Tag is set to
 * "scyjbID|guid".
 */
#region Using Directives

using Bigdesk8;
using Bigdesk8.Data;
using static Minetro.Sczj.Common;
using DevComponents.AdvTree;
using DevComponents.DotNetBar;
using RENVONIX.SGTSC.BIMFACE;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static Bigdesk8.Utilities;

#endregion

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFace_BIM_View : UserControl
    {
        #region 设置比对选项卡

        /// <summary>
        /// 选中整改轮次图纸
        /// </summary>
        public void SetCheck()
        {
            Node node = advTree1.SelectedNode;
            // A drawing is recognised only by its text ending in .pdf, .dwg or .rvt, compared
            // case-insensitively. Folder nodes stop here with a message.
            if (!node.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }

            // node.Name has the form "TzxxID|round". It passes when the round part is empty or
            // equals _sclc_com. For example, "abc|2" passes when _sclc_com is 2, and "abc|1" is
            // rejected.
            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]) && node.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }

            // This id and round key both the ReadTzxx query and the later UpdateTzxx call, so both
            // calls refer to the same drawing row.
            string tzIdScyjbd = node.Name.Split('|')[0];
            int pScclcScyjbd = ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> tzDataList = new List<IDataItem>();
            DataUtility.AddDataItem(tzDataList, "TzxxID", tzIdScyjbd);
            DataUtility.AddDataItem(tzDataList, "sclc", pScclcScyjbd.ToString());
            // The query parameters travel as a one-row DataTable serialized to JSON. Rows[0] below
            // is read without a row-count check.
            DataTable tzInfo = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzDataList))).ResultObject;
            // The drawing is rejected only when all five tests hold. Its Sczy_code differs from
            // _sczy_com. The Xmsczy.人防 number prefixed to Sczy_code also differs from _sczy_com.
            // The current discipline is not Xmsczy.消防. _gclb_com is not GclbType.LJ. CodeDesc is
            // not "技术审查文件". Any single exception lets the user act.
            if (ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && ToString2(tzInfo.Rows[0]["CodeDesc"]) != "技术审查文件") //非消防的土建结构所有专业节点都可以去操作
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            List<IDataItem> tzData = new List<IDataItem>();
            // The branch picks the column family: mfsc_ when the prefixed code matches, xfsc_ for
            // Xmsczy.消防, and unprefixed names otherwise. Every name ends in _scrsf, so each
            // reviewer writes only their own flag and timestamp.
            if (ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "mfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(tzData, "mfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else if (ToInt32(Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "xfsc_sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(tzData, "xfsc_cysj_" + _scrsf, DateTime.Now.ToString());
            }
            else
            {
                DataUtility.AddDataItem(tzData, "sfcy_" + _scrsf, "1");
                DataUtility.AddDataItem(tzData, "cysj_" + _scrsf, DateTime.Now.ToString());
            }
            // This check must follow the branch above because it discards those columns. For
            // "技术审查文件" it writes the unsuffixed sfcy/cysj pair plus the _0 pair instead.
            if (ToString2(tzInfo.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                tzData.Clear();
                DataUtility.AddDataItem(tzData, "sfcy", "1");
                DataUtility.AddDataItem(tzData, "cysj", DateTime.Now.ToString());

                DataUtility.AddDataItem(tzData, "sfcy_0", "1");
                DataUtility.AddDataItem(tzData, "cysj_0", DateTime.Now.ToString());

            }
            // Double quotes are turned into single quotes before the JSON string is passed to
            // UpdateTzxx.
            string dataStr = DataUtility.ToJson(DataUtility.ToDataTable(tzData)).Replace("\"", "'");

            if (WebDAL.UpdateTzxx(tzIdScyjbd, pScclcScyjbd, dataStr).ResultCode)
            {
                // The icon moves to status 2 only if the node's current image Tag is not "1". A
                // node whose image Tag is "1" keeps its icon.
                if (ToString2(node.Image.Tag) != "1" && !string.IsNullOrEmpty(node.Name))
                {
                    //设置节点状态
                    SetNodeImage(node.Name, 2);
                }
            }
        }

        /// <summary>
        /// 增加复核类审查意见
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddYj_Click(object sender, EventArgs e)
        {
            // The dialog receives the current building, category, round, discipline, record id and
            // _scrsf. The grid reloads only when the dialog closes with OK.
            frmYjtx myfrmYjtx;
            myfrmYjtx = new frmYjtx(_dtgcId, _gclb_com, _sclc_com, _sczy_com, _scjlbID, _scrsf);
            myfrmYjtx.StartPosition = FormStartPosition.CenterScreen;
            if (myfrmYjtx.ShowDialog() == DialogResult.OK)
            {
                LoadYjxx();
            }
        }
        private void btnAddscyj_Click(object sender, EventArgs e)
        {
            // Clearing tzIdAndSclc and setting the Tag to "|" gives a new opinion an empty id half
            // and an empty guid half. This matches the "scyjbID|guid" layout written by the
            // annotation handler.
            tzIdAndSclc = string.Empty;
            panelFloat.Tag = "|";//这里弹出时候以防万一给默认值
            ShowScyj("-1");
        }

        /// <summary>
        /// 删除审查意见
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelYj_Click(object sender, EventArgs e)
        {
            // Both guards return without a message when no grid row is current or its first cell
            // is empty.
            if (dataGridViewX1.CurrentRow == null)
            {
                return;
            }
            string scyjbID = ToString2(dataGridViewX1.CurrentRow.Cells[0].Value);
            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }
            // A non-empty UniqueName marks an opinion created from a drawing annotation. Such
            // opinions are refused here and must be removed from the drawing itself.
            string unionName = ToString2(WebDAL.ReadScyjbBYScyjbID(scyjbID).ResultObject.Rows[0]["UniqueName"]); //判断是否是图纸批注过来的
            if (!string.IsNullOrEmpty(unionName))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("选中的意见是图纸意见！\n请双击打开图纸，在图纸上进行意见删除！");
                return;
            }
            List<IDataItem> YjDataList = new List<IDataItem>();
            DataUtility.AddDataItem(YjDataList, "scyjbID", scyjbID);

            if (string.IsNullOrEmpty(scyjbID))
            {
                return;
            }

            // The delete request is keyed only by scyjbID. Success reloads the grid, and failure
            // appends ResultMessage to the message.
            SimpleResult YjData = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(YjDataList)));

            if (YjData.ResultCode)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除成功");
                LoadYjxx();
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("删除失败" + YjData.ResultMessage);
            }
        }
        #endregion

        #region 图纸缩略图方法

        /// <summary>
        /// 按钮分屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSplitScreen_Click(object sender, EventArgs e)
        {
            // The button and the toolbar item both route to SetSplitScreen.
            SetSplitScreen();
        }

        /// <summary>
        /// 工具栏分屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolSplitScreen_Click(object sender, EventArgs e)
        {
            SetSplitScreen();
        }
        public void SetSplitScreen() //通过轮次再加图纸后缀和图纸名称得到另一份同名图纸地址
        {
            // The local base folder is StartupPath\WjTzFolder\_xmid\_dtgcId. Tree ancestors are
            // appended below.
            string fileName = Application.StartupPath + "\\WjTzFolder\\" + _xmid + "\\" + _dtgcId;
            Node node = new Node();
            // The Node created on the line above is replaced at once by the current selection.
            node = advTree1.SelectedNode;
            try
            {
                // When the node's level is 1, the drawing sits one tree level higher. The path is
                // built from three ancestors instead of four. Missing parents raise an exception
                // that is caught below.
                if (((NodeTagObject)node.Tag).NodeLevel == 1)
                {
                    // Suppose the great-grandparent text is A, the grandparent text is B and the
                    // parent Name is C. The path then becomes base\A\B\C. The last segment comes
                    // from Name, not Text.
                    fileName = fileName + "\\" + node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Text +
                               "\\" + node.Parent.Name;
                }
                else
                {
                    // Other levels go one ancestor further: great-great-grandparent text, then
                    // great-grandparent text, then grandparent Name.
                    fileName = fileName + "\\" + node.Parent.Parent.Parent.Parent.Text + "\\" +
                               node.Parent.Parent.Parent.Text + "\\" + node.Parent.Parent.Name;
                }
            }
            catch (Exception)
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("请选择对应打开的图纸设置分屏！");
                return;
            }
            // The round is inserted in parentheses before the extension. A node "plan.pdf" with
            // Name "id|3" gives "plan(3).pdf".
            string nodeTextScyjbd = Path.GetFileNameWithoutExtension(node.Text) +
              "(" + ToString2(node.Name.Split('|')[1]) + ")" +
              Path.GetExtension(node.Text);
            string fileNamePathScyjbd = fileName + "\\" + nodeTextScyjbd;

            // The split-screen window opens modelessly, so this control stays usable.
            SplitScreen_Azt f = new SplitScreen_Azt(fileNamePathScyjbd);
            f.Show();
        }
        #endregion


        #region 工具栏方法
        /// <summary>
        /// 工具栏整改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolZg_Click(object sender, EventArgs e)
        {
            SetTzzg();
        }

        /// <summary>
        /// 选中文件进行整改操作
        /// </summary>
        public void SetTzzg()
        {
            Node node = advTree1.SelectedNode;
            // The selection, round and discipline checks are the same as in SetCheck, with the
            // same parsing of node.Name.
            if (!node.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }

            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]) && node.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }

            string tzIdScyjbd = node.Name.Split('|')[0];
            int pScclcScyjbd = ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> tzDataList = new List<IDataItem>();
            DataUtility.AddDataItem(tzDataList, "TzxxID", tzIdScyjbd);
            DataUtility.AddDataItem(tzDataList, "sclc", pScclcScyjbd.ToString());
            DataTable tzInfo = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzDataList))).ResultObject;
            if (ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && ToString2(tzInfo.Rows[0]["CodeDesc"]) != "技术审查文件") //非消防的土建结构所有专业节点都可以去操作
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            // Only the Sfzg flag is written here, as "1", with the same mfsc_/xfsc_/plain prefix
            // and _scrsf suffix as SetCheck. No timestamp is written.
            List<IDataItem> tzData = new List<IDataItem>();
            if (ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "mfsc_Sfzg_" + _scrsf, "1");
            }
            else if (ToInt32(Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "xfsc_Sfzg_" + _scrsf, "1");
            }
            else
            {
                DataUtility.AddDataItem(tzData, "Sfzg_" + _scrsf, "1");
            }
            // For "技术审查文件" the reviewer column is replaced by the shared Sfzg and Sfzg_0 flags.
            if (ToString2(tzInfo.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                tzData.Clear();
                DataUtility.AddDataItem(tzData, "Sfzg", "1");
                DataUtility.AddDataItem(tzData, "Sfzg_0", "1");
            }
            string dataStr = DataUtility.ToJson(DataUtility.ToDataTable(tzData)).Replace("\"", "'");
            if (WebDAL.UpdateTzxx(tzIdScyjbd, pScclcScyjbd, dataStr).ResultCode)
            {
                // Unlike SetCheck, status 1 is set without looking at the icon's current Tag.
                if (!string.IsNullOrEmpty(node.Name))
                {
                    //设置节点状态
                    SetNodeImage(node.Name, 1);
                }
            }
        }
        /// <summary>
        /// 工具栏取消整改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolQxZg_Click(object sender, EventArgs e)
        {
            CancelTzzg();
        }
        /// <summary>
        /// 选中文件取消整改操作
        /// </summary>
        public void CancelTzzg()
        {
            Node node = advTree1.SelectedNode;
            // This method also tests for a null selection before reading node.Text.
            if (node == null || !node.Text.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) && !node.Text.EndsWith(".rvt", StringComparison.OrdinalIgnoreCase))
            {
                MessageBoxEx.Show("请选中图纸节点进行操作！");
                return;
            }

            if (!string.IsNullOrEmpty(node.Name) && !string.IsNullOrEmpty(node.Name.Split('|')[1]) && node.Name.Split('|')[1] != _sclc_com.ToString())
            {
                MessageBoxEx.Show("请选中当前轮次图纸进行操作！");
                return;
            }

            string tzIdScyjbd = node.Name.Split('|')[0];
            int pScclcScyjbd = ToInt32(node.Name.Split('|')[1]);
            List<IDataItem> tzDataList = new List<IDataItem>();
            DataUtility.AddDataItem(tzDataList, "TzxxID", tzIdScyjbd);
            DataUtility.AddDataItem(tzDataList, "sclc", pScclcScyjbd.ToString());
            DataTable tzInfo = WebDAL.ReadTzxx(DataUtility.ToJson(DataUtility.ToDataTable(tzDataList))).ResultObject;
            if (ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) != _sczy_com && _sczy_com != ToInt32(Xmsczy.消防).ToString() && _gclb_com != GclbType.LJ.ToString() && ToString2(tzInfo.Rows[0]["CodeDesc"]) != "技术审查文件") //非消防的土建结构所有专业节点都可以去操作
            {
                MessageBoxEx.Show("请选中本专业的图纸进行操作！");
                return;
            }
            // "技术审查文件" is refused outright, so its shared Sfzg columns are never reset by this
            // method.
            if (ToString2(tzInfo.Rows[0]["CodeDesc"]) == "技术审查文件")
            {
                MessageBoxEx.Show("技术审查文件由各专业审查人共同审阅，不支持取消整改操作！");
                return;
            }

            // Cancelling resets this reviewer's Sfzg flag to "0" and empties the matching AnnotXML
            // column in the same update.
            List<IDataItem> tzData = new List<IDataItem>();
            if (ToInt32(Xmsczy.人防) + ToString2(tzInfo.Rows[0]["Sczy_code"]) == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "mfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(tzData, "mfsc_AnnotXML_" + _scrsf, string.Empty);
            }
            else if (ToInt32(Xmsczy.消防).ToString() == _sczy_com)
            {
                DataUtility.AddDataItem(tzData, "xfsc_Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(tzData, "xfsc_AnnotXML_" + _scrsf, string.Empty);
            }
            else
            {
                DataUtility.AddDataItem(tzData, "Sfzg_" + _scrsf, "0");
                DataUtility.AddDataItem(tzData, "AnnotXML_" + _scrsf, string.Empty);
            }
            string dataStr = DataUtility.ToJson(DataUtility.ToDataTable(tzData)).Replace("\"", "'");
            if (WebDAL.UpdateTzxx(tzIdScyjbd, pScclcScyjbd, dataStr).ResultCode)
            {
                if (!string.IsNullOrEmpty(node.Name))
                {
                    //设置节点状态
                    SetNodeImage(node.Name, 0);
                }
            }
            //取消节点选择框中的批注意见
            List<IDataItem> dt = new List<IDataItem>();
            DataUtility.AddDataItem(dt, "TzxxID", tzIdScyjbd);
            DataUtility.AddDataItem(dt, "scyjbh", pScclcScyjbd.ToString());
            DataUtility.AddDataItem(dt, "scr_sf", _scrsf);
            var DelYjxx = WebDAL.DeleteScyjb(DataUtility.ToJson(DataUtility.ToDataTable(dt)));
            if (DelYjxx.ResultCode)
            {
                LoadYjxx();
            }
        }

        #endregion

        #region 进度重新开始
        public void Pro(int copy)
        {
        }
        #endregion

        #region 意见库导入
        /// <summary>
        /// 打开意见库,多选查询意见并赋值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_openScyj_Click(object sender, EventArgs e)
        {
            // The discipline code is mapped through GetMajorValueByCode before being passed to the
            // selector with _gclb_com and an empty third argument.
            string xmscyType = this.WebDAL.GetMajorValueByCode(_sczy_com).ResultObject;
            CommonScyj_Select f = new CommonScyj_Select(_gclb_com, xmscyType, string.Empty);

            // The handler is subscribed before the modal ShowDialog, so opinions sent while the
            // dialog is open reach GetOpinions.
            f.SendOpinionsEvent += new CommonScyj_Select.SendOpinions(this.GetOpinions);
            f.ShowDialog();
        }
        #endregion


        #region 节点按钮事件

        #region 项目信息修改

        /// <summary>
        /// 【隐藏原文档方式处理-脚本处理】保存项目信息 ；更新项目信息,工程阶段不进行更新，1小项2大项3建筑单位，4工程阶段为大小项类型，无需保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveXmxx_Click(object sender, EventArgs e)
        {
            // The same control values feed both updates. The building update is attempted only
            // after the project update succeeds.
            List<IDataItem> tzDataList = GetControlValue();
            SimpleResult xmxxDataResult = WebDAL.UpdateXmxx(this._xmid, DataUtility.ToJson(DataUtility.ToDataTable(tzDataList)));
            if (xmxxDataResult.ResultCode == true)
            {
                // The "jnmb" item is removed before the second call, so UpdateDtgcxx does not
                // receive it.
                tzDataList.Remove(Bigdesk8.Data.DataUtility.GetDataItem(tzDataList, "jnmb")); //面积不导
                SimpleResult dtxxDataResult = WebDAL.UpdateDtgcxx(this._dtgcId, DataUtility.ToJson(DataUtility.ToDataTable(tzDataList)));
                if (dtxxDataResult.ResultCode == true)
                {
                    MessageBoxEx.Show("信息更新成功！");
                    return;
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
        #endregion

        #endregion

        private void cb_show_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #region 选中批注框时加载对应审查意见
        /// <summary>
        /// 选中批注框时加载对应审查意见
        /// </summary>
        /// <param name="sender">AnyPDFActiveXLib.AnyPDFActiveXClass</param>
        /// <param name="e"></param>
        private void axAnyPDFActiveX1_Event_SelectAnnot(object sender, AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_SelectAnnotEvent e)
        {
            // An empty guid stops before the panel is shown or any lookup runs.
            if (string.IsNullOrEmpty(e.guid))
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("未找到您批注的意见框，请重新批注！");
                return;
            }
            ShowSCYJForm();
            // The first lookup uses _scrsf and the guid. If it finds nothing, the second overload
            // takes the guid first plus _sczy_com.
            DataTable sczj = this.WebDAL.ReadScyjbBYUniqueName(_scrsf, e.guid).ResultObject;
            if (sczj.Rows.Count <= 0)
            {
                sczj = this.WebDAL.ReadScyjbBYUniqueName(e.guid, _scrsf, _sczy_com).ResultObject;
            }
            if (sczj.Rows.Count > 0)
            {
                // "scyjbID|guid" in the Tag identifies an existing opinion. The else branch stores
                // "|guid" to mark a new one.
                this.panelFloat.Tag =Bigdesk8.Utilities.ToString2(sczj.Rows[0]["scyjbID"]) + "|" + e.guid;
                // Only the radio button whose Tag equals scyjfl_com is checked. The others are
                // left as they were.
                foreach (Control item in this.panel1.Controls)
                {
                    if (item is RadioButton)
                    {
                        RadioButton rdo = item as RadioButton;
                        if (Bigdesk8.Utilities.ToString2(rdo.Tag) == Bigdesk8.Utilities.ToString2(sczj.Rows[0]["scyjfl_com"]))
                        {
                            rdo.Checked = true;
                        }
                    }
                }
                // qtaqfl_com is read as an integer, and any nonzero value checks the box.
                this.chk_sfAqyh.Checked = Convert.ToBoolean(ToInt32(sczj.Rows[0]["qtaqfl_com"]));

                // The classification list is loaded for the opinion's own discipline and category.
                // ddl_yjfl.Text is assigned after binding so the stored qtfl text shows.
                DataTable yjflOne = this.WebDAL.Retrieve_Yjmx(ToString2(sczj.Rows[0]["xmsczy_com"]), ToString2(sczj.Rows[0]["scyjfl_com"]), Global.gstrUserType).ResultObject;
                BindCombox(ddl_yjfl, yjflOne, true);
                this.ddl_yjfl.Text = ToString2(sczj.Rows[0]["qtfl"]);
                txt_gfbh.Text = ToString2(sczj.Rows[0]["gfbh"]);
                txt_gfmc.Text = ToString2(sczj.Rows[0]["gfmc"]);
                txt_wftwh.Text = ToString2(sczj.Rows[0]["wftwh"]);

                //如果是自己专业的，可以修改
                if (ToString2(sczj.Rows[0]["xmsczy_com"]) == _sczy_com)
                {
                    this.ddl_yjfl.Enabled = true;
                    this.btn_Save.Visible = false;
                    if (this.radioButton3.Checked)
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
                    // Another discipline's opinion is locked under the same three conditions used
                    // in SetCheck's discipline test.
                    if (ToInt32(Xmsczy.人防) + ToString2(sczj.Rows[0]["xmsczy_com"]) == _sczy_com || _sczy_com == ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString())
                    {
                        this.btn_Save.Visible = false;
                        this.ddl_yjfl.Enabled = false;
                        txt_gfbh.Enabled = false;
                        txt_gfmc.Enabled = false;
                        txt_wftwh.Enabled = false;
                    }
                    else
                    {
                        this.btn_Save.Visible = false;

                    }
                }
                this.chk_sfjryjs.Checked = Convert.ToBoolean(ToInt32(sczj.Rows[0]["sfjryjs"]));
                this.txt_Scyj.Text = ToString2(sczj.Rows[0]["scyj"]);
            }
            else
            {
                // With no stored opinion the panel gets new-opinion defaults: radioButton3 is
                // checked, the "qtwt" classification list is loaded, and sfjryjs is checked.
                this.panelFloat.Tag = "|" + e.guid;
                this.chk_sfAqyh.Checked = false;
                this.chk_sfjryjs.Checked = true;
                this.radioButton3.Checked = true;
                DataTable yjflOne = this.WebDAL.Retrieve_Yjmx(this._sczy_com, "qtwt", Global.gstrUserType).ResultObject;
                this.ddl_yjfl.Enabled = true;
                BindCombox(ddl_yjfl, yjflOne, true);
                // Only the first character of _sczy_com is compared with the Xmsczy.人防 number
                // here, instead of the prefixed-code test used elsewhere.
                if (this._sczy_com.Substring(0, 1).ToString() == ToInt32(Xmsczy.人防).ToString() || this._sczy_com == ToInt32(Xmsczy.消防).ToString() || _gclb_com == GclbType.LJ.ToString())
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
        #endregion

        #region 躲避动画effect处理

        /// <summary>
        /// 双击窗口隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelFloat_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on the floating panel hides it through HideSCYJForm.
            HideSCYJForm();
        }

        #endregion
    }
}
