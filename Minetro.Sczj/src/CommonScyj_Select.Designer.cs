namespace Minetro.Sczj
{
    partial class CommonScyj_Select
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_major = new DevComponents.DotNetBar.LabelX();
            this.cb_major = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lbl_scyjfl = new DevComponents.DotNetBar.LabelX();
            this.cb_scyjfl = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lbl_problem = new DevComponents.DotNetBar.LabelX();
            this.cb_problem = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lbl_keyword = new DevComponents.DotNetBar.LabelX();
            this.cb_keyword = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lbl_gfbh = new DevComponents.DotNetBar.LabelX();
            this.txt_gfbh = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl_gfmc = new DevComponents.DotNetBar.LabelX();
            this.txt_gfmc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl_wftwh = new DevComponents.DotNetBar.LabelX();
            this.txt_wftwh = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lbl_opinions = new DevComponents.DotNetBar.LabelX();
            this.txt_opinions = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.chk_sfaqyh = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.btnQuery = new DevComponents.DotNetBar.ButtonX();
            this.dataGridViewX1 = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.col_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_major = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_scyjfl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_sfaqyh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_problem_category = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_keyword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_gfbh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_gfmc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_wftwh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_opinions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSelect = new DevComponents.DotNetBar.ButtonX();
            this.btnAdd = new DevComponents.DotNetBar.ButtonX();
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_major
            // 
            this.lbl_major.Location = new System.Drawing.Point(12, 12);
            this.lbl_major.Name = "lbl_major";
            this.lbl_major.Size = new System.Drawing.Size(70, 21);
            this.lbl_major.TabIndex = 0;
            this.lbl_major.Text = "专业：";
            // 
            // cb_major
            // 
            this.cb_major.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_major.FormattingEnabled = true;
            this.cb_major.Location = new System.Drawing.Point(82, 12);
            this.cb_major.Name = "cb_major";
            this.cb_major.Size = new System.Drawing.Size(160, 20);
            this.cb_major.TabIndex = 1;
            this.cb_major.SelectionChangeCommitted += new System.EventHandler(this.cb_major_SelectionChangeCommitted);
            // 
            // lbl_scyjfl
            // 
            this.lbl_scyjfl.Location = new System.Drawing.Point(262, 12);
            this.lbl_scyjfl.Name = "lbl_scyjfl";
            this.lbl_scyjfl.Size = new System.Drawing.Size(70, 21);
            this.lbl_scyjfl.TabIndex = 2;
            this.lbl_scyjfl.Text = "意见分类：";
            // 
            // cb_scyjfl
            // 
            this.cb_scyjfl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_scyjfl.FormattingEnabled = true;
            this.cb_scyjfl.Location = new System.Drawing.Point(332, 12);
            this.cb_scyjfl.Name = "cb_scyjfl";
            this.cb_scyjfl.Size = new System.Drawing.Size(160, 20);
            this.cb_scyjfl.TabIndex = 3;
            this.cb_scyjfl.SelectionChangeCommitted += new System.EventHandler(this.cb_scyjfl_SelectionChangeCommitted);
            // 
            // lbl_problem
            // 
            this.lbl_problem.Location = new System.Drawing.Point(512, 12);
            this.lbl_problem.Name = "lbl_problem";
            this.lbl_problem.Size = new System.Drawing.Size(70, 21);
            this.lbl_problem.TabIndex = 4;
            this.lbl_problem.Text = "问题种类：";
            // 
            // cb_problem
            // 
            this.cb_problem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_problem.FormattingEnabled = true;
            this.cb_problem.Location = new System.Drawing.Point(582, 12);
            this.cb_problem.Name = "cb_problem";
            this.cb_problem.Size = new System.Drawing.Size(160, 20);
            this.cb_problem.TabIndex = 5;
            this.cb_problem.SelectionChangeCommitted += new System.EventHandler(this.cb_problem_SelectionChangeCommitted);
            // 
            // lbl_keyword
            // 
            this.lbl_keyword.Location = new System.Drawing.Point(12, 42);
            this.lbl_keyword.Name = "lbl_keyword";
            this.lbl_keyword.Size = new System.Drawing.Size(70, 21);
            this.lbl_keyword.TabIndex = 6;
            this.lbl_keyword.Text = "关键字：";
            // 
            // cb_keyword
            // 
            this.cb_keyword.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_keyword.FormattingEnabled = true;
            this.cb_keyword.Location = new System.Drawing.Point(82, 42);
            this.cb_keyword.Name = "cb_keyword";
            this.cb_keyword.Size = new System.Drawing.Size(160, 20);
            this.cb_keyword.TabIndex = 7;
            // 
            // lbl_gfbh
            // 
            this.lbl_gfbh.Location = new System.Drawing.Point(262, 42);
            this.lbl_gfbh.Name = "lbl_gfbh";
            this.lbl_gfbh.Size = new System.Drawing.Size(70, 21);
            this.lbl_gfbh.TabIndex = 8;
            this.lbl_gfbh.Text = "规范编号：";
            // 
            // txt_gfbh
            // 
            this.txt_gfbh.Location = new System.Drawing.Point(332, 42);
            this.txt_gfbh.Name = "txt_gfbh";
            this.txt_gfbh.Size = new System.Drawing.Size(160, 21);
            this.txt_gfbh.TabIndex = 9;
            // 
            // lbl_gfmc
            // 
            this.lbl_gfmc.Location = new System.Drawing.Point(512, 42);
            this.lbl_gfmc.Name = "lbl_gfmc";
            this.lbl_gfmc.Size = new System.Drawing.Size(70, 21);
            this.lbl_gfmc.TabIndex = 10;
            this.lbl_gfmc.Text = "规范名称：";
            // 
            // txt_gfmc
            // 
            this.txt_gfmc.Location = new System.Drawing.Point(582, 42);
            this.txt_gfmc.Name = "txt_gfmc";
            this.txt_gfmc.Size = new System.Drawing.Size(160, 21);
            this.txt_gfmc.TabIndex = 11;
            // 
            // lbl_wftwh
            // 
            this.lbl_wftwh.Location = new System.Drawing.Point(12, 72);
            this.lbl_wftwh.Name = "lbl_wftwh";
            this.lbl_wftwh.Size = new System.Drawing.Size(70, 21);
            this.lbl_wftwh.TabIndex = 12;
            this.lbl_wftwh.Text = "违反条文号：";
            // 
            // txt_wftwh
            // 
            this.txt_wftwh.Location = new System.Drawing.Point(82, 72);
            this.txt_wftwh.Name = "txt_wftwh";
            this.txt_wftwh.Size = new System.Drawing.Size(160, 21);
            this.txt_wftwh.TabIndex = 13;
            // 
            // lbl_opinions
            // 
            this.lbl_opinions.Location = new System.Drawing.Point(262, 72);
            this.lbl_opinions.Name = "lbl_opinions";
            this.lbl_opinions.Size = new System.Drawing.Size(70, 21);
            this.lbl_opinions.TabIndex = 14;
            this.lbl_opinions.Text = "意见内容：";
            // 
            // txt_opinions
            // 
            this.txt_opinions.Location = new System.Drawing.Point(332, 72);
            this.txt_opinions.Multiline = true;
            this.txt_opinions.Name = "txt_opinions";
            this.txt_opinions.Size = new System.Drawing.Size(410, 46);
            this.txt_opinions.TabIndex = 15;
            // 
            // chk_sfaqyh
            // 
            this.chk_sfaqyh.Location = new System.Drawing.Point(82, 100);
            this.chk_sfaqyh.Name = "chk_sfaqyh";
            this.chk_sfaqyh.Size = new System.Drawing.Size(120, 21);
            this.chk_sfaqyh.TabIndex = 16;
            this.chk_sfaqyh.Text = "是否安全隐患";
            // 
            // btnQuery
            // 
            this.btnQuery.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnQuery.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnQuery.Location = new System.Drawing.Point(752, 12);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(75, 23);
            this.btnQuery.TabIndex = 17;
            this.btnQuery.Text = "查询";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.AllowUserToAddRows = false;
            this.dataGridViewX1.AllowUserToDeleteRows = false;
            this.dataGridViewX1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewX1.AutoGenerateColumns = false;
            this.dataGridViewX1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewX1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewX1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_id,
            this.col_major,
            this.col_scyjfl,
            this.col_sfaqyh,
            this.col_problem_category,
            this.col_keyword,
            this.col_gfbh,
            this.col_gfmc,
            this.col_wftwh,
            this.col_opinions});
            this.dataGridViewX1.Location = new System.Drawing.Point(12, 128);
            this.dataGridViewX1.MultiSelect = false;
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.ReadOnly = true;
            this.dataGridViewX1.RowHeadersVisible = false;
            this.dataGridViewX1.RowTemplate.Height = 23;
            this.dataGridViewX1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewX1.Size = new System.Drawing.Size(815, 330);
            this.dataGridViewX1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewX1_CellDoubleClick);
            this.dataGridViewX1.TabIndex = 18;
            // 
            // col_id
            // 
            this.col_id.DataPropertyName = "id";
            this.col_id.HeaderText = "id";
            this.col_id.Name = "col_id";
            this.col_id.ReadOnly = true;
            this.col_id.Visible = false;
            this.col_id.Width = 60;
            // 
            // col_major
            // 
            this.col_major.DataPropertyName = "major";
            this.col_major.HeaderText = "专业";
            this.col_major.Name = "col_major";
            this.col_major.ReadOnly = true;
            this.col_major.Width = 80;
            // 
            // col_scyjfl
            // 
            this.col_scyjfl.DataPropertyName = "scyjfl";
            this.col_scyjfl.HeaderText = "意见分类";
            this.col_scyjfl.Name = "col_scyjfl";
            this.col_scyjfl.ReadOnly = true;
            this.col_scyjfl.Width = 80;
            // 
            // col_sfaqyh
            // 
            this.col_sfaqyh.DataPropertyName = "sfaqyh";
            this.col_sfaqyh.HeaderText = "安全隐患";
            this.col_sfaqyh.Name = "col_sfaqyh";
            this.col_sfaqyh.ReadOnly = true;
            this.col_sfaqyh.Width = 60;
            // 
            // col_problem_category
            // 
            this.col_problem_category.DataPropertyName = "problem_category";
            this.col_problem_category.HeaderText = "问题种类";
            this.col_problem_category.Name = "col_problem_category";
            this.col_problem_category.ReadOnly = true;
            this.col_problem_category.Width = 90;
            // 
            // col_keyword
            // 
            this.col_keyword.DataPropertyName = "keyword";
            this.col_keyword.HeaderText = "关键字";
            this.col_keyword.Name = "col_keyword";
            this.col_keyword.ReadOnly = true;
            this.col_keyword.Width = 80;
            // 
            // col_gfbh
            // 
            this.col_gfbh.DataPropertyName = "gfbh";
            this.col_gfbh.HeaderText = "规范编号";
            this.col_gfbh.Name = "col_gfbh";
            this.col_gfbh.ReadOnly = true;
            this.col_gfbh.Width = 90;
            // 
            // col_gfmc
            // 
            this.col_gfmc.DataPropertyName = "gfmc";
            this.col_gfmc.HeaderText = "规范名称";
            this.col_gfmc.Name = "col_gfmc";
            this.col_gfmc.ReadOnly = true;
            this.col_gfmc.Width = 120;
            // 
            // col_wftwh
            // 
            this.col_wftwh.DataPropertyName = "wftwh";
            this.col_wftwh.HeaderText = "违反条文号";
            this.col_wftwh.Name = "col_wftwh";
            this.col_wftwh.ReadOnly = true;
            this.col_wftwh.Width = 80;
            // 
            // col_opinions
            // 
            this.col_opinions.DataPropertyName = "opinions";
            this.col_opinions.HeaderText = "意见内容";
            this.col_opinions.Name = "col_opinions";
            this.col_opinions.ReadOnly = true;
            this.col_opinions.Width = 300;
            // 
            // btnSelect
            // 
            this.btnSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnSelect.Location = new System.Drawing.Point(590, 468);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 19;
            this.btnSelect.Text = "选择";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAdd.Location = new System.Drawing.Point(590, 468);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 20;
            this.btnAdd.Text = "加入意见库";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnClose.Location = new System.Drawing.Point(752, 468);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 21;
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // CommonScyj_Select
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(839, 503);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.dataGridViewX1);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.chk_sfaqyh);
            this.Controls.Add(this.txt_opinions);
            this.Controls.Add(this.lbl_opinions);
            this.Controls.Add(this.txt_wftwh);
            this.Controls.Add(this.lbl_wftwh);
            this.Controls.Add(this.txt_gfmc);
            this.Controls.Add(this.lbl_gfmc);
            this.Controls.Add(this.txt_gfbh);
            this.Controls.Add(this.lbl_gfbh);
            this.Controls.Add(this.cb_keyword);
            this.Controls.Add(this.lbl_keyword);
            this.Controls.Add(this.cb_problem);
            this.Controls.Add(this.lbl_problem);
            this.Controls.Add(this.cb_scyjfl);
            this.Controls.Add(this.lbl_scyjfl);
            this.Controls.Add(this.cb_major);
            this.Controls.Add(this.lbl_major);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "CommonScyj_Select";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "专家意见库";
            this.Load += new System.EventHandler(this.CommonScyj_Select_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX lbl_major;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_major;
        private DevComponents.DotNetBar.LabelX lbl_scyjfl;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_scyjfl;
        private DevComponents.DotNetBar.LabelX lbl_problem;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_problem;
        private DevComponents.DotNetBar.LabelX lbl_keyword;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cb_keyword;
        private DevComponents.DotNetBar.LabelX lbl_gfbh;
        private DevComponents.DotNetBar.Controls.TextBoxX txt_gfbh;
        private DevComponents.DotNetBar.LabelX lbl_gfmc;
        private DevComponents.DotNetBar.Controls.TextBoxX txt_gfmc;
        private DevComponents.DotNetBar.LabelX lbl_wftwh;
        private DevComponents.DotNetBar.Controls.TextBoxX txt_wftwh;
        private DevComponents.DotNetBar.LabelX lbl_opinions;
        private DevComponents.DotNetBar.Controls.TextBoxX txt_opinions;
        private DevComponents.DotNetBar.Controls.CheckBoxX chk_sfaqyh;
        private DevComponents.DotNetBar.ButtonX btnQuery;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_major;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_scyjfl;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_sfaqyh;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_problem_category;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_keyword;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_gfbh;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_gfmc;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_wftwh;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_opinions;
        private DevComponents.DotNetBar.ButtonX btnSelect;
        private DevComponents.DotNetBar.ButtonX btnAdd;
        private DevComponents.DotNetBar.ButtonX btnClose;
    }
}
