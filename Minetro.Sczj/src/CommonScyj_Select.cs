/*
 * Dialog for browsing a library of review opinions and either picking one or adding one. On load
 * it fills the major list, then chains the category, problem and keyword lists, each fetched from
 * the web service with the selections above it, and queries the grid. Filters and new records
 * share one field list, turned into a two-row table and sent as JSON. Picking refetches the row by
 * id, passes its fields to SendOpinionsEvent and closes with OK, while adding posts the fields and
 * reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Bigdesk8;
using Bigdesk8.Data;
using DevComponents.DotNetBar;
using DataRelation = Bigdesk8.Data.DataRelation;

namespace Minetro.Sczj
{
    /// <summary>
    /// 专家意见库：查询常用审查意见并选用；mode 为 onlyAddOpinions 时只向意见库新增意见
    /// </summary>
    public partial class CommonScyj_Select : Office2007Form
    {
        /// <summary>
        /// 选用意见：意见分类、是否安全隐患、规范编号、规范名称、违反条文号、意见内容
        /// </summary>
        public delegate void SendOpinions(string scyjfl_com, string sfaqyh_com, string gfbh, string gfmc, string wftwh, string opinions);

        /// <summary>
        /// 选用意见事件
        /// </summary>
        public event SendOpinions SendOpinionsEvent;

        private WebServiceDAL WebDAL = new WebServiceDAL();

        private string _gclb_com;
        private string _major;
        private string _mode;

        /// <param name="gclb_com">工程类别</param>
        /// <param name="major">审查专业（中文名）</param>
        /// <param name="mode">onlyAddOpinions：只新增意见</param>
        public CommonScyj_Select(string gclb_com, string major, string mode)
        {
            InitializeComponent();
            _gclb_com = gclb_com;
            _major = major;
            _mode = mode;
        }

        private void CommonScyj_Select_Load(object sender, EventArgs e)
        {
            // Exact, case-sensitive match: any other mode, null included, gives the select layout
            // with Add and the hazard checkbox hidden.
            bool onlyAdd = _mode == "onlyAddOpinions";
            btnSelect.Visible = !onlyAdd;
            btnAdd.Visible = onlyAdd;
            chk_sfaqyh.Visible = onlyAdd;
            this.Text = onlyAdd ? "专家意见库（新增意见）" : "专家意见库";

            // A null or empty project category loads the unfiltered major list.
            SimpleResult<DataTable> result = string.IsNullOrEmpty(_gclb_com) ? WebDAL.GetMajorList() : WebDAL.GetMajorListByProjectCategory(_gclb_com);
            BindCombox(cb_major, result);
            if (!string.IsNullOrEmpty(_major))
            {
                // Setting the value in code does not raise SelectionChangeCommitted, so the
                // cascade below is started explicitly.
                cb_major.SelectedValue = _major;
            }
            BindOpinionsCategory();
            LoadOpinions();
        }

        private void BindCombox(ComboBox comboBox, SimpleResult<DataTable> result)
        {
            // Cleared first so a failed call leaves the list empty instead of showing items from
            // the previous selection.
            comboBox.DataSource = null;
            if (!result.ResultCode)
            {
                MessageBox2.ShowError(result.ResultMessage);
                return;
            }
            // Display and value members are set before DataSource so the binding uses the value
            // and id columns at once.
            comboBox.DisplayMember = "value";
            comboBox.ValueMember = "id";
            comboBox.DataSource = result.ResultObject;
        }

        private string Major
        {
            get { return cb_major.SelectedValue.ToString2(); }
        }

        private void BindOpinionsCategory()
        {
            // Each bind step reads the selection just made by the step above it, so the order
            // major, category, problem, keyword must hold.
            BindCombox(cb_scyjfl, WebDAL.GetDistinctOpinionsCategoryBySearch(Major));
            BindProblemCategory();
        }

        private void BindProblemCategory()
        {
            BindCombox(cb_problem, WebDAL.GetDistinctProblemCategoryBySearch(Major, cb_scyjfl.SelectedValue.ToString2()));
            BindKeyword();
        }

        private void BindKeyword()
        {
            BindCombox(cb_keyword, WebDAL.GetDistinctKeywordBySearch(Major, cb_scyjfl.SelectedValue.ToString2(), cb_problem.SelectedValue.ToString2()));
        }

        /// <summary>
        /// SelectionChangeCommitted fires on user picks only, so programmatic rebinding never
        /// re-enters these handlers.
        /// </summary>
        private void cb_major_SelectionChangeCommitted(object sender, EventArgs e)
        {
            BindOpinionsCategory();
        }

        private void cb_scyjfl_SelectionChangeCommitted(object sender, EventArgs e)
        {
            BindProblemCategory();
        }

        private void cb_problem_SelectionChangeCommitted(object sender, EventArgs e)
        {
            BindKeyword();
        }

        /// <summary>
        /// 界面上的意见字段
        /// </summary>
        private List<IDataItem> GetControlValue()
        {
            // Combo selections use Equal and trimmed text boxes use Like; btnAdd_Click reuses this
            // list as the new record.
            List<IDataItem> list = new List<IDataItem>();
            DataUtility.AddDataItem(list, "major", Major, DataRelation.Equal);
            DataUtility.AddDataItem(list, "scyjfl_com", cb_scyjfl.SelectedValue.ToString2(), DataRelation.Equal);
            DataUtility.AddDataItem(list, "problem_category", cb_problem.SelectedValue.ToString2(), DataRelation.Equal);
            DataUtility.AddDataItem(list, "keyword", cb_keyword.SelectedValue.ToString2(), DataRelation.Equal);
            DataUtility.AddDataItem(list, "gfbh", txt_gfbh.Text.Trim(), DataRelation.Like);
            DataUtility.AddDataItem(list, "gfmc", txt_gfmc.Text.Trim(), DataRelation.Like);
            DataUtility.AddDataItem(list, "wftwh", txt_wftwh.Text.Trim(), DataRelation.Like);
            DataUtility.AddDataItem(list, "opinions", txt_opinions.Text.Trim(), DataRelation.Like);
            return list;
        }

        private void LoadOpinions()
        {
            // Values go in row 0 and relation names in row 1, so a gfbh of "GB" is sent as
            // {"gfbh":"GB"} followed by {"gfbh":"Like"}.
            SimpleResult<DataTable> result = WebDAL.LoadCommonOpinionsList(DataUtility.ToJson(DataUtility.ToDataTable(GetControlValue())));
            if (!result.ResultCode)
            {
                // On failure the grid keeps its previous rows.
                MessageBox2.ShowError(result.ResultMessage);
                return;
            }
            dataGridViewX1.DataSource = result.ResultObject;
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            LoadOpinions();
        }

        /// <summary>
        /// 选用当前行的意见
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (dataGridViewX1.CurrentRow == null)
            {
                MessageBox2.ShowWarning("请选择一条意见！");
                return;
            }
            // The id comes from the hidden id column, and the full record is refetched instead of
            // read from grid cells.
            string id = Utilities.ToString2(((DataRowView)dataGridViewX1.CurrentRow.DataBoundItem)["id"]);
            SimpleResult<DataTable> result = WebDAL.GetOpinionsById(id);
            // Treated as failure when the call fails or returns no rows.
            if (!result.ResultCode || !result.ResultObject.HasData())
            {
                MessageBox2.ShowError("读取意见失败！" + result.ResultMessage);
                return;
            }
            DataRow row = result.ResultObject.Rows[0];
            // With no subscriber nothing is passed on, yet the dialog still closes with OK.
            if (SendOpinionsEvent != null)
            {
                SendOpinionsEvent(row["scyjfl_com"].ToString2(), row["sfaqyh_com"].ToString2(), row["gfbh"].ToString2(),
                    row["gfmc"].ToString2(), row["wftwh"].ToString2(), row["opinions"].ToString2());
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void dataGridViewX1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header double-clicks (row -1) are ignored, and in add-only mode the hidden Select
            // button blocks selection.
            if (e.RowIndex >= 0 && btnSelect.Visible)
            {
                btnSelect_Click(sender, e);
            }
        }

        /// <summary>
        /// 将界面填写的意见加入意见库
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only major and opinion text are required; the other fields may stay empty.
            if (Major.IsEmpty() || txt_opinions.Text.Trim().IsEmpty())
            {
                MessageBox2.ShowWarning("请选择专业并填写意见内容！");
                return;
            }
            List<IDataItem> list = GetControlValue();
            // Added without a relation, so ToDataTable writes Equal for it; the checkbox maps to
            // "1" or "0".
            DataUtility.AddDataItem(list, "sfaqyh_com", chk_sfaqyh.Checked ? "1" : "0");
            Bigdesk8.SimpleResult result = WebDAL.CreateNewOpinions(DataUtility.ToJson(DataUtility.ToDataTable(list)));
            if (!result.ResultCode)
            {
                MessageBox2.ShowError(result.ResultMessage);
                return;
            }
            MessageBox2.ShowInfo("意见已加入意见库！");
            // The grid is queried again with the same field values as filter.
            LoadOpinions();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
