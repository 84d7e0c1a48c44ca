namespace Minetro.Sczj
{
    partial class UC_WjtzSc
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.axPDFDiffPlugin1 = new AxPDFPluginLib.AxPDFDiffPlugin();
            this.expandableSplitter2 = new DevComponents.DotNetBar.ExpandableSplitter();
            this.panel_Left = new DevComponents.DotNetBar.PanelEx();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.advTree1 = new DevComponents.AdvTree.AdvTree();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolSmCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolSplitScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolZg = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolQxZg = new System.Windows.Forms.ToolStripMenuItem();
            this.node_sgtsc = new DevComponents.AdvTree.Node();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.bar2 = new DevComponents.DotNetBar.Bar();
            this.btnCheck = new DevComponents.DotNetBar.ButtonItem();
            this.btnSplitScreen = new DevComponents.DotNetBar.ButtonItem();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabControl2 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel3 = new DevComponents.DotNetBar.TabControlPanel();
            this.dataGridViewX1 = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.scyjbID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sclc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sczy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sfjryjs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scyj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TzFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bar4 = new DevComponents.DotNetBar.Bar();
            this.btnAddYj = new DevComponents.DotNetBar.ButtonItem();
            this.btnDelYj = new DevComponents.DotNetBar.ButtonItem();
            this.btnAddscyj = new DevComponents.DotNetBar.ButtonItem();
            this.tabItem4 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.ControlPanel_Zx = new DevComponents.DotNetBar.TabControlPanel();
            this.PanelXmxx = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.panelGd = new System.Windows.Forms.Panel();
            this.txtJzmj = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblJzmj = new DevComponents.DotNetBar.LabelX();
            this.panelSjdj = new System.Windows.Forms.Panel();
            this.lblSjdj = new DevComponents.DotNetBar.LabelX();
            this.cmbSjdj = new System.Windows.Forms.ComboBox();
            this.panelKcdj = new System.Windows.Forms.Panel();
            this.lblKcdj = new DevComponents.DotNetBar.LabelX();
            this.cmbKcdj = new System.Windows.Forms.ComboBox();
            this.panelJnmb = new System.Windows.Forms.Panel();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.lblJnmb = new DevComponents.DotNetBar.LabelX();
            this.panelLsjzdj = new System.Windows.Forms.Panel();
            this.lblLsjzdj = new DevComponents.DotNetBar.LabelX();
            this.radioButton8 = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton11 = new System.Windows.Forms.RadioButton();
            this.panelKzsnyly = new System.Windows.Forms.Panel();
            this.checkBoxX9 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX5 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX6 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX7 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX8 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX4 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX3 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX2 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblKzsnyly = new DevComponents.DotNetBar.LabelX();
            this.panelJcxs = new System.Windows.Forms.Panel();
            this.cmbJcxs = new System.Windows.Forms.ComboBox();
            this.lblJcxs = new DevComponents.DotNetBar.LabelX();
            this.panelKzdj = new System.Windows.Forms.Panel();
            this.checkBoxX29 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX30 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX31 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX32 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblKzdj = new DevComponents.DotNetBar.LabelX();
            this.panelKzsfld = new System.Windows.Forms.Panel();
            this.radioButton23 = new System.Windows.Forms.RadioButton();
            this.radioButton24 = new System.Windows.Forms.RadioButton();
            this.radioButton25 = new System.Windows.Forms.RadioButton();
            this.lblKzsfld = new DevComponents.DotNetBar.LabelX();
            this.panelJgtx = new System.Windows.Forms.Panel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.cmbJgtx = new System.Windows.Forms.ComboBox();
            this.bar5 = new DevComponents.DotNetBar.Bar();
            this.btnSaveXmxx = new DevComponents.DotNetBar.ButtonItem();
            this.tabItem3 = new DevComponents.DotNetBar.TabItem(this.components);
            this.panelFloat = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txt_wftwh = new System.Windows.Forms.TextBox();
            this.lbl_gfbh = new DevComponents.DotNetBar.LabelX();
            this.txt_gfbh = new System.Windows.Forms.TextBox();
            this.lbl_gfmc = new DevComponents.DotNetBar.LabelX();
            this.txt_gfmc = new System.Windows.Forms.TextBox();
            this.lbl_wftwh = new DevComponents.DotNetBar.LabelX();
            this.chk_sfjryjs = new System.Windows.Forms.CheckBox();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.btn_Save = new DevComponents.DotNetBar.ButtonX();
            this.txt_Scyj = new System.Windows.Forms.TextBox();
            this.ddl_yjfl = new System.Windows.Forms.ComboBox();
            this.chk_sfAqyh = new System.Windows.Forms.CheckBox();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.lblsfAqx = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axPDFDiffPlugin1)).BeginInit();
            this.panel_Left.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            this.tabControlPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabControlPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).BeginInit();
            this.ControlPanel_Zx.SuspendLayout();
            this.PanelXmxx.SuspendLayout();
            this.panelGd.SuspendLayout();
            this.panelSjdj.SuspendLayout();
            this.panelKcdj.SuspendLayout();
            this.panelJnmb.SuspendLayout();
            this.panelLsjzdj.SuspendLayout();
            this.panelKzsnyly.SuspendLayout();
            this.panelJcxs.SuspendLayout();
            this.panelKzdj.SuspendLayout();
            this.panelKzsfld.SuspendLayout();
            this.panelJgtx.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar5)).BeginInit();
            this.panelFloat.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.axPDFDiffPlugin1);
            this.panelEx1.Controls.Add(this.expandableSplitter2);
            this.panelEx1.Controls.Add(this.panel_Left);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1069, 616);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // axPDFDiffPlugin1
            // 
            this.axPDFDiffPlugin1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axPDFDiffPlugin1.Enabled = true;
            this.axPDFDiffPlugin1.Location = new System.Drawing.Point(308, 0);
            this.axPDFDiffPlugin1.Name = "axPDFDiffPlugin1";
            this.axPDFDiffPlugin1.Size = new System.Drawing.Size(761, 616);
            this.axPDFDiffPlugin1.TabIndex = 1;
            this.axPDFDiffPlugin1.OnDbClkAnnot += new AxPDFPluginLib._IPDFDiffPluginEvents_OnDbClkAnnotEventHandler(this.axPDFDiffPlugin1_OnDbClkAnnot);
            // 
            // expandableSplitter2
            // 
            this.expandableSplitter2.BackColor2 = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter2.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandableSplitter2.ExpandableControl = this.panel_Left;
            this.expandableSplitter2.ExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter2.ExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter2.GripDarkColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter2.GripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitter2.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitter2.HotBackColor = System.Drawing.Color.FromArgb(252, 151, 61);
            this.expandableSplitter2.HotBackColor2 = System.Drawing.Color.FromArgb(255, 184, 94);
            this.expandableSplitter2.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.expandableSplitter2.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.expandableSplitter2.HotExpandFillColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter2.HotExpandLineColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.expandableSplitter2.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandableSplitter2.HotGripDarkColor = System.Drawing.Color.FromArgb(101, 147, 207);
            this.expandableSplitter2.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandableSplitter2.HotGripLightColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.expandableSplitter2.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.expandableSplitter2.Location = new System.Drawing.Point(298, 0);
            this.expandableSplitter2.Name = "expandableSplitter2";
            this.expandableSplitter2.Size = new System.Drawing.Size(10, 616);
            this.expandableSplitter2.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this.expandableSplitter2.TabIndex = 4;
            this.expandableSplitter2.TabStop = false;
            // 
            // panel_Left
            // 
            this.panel_Left.CanvasColor = System.Drawing.SystemColors.Control;
            this.panel_Left.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panel_Left.Controls.Add(this.tabControl1);
            this.panel_Left.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_Left.Location = new System.Drawing.Point(0, 0);
            this.panel_Left.Name = "panel_Left";
            this.panel_Left.Size = new System.Drawing.Size(298, 616);
            this.panel_Left.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panel_Left.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panel_Left.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panel_Left.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panel_Left.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panel_Left.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panel_Left.Style.GradientAngle = 90;
            this.panel_Left.TabIndex = 3;
            // 
            // tabControl1
            // 
            this.tabControl1.BackColor = System.Drawing.Color.Transparent;
            this.tabControl1.CanReorderTabs = true;
            this.tabControl1.Controls.Add(this.tabControlPanel1);
            this.tabControl1.Controls.Add(this.tabControlPanel2);
            this.tabControl1.Controls.Add(this.ControlPanel_Zx);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(298, 616);
            this.tabControl1.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabControl1.TabIndex = 2;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl1.Tabs.Add(this.tabItem1);
            this.tabControl1.Tabs.Add(this.tabItem2);
            this.tabControl1.Tabs.Add(this.tabItem3);
            this.tabControl1.Text = "tabControl1";
            // 
            // tabControlPanel1
            // 
            this.tabControlPanel1.Controls.Add(this.panelEx2);
            this.tabControlPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel1.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel1.Name = "tabControlPanel1";
            this.tabControlPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel1.Size = new System.Drawing.Size(298, 584);
            this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel1.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel1.Style.GradientAngle = 90;
            this.tabControlPanel1.TabIndex = 1;
            this.tabControlPanel1.TabItem = this.tabItem1;
            // 
            // panelEx2
            // 
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx2.Controls.Add(this.advTree1);
            this.panelEx2.Controls.Add(this.bar2);
            this.panelEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx2.Location = new System.Drawing.Point(1, 1);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(296, 582);
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 0;
            // 
            // advTree1
            // 
            this.advTree1.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.advTree1.AllowDrop = true;
            this.advTree1.BackColor = System.Drawing.SystemColors.Window;
            this.advTree1.BackgroundStyle.Class = "TreeBorderKey";
            this.advTree1.ContextMenuStrip = this.contextMenuStrip1;
            this.advTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.advTree1.Location = new System.Drawing.Point(0, 0);
            this.advTree1.Name = "advTree1";
            this.advTree1.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node_sgtsc});
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.PathSeparator = ";";
            this.advTree1.Size = new System.Drawing.Size(296, 547);
            this.advTree1.Styles.Add(this.elementStyle1);
            this.advTree1.TabIndex = 0;
            this.advTree1.Text = "advTree1";
            this.advTree1.DoubleClick += new System.EventHandler(this.advTree1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolSmCheck,
            this.ToolSplitScreen,
            this.ToolZg,
            this.ToolQxZg});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 154);
            // 
            // ToolSmCheck
            // 
            this.ToolSmCheck.Name = "ToolSmCheck";
            this.ToolSmCheck.Size = new System.Drawing.Size(152, 30);
            this.ToolSmCheck.Text = "已审";
            this.ToolSmCheck.Click += new System.EventHandler(this.ToolSmCheck_Click);
            // 
            // ToolSplitScreen
            // 
            this.ToolSplitScreen.Name = "ToolSplitScreen";
            this.ToolSplitScreen.Size = new System.Drawing.Size(152, 30);
            this.ToolSplitScreen.Text = "分屏";
            this.ToolSplitScreen.Click += new System.EventHandler(this.ToolSplitScreen_Click);
            // 
            // ToolZg
            // 
            this.ToolZg.Name = "ToolZg";
            this.ToolZg.Size = new System.Drawing.Size(152, 30);
            this.ToolZg.Text = "整改";
            this.ToolZg.Click += new System.EventHandler(this.ToolZg_Click);
            // 
            // ToolQxZg
            // 
            this.ToolQxZg.Name = "ToolQxZg";
            this.ToolQxZg.Size = new System.Drawing.Size(152, 30);
            this.ToolQxZg.Text = "取消整改";
            this.ToolQxZg.Click += new System.EventHandler(this.ToolQxZg_Click);
            // 
            // node_sgtsc
            // 
            this.node_sgtsc.DragDropEnabled = false;
            this.node_sgtsc.Expanded = true;
            this.node_sgtsc.Image = global::Minetro.Sczj.Properties.Resources.node1;
            this.node_sgtsc.Name = "node_sgtsc";
            this.node_sgtsc.Text = "施工图审查";
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // bar2
            // 
            this.bar2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar2.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnCheck,
            this.btnSplitScreen});
            this.bar2.Location = new System.Drawing.Point(0, 547);
            this.bar2.Name = "bar2";
            this.bar2.Size = new System.Drawing.Size(296, 35);
            this.bar2.Stretch = true;
            this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar2.TabIndex = 5;
            this.bar2.TabStop = false;
            this.bar2.Text = "bar2";
            // 
            // btnCheck
            // 
            this.btnCheck.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnCheck.Image = global::Minetro.Sczj.Properties.Resources.ReviewDone;
            this.btnCheck.ImagePaddingHorizontal = 8;
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Text = "&已审";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnSplitScreen
            // 
            this.btnSplitScreen.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnSplitScreen.Image = global::Minetro.Sczj.Properties.Resources.SplitScreen;
            this.btnSplitScreen.ImagePaddingHorizontal = 8;
            this.btnSplitScreen.Name = "btnSplitScreen";
            this.btnSplitScreen.Text = "&分屏";
            this.btnSplitScreen.Click += new System.EventHandler(this.btnSplitScreen_Click);
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this.tabControlPanel1;
            this.tabItem1.Name = "tabItem1";
            this.tabItem1.Text = "图纸信息";
            // 
            // tabControlPanel2
            // 
            this.tabControlPanel2.Controls.Add(this.tabControl2);
            this.tabControlPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel2.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel2.Name = "tabControlPanel2";
            this.tabControlPanel2.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel2.Size = new System.Drawing.Size(298, 584);
            this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel2.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel2.Style.GradientAngle = 90;
            this.tabControlPanel2.TabIndex = 2;
            this.tabControlPanel2.TabItem = this.tabItem2;
            // 
            // tabControl2
            // 
            this.tabControl2.CanReorderTabs = true;
            this.tabControl2.Controls.Add(this.tabControlPanel3);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(1, 1);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedTabFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.tabControl2.SelectedTabIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(296, 582);
            this.tabControl2.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabControl2.TabIndex = 0;
            this.tabControl2.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl2.Tabs.Add(this.tabItem4);
            this.tabControl2.Text = "tabControl2";
            // 
            // tabControlPanel3
            // 
            this.tabControlPanel3.Controls.Add(this.dataGridViewX1);
            this.tabControlPanel3.Controls.Add(this.bar4);
            this.tabControlPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel3.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel3.Name = "tabControlPanel3";
            this.tabControlPanel3.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel3.Size = new System.Drawing.Size(296, 550);
            this.tabControlPanel3.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel3.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel3.Style.GradientAngle = 90;
            this.tabControlPanel3.TabIndex = 1;
            this.tabControlPanel3.TabItem = this.tabItem4;
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.AllowUserToAddRows = false;
            this.dataGridViewX1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridViewX1.ColumnHeadersHeight = 34;
            this.dataGridViewX1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.scyjbID,
            this.sclc,
            this.sczy,
            this.sfjryjs,
            this.scyj,
            this.TzFileName});
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX1.Location = new System.Drawing.Point(1, 1);
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.ReadOnly = true;
            this.dataGridViewX1.RowHeadersVisible = false;
            this.dataGridViewX1.RowTemplate.Height = 23;
            this.dataGridViewX1.Size = new System.Drawing.Size(294, 513);
            this.dataGridViewX1.TabIndex = 26;
            // 
            // scyjbID
            // 
            this.scyjbID.DataPropertyName = "scyjbID";
            this.scyjbID.HeaderText = "scyjbID";
            this.scyjbID.Name = "scyjbID";
            this.scyjbID.ReadOnly = true;
            this.scyjbID.Visible = false;
            // 
            // sclc
            // 
            this.sclc.DataPropertyName = "sclc";
            this.sclc.HeaderText = "轮次";
            this.sclc.Name = "sclc";
            this.sclc.ReadOnly = true;
            this.sclc.Width = 62;
            // 
            // sczy
            // 
            this.sczy.DataPropertyName = "sczy";
            this.sczy.HeaderText = "专业";
            this.sczy.Name = "sczy";
            this.sczy.ReadOnly = true;
            this.sczy.Width = 62;
            // 
            // sfjryjs
            // 
            this.sfjryjs.DataPropertyName = "sfjryjs";
            this.sfjryjs.HeaderText = "是否加入意见书";
            this.sfjryjs.Name = "sfjryjs";
            this.sfjryjs.ReadOnly = true;
            this.sfjryjs.Width = 65;
            // 
            // scyj
            // 
            this.scyj.DataPropertyName = "scyj";
            this.scyj.HeaderText = "审查意见";
            this.scyj.Name = "scyj";
            this.scyj.ReadOnly = true;
            this.scyj.Width = 300;
            // 
            // TzFileName
            // 
            this.TzFileName.DataPropertyName = "TzFileName";
            this.TzFileName.HeaderText = "图纸名称";
            this.TzFileName.Name = "TzFileName";
            this.TzFileName.ReadOnly = true;
            this.TzFileName.Width = 150;
            // 
            // bar4
            // 
            this.bar4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar4.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnAddYj,
            this.btnDelYj,
            this.btnAddscyj});
            this.bar4.Location = new System.Drawing.Point(1, 514);
            this.bar4.Name = "bar4";
            this.bar4.Size = new System.Drawing.Size(294, 35);
            this.bar4.Stretch = true;
            this.bar4.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.bar4.TabIndex = 27;
            this.bar4.TabStop = false;
            this.bar4.Text = "bar4";
            // 
            // btnAddYj
            // 
            this.btnAddYj.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnAddYj.Image = global::Minetro.Sczj.Properties.Resources.add;
            this.btnAddYj.ImagePaddingHorizontal = 8;
            this.btnAddYj.Name = "btnAddYj";
            this.btnAddYj.Text = "&新增意见";
            this.btnAddYj.Click += new System.EventHandler(this.btnAddYj_Click);
            // 
            // btnDelYj
            // 
            this.btnDelYj.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnDelYj.Image = global::Minetro.Sczj.Properties.Resources.delete;
            this.btnDelYj.ImagePaddingHorizontal = 8;
            this.btnDelYj.Name = "btnDelYj";
            this.btnDelYj.Text = "&删除意见";
            this.btnDelYj.Click += new System.EventHandler(this.btnDelYj_Click);
            // 
            // btnAddscyj
            // 
            this.btnAddscyj.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnAddscyj.Image = global::Minetro.Sczj.Properties.Resources.add;
            this.btnAddscyj.ImagePaddingHorizontal = 8;
            this.btnAddscyj.Name = "btnAddscyj";
            this.btnAddscyj.Text = "&新增意见（单）";
            this.btnAddscyj.Click += new System.EventHandler(this.btnAddscyj_Click);
            // 
            // tabItem4
            // 
            this.tabItem4.AttachedControl = this.tabControlPanel3;
            this.tabItem4.Name = "tabItem4";
            this.tabItem4.Text = "本专业";
            // 
            // tabItem2
            // 
            this.tabItem2.AttachedControl = this.tabControlPanel2;
            this.tabItem2.Name = "tabItem2";
            this.tabItem2.Text = "审查意见";
            // 
            // ControlPanel_Zx
            // 
            this.ControlPanel_Zx.Controls.Add(this.PanelXmxx);
            this.ControlPanel_Zx.Controls.Add(this.bar5);
            this.ControlPanel_Zx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlPanel_Zx.Location = new System.Drawing.Point(0, 32);
            this.ControlPanel_Zx.Name = "ControlPanel_Zx";
            this.ControlPanel_Zx.Padding = new System.Windows.Forms.Padding(1);
            this.ControlPanel_Zx.Size = new System.Drawing.Size(298, 584);
            this.ControlPanel_Zx.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.ControlPanel_Zx.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.ControlPanel_Zx.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.ControlPanel_Zx.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.ControlPanel_Zx.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.ControlPanel_Zx.Style.GradientAngle = 90;
            this.ControlPanel_Zx.TabIndex = 3;
            this.ControlPanel_Zx.TabItem = this.tabItem3;
            // 
            // PanelXmxx
            // 
            this.PanelXmxx.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelXmxx.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelXmxx.Controls.Add(this.panelJgtx);
            this.PanelXmxx.Controls.Add(this.panelKzsfld);
            this.PanelXmxx.Controls.Add(this.panelKzdj);
            this.PanelXmxx.Controls.Add(this.panelJcxs);
            this.PanelXmxx.Controls.Add(this.panelKzsnyly);
            this.PanelXmxx.Controls.Add(this.panelLsjzdj);
            this.PanelXmxx.Controls.Add(this.panelJnmb);
            this.PanelXmxx.Controls.Add(this.panelKcdj);
            this.PanelXmxx.Controls.Add(this.panelSjdj);
            this.PanelXmxx.Controls.Add(this.panelGd);
            this.PanelXmxx.Location = new System.Drawing.Point(4, 4);
            this.PanelXmxx.Name = "PanelXmxx";
            this.PanelXmxx.Size = new System.Drawing.Size(287, 470);
            this.PanelXmxx.TabIndex = 40;
            // 
            // panelGd
            // 
            this.panelGd.Controls.Add(this.txtJzmj);
            this.panelGd.Controls.Add(this.lblJzmj);
            this.panelGd.Location = new System.Drawing.Point(5, 3);
            this.panelGd.Name = "panelGd";
            this.panelGd.Size = new System.Drawing.Size(279, 30);
            this.panelGd.TabIndex = 148;
            // 
            // txtJzmj
            // 
            this.txtJzmj.Border.Class = "TextBoxBorder";
            this.txtJzmj.Location = new System.Drawing.Point(106, 2);
            this.txtJzmj.Name = "txtJzmj";
            this.txtJzmj.Size = new System.Drawing.Size(170, 28);
            this.txtJzmj.TabIndex = 57;
            this.txtJzmj.Tag = "jzmj";
            // 
            // lblJzmj
            // 
            this.lblJzmj.Location = new System.Drawing.Point(4, 2);
            this.lblJzmj.Name = "lblJzmj";
            this.lblJzmj.Size = new System.Drawing.Size(105, 21);
            this.lblJzmj.TabIndex = 56;
            this.lblJzmj.Text = "建筑面积（㎡）：";
            // 
            // panelSjdj
            // 
            this.panelSjdj.Controls.Add(this.lblSjdj);
            this.panelSjdj.Controls.Add(this.cmbSjdj);
            this.panelSjdj.Location = new System.Drawing.Point(5, 36);
            this.panelSjdj.Name = "panelSjdj";
            this.panelSjdj.Size = new System.Drawing.Size(279, 25);
            this.panelSjdj.TabIndex = 139;
            this.panelSjdj.Tag = "cmb|sjdj_com";
            // 
            // lblSjdj
            // 
            this.lblSjdj.Location = new System.Drawing.Point(2, 3);
            this.lblSjdj.Name = "lblSjdj";
            this.lblSjdj.Size = new System.Drawing.Size(69, 23);
            this.lblSjdj.TabIndex = 59;
            this.lblSjdj.Text = "设计等级：";
            // 
            // cmbSjdj
            // 
            this.cmbSjdj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSjdj.FormattingEnabled = true;
            this.cmbSjdj.Location = new System.Drawing.Point(105, 2);
            this.cmbSjdj.Name = "cmbSjdj";
            this.cmbSjdj.Size = new System.Drawing.Size(170, 26);
            this.cmbSjdj.TabIndex = 60;
            // 
            // panelKcdj
            // 
            this.panelKcdj.Controls.Add(this.lblKcdj);
            this.panelKcdj.Controls.Add(this.cmbKcdj);
            this.panelKcdj.Location = new System.Drawing.Point(5, 64);
            this.panelKcdj.Name = "panelKcdj";
            this.panelKcdj.Size = new System.Drawing.Size(279, 23);
            this.panelKcdj.TabIndex = 147;
            this.panelKcdj.Tag = "cmb|kcdj_com";
            // 
            // lblKcdj
            // 
            this.lblKcdj.Location = new System.Drawing.Point(4, 4);
            this.lblKcdj.Name = "lblKcdj";
            this.lblKcdj.Size = new System.Drawing.Size(67, 16);
            this.lblKcdj.TabIndex = 59;
            this.lblKcdj.Text = "勘察等级：";
            // 
            // cmbKcdj
            // 
            this.cmbKcdj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKcdj.FormattingEnabled = true;
            this.cmbKcdj.Location = new System.Drawing.Point(104, 2);
            this.cmbKcdj.Name = "cmbKcdj";
            this.cmbKcdj.Size = new System.Drawing.Size(170, 26);
            this.cmbKcdj.TabIndex = 60;
            // 
            // panelJnmb
            // 
            this.panelJnmb.Controls.Add(this.radioButton7);
            this.panelJnmb.Controls.Add(this.radioButton4);
            this.panelJnmb.Controls.Add(this.radioButton5);
            this.panelJnmb.Controls.Add(this.radioButton6);
            this.panelJnmb.Controls.Add(this.lblJnmb);
            this.panelJnmb.Location = new System.Drawing.Point(5, 90);
            this.panelJnmb.Name = "panelJnmb";
            this.panelJnmb.Size = new System.Drawing.Size(279, 22);
            this.panelJnmb.TabIndex = 140;
            this.panelJnmb.Tag = "rbl|jnmb";
            // 
            // radioButton7
            // 
            this.radioButton7.Location = new System.Drawing.Point(228, 4);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(51, 22);
            this.radioButton7.TabIndex = 128;
            this.radioButton7.Tag = "1";
            this.radioButton7.Text = "无";
            // 
            // radioButton4
            // 
            this.radioButton4.Location = new System.Drawing.Point(183, 4);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(69, 22);
            this.radioButton4.TabIndex = 127;
            this.radioButton4.Tag = "0";
            this.radioButton4.Text = "其他";
            // 
            // radioButton5
            // 
            this.radioButton5.Location = new System.Drawing.Point(138, 4);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(60, 22);
            this.radioButton5.TabIndex = 126;
            this.radioButton5.Tag = "65";
            this.radioButton5.Text = "65%";
            // 
            // radioButton6
            // 
            this.radioButton6.Location = new System.Drawing.Point(99, 4);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(60, 22);
            this.radioButton6.TabIndex = 125;
            this.radioButton6.Tag = "50";
            this.radioButton6.Text = "50%";
            // 
            // lblJnmb
            // 
            this.lblJnmb.Location = new System.Drawing.Point(3, 3);
            this.lblJnmb.Name = "lblJnmb";
            this.lblJnmb.Size = new System.Drawing.Size(68, 17);
            this.lblJnmb.TabIndex = 124;
            this.lblJnmb.Text = "节能目标：";
            // 
            // panelLsjzdj
            // 
            this.panelLsjzdj.Controls.Add(this.lblLsjzdj);
            this.panelLsjzdj.Controls.Add(this.radioButton8);
            this.panelLsjzdj.Controls.Add(this.radioButton9);
            this.panelLsjzdj.Controls.Add(this.radioButton10);
            this.panelLsjzdj.Controls.Add(this.radioButton11);
            this.panelLsjzdj.Location = new System.Drawing.Point(5, 115);
            this.panelLsjzdj.Name = "panelLsjzdj";
            this.panelLsjzdj.Size = new System.Drawing.Size(279, 21);
            this.panelLsjzdj.TabIndex = 141;
            this.panelLsjzdj.Tag = "rbl|lsjzdj";
            // 
            // lblLsjzdj
            // 
            this.lblLsjzdj.Location = new System.Drawing.Point(2, 4);
            this.lblLsjzdj.Name = "lblLsjzdj";
            this.lblLsjzdj.Size = new System.Drawing.Size(98, 16);
            this.lblLsjzdj.TabIndex = 133;
            this.lblLsjzdj.Text = "绿色建筑等级：";
            // 
            // radioButton8
            // 
            this.radioButton8.Location = new System.Drawing.Point(228, 3);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(87, 22);
            this.radioButton8.TabIndex = 137;
            this.radioButton8.Tag = "三星级";
            this.radioButton8.Text = "三星级";
            // 
            // radioButton9
            // 
            this.radioButton9.Location = new System.Drawing.Point(183, 3);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(87, 22);
            this.radioButton9.TabIndex = 136;
            this.radioButton9.Tag = "二星级";
            this.radioButton9.Text = "二星级";
            // 
            // radioButton10
            // 
            this.radioButton10.Location = new System.Drawing.Point(139, 3);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(87, 22);
            this.radioButton10.TabIndex = 135;
            this.radioButton10.Tag = "一星级";
            this.radioButton10.Text = "一星级";
            // 
            // radioButton11
            // 
            this.radioButton11.Location = new System.Drawing.Point(100, 3);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(51, 22);
            this.radioButton11.TabIndex = 134;
            this.radioButton11.Tag = "无";
            this.radioButton11.Text = "无";
            // 
            // panelKzsnyly
            // 
            this.panelKzsnyly.Controls.Add(this.checkBoxX9);
            this.panelKzsnyly.Controls.Add(this.checkBoxX5);
            this.panelKzsnyly.Controls.Add(this.checkBoxX6);
            this.panelKzsnyly.Controls.Add(this.checkBoxX7);
            this.panelKzsnyly.Controls.Add(this.checkBoxX8);
            this.panelKzsnyly.Controls.Add(this.checkBoxX4);
            this.panelKzsnyly.Controls.Add(this.checkBoxX3);
            this.panelKzsnyly.Controls.Add(this.checkBoxX2);
            this.panelKzsnyly.Controls.Add(this.checkBoxX1);
            this.panelKzsnyly.Controls.Add(this.lblKzsnyly);
            this.panelKzsnyly.Location = new System.Drawing.Point(5, 139);
            this.panelKzsnyly.Name = "panelKzsnyly";
            this.panelKzsnyly.Size = new System.Drawing.Size(279, 78);
            this.panelKzsnyly.TabIndex = 142;
            this.panelKzsnyly.Tag = "chl|qtkzsnyly";
            // 
            // checkBoxX9
            // 
            this.checkBoxX9.Location = new System.Drawing.Point(210, 55);
            this.checkBoxX9.Name = "checkBoxX9";
            this.checkBoxX9.Size = new System.Drawing.Size(37, 21);
            this.checkBoxX9.TabIndex = 117;
            this.checkBoxX9.Tag = "无";
            this.checkBoxX9.Text = "无";
            // 
            // checkBoxX5
            // 
            this.checkBoxX5.Location = new System.Drawing.Point(210, 14);
            this.checkBoxX5.Name = "checkBoxX5";
            this.checkBoxX5.Size = new System.Drawing.Size(65, 23);
            this.checkBoxX5.TabIndex = 113;
            this.checkBoxX5.Tag = "地表水";
            this.checkBoxX5.Text = "地表水";
            // 
            // checkBoxX6
            // 
            this.checkBoxX6.Location = new System.Drawing.Point(133, 34);
            this.checkBoxX6.Name = "checkBoxX6";
            this.checkBoxX6.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX6.TabIndex = 114;
            this.checkBoxX6.Tag = "海水";
            this.checkBoxX6.Text = "海水";
            // 
            // checkBoxX7
            // 
            this.checkBoxX7.Location = new System.Drawing.Point(11, 54);
            this.checkBoxX7.Name = "checkBoxX7";
            this.checkBoxX7.Size = new System.Drawing.Size(112, 23);
            this.checkBoxX7.TabIndex = 115;
            this.checkBoxX7.Tag = "太阳能光伏应用";
            this.checkBoxX7.Text = "太阳能光伏应用";
            // 
            // checkBoxX8
            // 
            this.checkBoxX8.Location = new System.Drawing.Point(11, 15);
            this.checkBoxX8.Name = "checkBoxX8";
            this.checkBoxX8.Size = new System.Drawing.Size(116, 23);
            this.checkBoxX8.TabIndex = 116;
            this.checkBoxX8.Tag = "太阳能光热应用";
            this.checkBoxX8.Text = "太阳能光热应用";
            // 
            // checkBoxX4
            // 
            this.checkBoxX4.Location = new System.Drawing.Point(11, 34);
            this.checkBoxX4.Name = "checkBoxX4";
            this.checkBoxX4.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX4.TabIndex = 112;
            this.checkBoxX4.Tag = "土壤";
            this.checkBoxX4.Text = "土壤";
            // 
            // checkBoxX3
            // 
            this.checkBoxX3.Location = new System.Drawing.Point(210, 34);
            this.checkBoxX3.Name = "checkBoxX3";
            this.checkBoxX3.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX3.TabIndex = 111;
            this.checkBoxX3.Tag = "风能";
            this.checkBoxX3.Text = "风能";
            // 
            // checkBoxX2
            // 
            this.checkBoxX2.Location = new System.Drawing.Point(133, 54);
            this.checkBoxX2.Name = "checkBoxX2";
            this.checkBoxX2.Size = new System.Drawing.Size(58, 23);
            this.checkBoxX2.TabIndex = 110;
            this.checkBoxX2.Tag = "其它";
            this.checkBoxX2.Text = "其它";
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.Location = new System.Drawing.Point(133, 14);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(70, 23);
            this.checkBoxX1.TabIndex = 109;
            this.checkBoxX1.Tag = "地下水";
            this.checkBoxX1.Text = "地下水";
            // 
            // lblKzsnyly
            // 
            this.lblKzsnyly.Location = new System.Drawing.Point(2, 1);
            this.lblKzsnyly.Name = "lblKzsnyly";
            this.lblKzsnyly.Size = new System.Drawing.Size(117, 18);
            this.lblKzsnyly.TabIndex = 108;
            this.lblKzsnyly.Text = "可再生资源利用：";
            // 
            // panelJcxs
            // 
            this.panelJcxs.Controls.Add(this.cmbJcxs);
            this.panelJcxs.Controls.Add(this.lblJcxs);
            this.panelJcxs.Location = new System.Drawing.Point(5, 220);
            this.panelJcxs.Name = "panelJcxs";
            this.panelJcxs.Size = new System.Drawing.Size(279, 27);
            this.panelJcxs.TabIndex = 143;
            this.panelJcxs.Tag = "cmb|jcxs_com";
            // 
            // cmbJcxs
            // 
            this.cmbJcxs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJcxs.FormattingEnabled = true;
            this.cmbJcxs.Location = new System.Drawing.Point(72, 2);
            this.cmbJcxs.Name = "cmbJcxs";
            this.cmbJcxs.Size = new System.Drawing.Size(193, 26);
            this.cmbJcxs.TabIndex = 120;
            // 
            // lblJcxs
            // 
            this.lblJcxs.Location = new System.Drawing.Point(1, 3);
            this.lblJcxs.Name = "lblJcxs";
            this.lblJcxs.Size = new System.Drawing.Size(69, 14);
            this.lblJcxs.TabIndex = 119;
            this.lblJcxs.Text = "基础形式：";
            // 
            // panelKzdj
            // 
            this.panelKzdj.Controls.Add(this.checkBoxX29);
            this.panelKzdj.Controls.Add(this.checkBoxX30);
            this.panelKzdj.Controls.Add(this.checkBoxX31);
            this.panelKzdj.Controls.Add(this.checkBoxX32);
            this.panelKzdj.Controls.Add(this.lblKzdj);
            this.panelKzdj.Location = new System.Drawing.Point(5, 250);
            this.panelKzdj.Name = "panelKzdj";
            this.panelKzdj.Size = new System.Drawing.Size(279, 24);
            this.panelKzdj.TabIndex = 144;
            this.panelKzdj.Tag = "chl|kzdj";
            // 
            // checkBoxX29
            // 
            this.checkBoxX29.Location = new System.Drawing.Point(224, 6);
            this.checkBoxX29.Name = "checkBoxX29";
            this.checkBoxX29.Size = new System.Drawing.Size(53, 16);
            this.checkBoxX29.TabIndex = 128;
            this.checkBoxX29.Tag = "三级";
            this.checkBoxX29.Text = "三级";
            // 
            // checkBoxX30
            // 
            this.checkBoxX30.Location = new System.Drawing.Point(176, 6);
            this.checkBoxX30.Name = "checkBoxX30";
            this.checkBoxX30.Size = new System.Drawing.Size(50, 16);
            this.checkBoxX30.TabIndex = 127;
            this.checkBoxX30.Tag = "二级";
            this.checkBoxX30.Text = "二级";
            // 
            // checkBoxX31
            // 
            this.checkBoxX31.Location = new System.Drawing.Point(63, 6);
            this.checkBoxX31.Name = "checkBoxX31";
            this.checkBoxX31.Size = new System.Drawing.Size(63, 17);
            this.checkBoxX31.TabIndex = 125;
            this.checkBoxX31.Tag = "特一级";
            this.checkBoxX31.Text = "特一级";
            // 
            // checkBoxX32
            // 
            this.checkBoxX32.Location = new System.Drawing.Point(123, 6);
            this.checkBoxX32.Name = "checkBoxX32";
            this.checkBoxX32.Size = new System.Drawing.Size(57, 17);
            this.checkBoxX32.TabIndex = 126;
            this.checkBoxX32.Tag = "一级";
            this.checkBoxX32.Text = "一级";
            // 
            // lblKzdj
            // 
            this.lblKzdj.Location = new System.Drawing.Point(-2, 4);
            this.lblKzdj.Name = "lblKzdj";
            this.lblKzdj.Size = new System.Drawing.Size(66, 19);
            this.lblKzdj.TabIndex = 123;
            this.lblKzdj.Text = "抗震等级：";
            // 
            // panelKzsfld
            // 
            this.panelKzsfld.Controls.Add(this.radioButton23);
            this.panelKzsfld.Controls.Add(this.radioButton24);
            this.panelKzsfld.Controls.Add(this.radioButton25);
            this.panelKzsfld.Controls.Add(this.lblKzsfld);
            this.panelKzsfld.Location = new System.Drawing.Point(5, 277);
            this.panelKzsfld.Name = "panelKzsfld";
            this.panelKzsfld.Size = new System.Drawing.Size(279, 23);
            this.panelKzsfld.TabIndex = 145;
            this.panelKzsfld.Tag = "rbl|kzsfld";
            // 
            // radioButton23
            // 
            this.radioButton23.Location = new System.Drawing.Point(216, 4);
            this.radioButton23.Name = "radioButton23";
            this.radioButton23.Size = new System.Drawing.Size(69, 22);
            this.radioButton23.TabIndex = 137;
            this.radioButton23.Tag = "八度";
            this.radioButton23.Text = "八度";
            // 
            // radioButton24
            // 
            this.radioButton24.Location = new System.Drawing.Point(159, 4);
            this.radioButton24.Name = "radioButton24";
            this.radioButton24.Size = new System.Drawing.Size(69, 22);
            this.radioButton24.TabIndex = 136;
            this.radioButton24.Tag = "七度";
            this.radioButton24.Text = "七度";
            // 
            // radioButton25
            // 
            this.radioButton25.Location = new System.Drawing.Point(100, 4);
            this.radioButton25.Name = "radioButton25";
            this.radioButton25.Size = new System.Drawing.Size(69, 22);
            this.radioButton25.TabIndex = 135;
            this.radioButton25.Tag = "六度";
            this.radioButton25.Text = "六度";
            // 
            // lblKzsfld
            // 
            this.lblKzsfld.Location = new System.Drawing.Point(2, 4);
            this.lblKzsfld.Name = "lblKzsfld";
            this.lblKzsfld.Size = new System.Drawing.Size(92, 17);
            this.lblKzsfld.TabIndex = 134;
            this.lblKzsfld.Text = "抗震设防烈度：";
            // 
            // panelJgtx
            // 
            this.panelJgtx.Controls.Add(this.labelX5);
            this.panelJgtx.Controls.Add(this.cmbJgtx);
            this.panelJgtx.Location = new System.Drawing.Point(5, 303);
            this.panelJgtx.Name = "panelJgtx";
            this.panelJgtx.Size = new System.Drawing.Size(279, 27);
            this.panelJgtx.TabIndex = 146;
            this.panelJgtx.Tag = "cmb|jgtx_com";
            // 
            // labelX5
            // 
            this.labelX5.Location = new System.Drawing.Point(1, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(69, 14);
            this.labelX5.TabIndex = 119;
            this.labelX5.Text = "结构体系：";
            // 
            // cmbJgtx
            // 
            this.cmbJgtx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJgtx.FormattingEnabled = true;
            this.cmbJgtx.Location = new System.Drawing.Point(72, 2);
            this.cmbJgtx.Name = "cmbJgtx";
            this.cmbJgtx.Size = new System.Drawing.Size(193, 26);
            this.cmbJgtx.TabIndex = 120;
            // 
            // bar5
            // 
            this.bar5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar5.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar5.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnSaveXmxx});
            this.bar5.Location = new System.Drawing.Point(1, 548);
            this.bar5.Name = "bar5";
            this.bar5.Size = new System.Drawing.Size(296, 35);
            this.bar5.Stretch = true;
            this.bar5.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.bar5.TabIndex = 24;
            this.bar5.TabStop = false;
            this.bar5.Text = "bar5";
            // 
            // btnSaveXmxx
            // 
            this.btnSaveXmxx.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnSaveXmxx.Image = global::Minetro.Sczj.Properties.Resources.Save;
            this.btnSaveXmxx.ImagePaddingHorizontal = 8;
            this.btnSaveXmxx.Name = "btnSaveXmxx";
            this.btnSaveXmxx.Text = "&保存";
            this.btnSaveXmxx.Click += new System.EventHandler(this.btnSaveXmxx_Click);
            // 
            // tabItem3
            // 
            this.tabItem3.AttachedControl = this.ControlPanel_Zx;
            this.tabItem3.Name = "tabItem3";
            this.tabItem3.Text = "单体信息";
            // 
            // panelFloat
            // 
            this.panelFloat.AutoSize = true;
            this.panelFloat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFloat.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.panelFloat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFloat.Controls.Add(this.panel6);
            this.panelFloat.Controls.Add(this.chk_sfjryjs);
            this.panelFloat.Controls.Add(this.labelX4);
            this.panelFloat.Controls.Add(this.panel1);
            this.panelFloat.Controls.Add(this.labelX3);
            this.panelFloat.Controls.Add(this.btn_Save);
            this.panelFloat.Controls.Add(this.txt_Scyj);
            this.panelFloat.Controls.Add(this.ddl_yjfl);
            this.panelFloat.Controls.Add(this.chk_sfAqyh);
            this.panelFloat.Controls.Add(this.labelX2);
            this.panelFloat.Controls.Add(this.labelX1);
            this.panelFloat.Controls.Add(this.lblsfAqx);
            this.panelFloat.Location = new System.Drawing.Point(289, 124);
            this.panelFloat.Name = "panelFloat";
            this.panelFloat.Size = new System.Drawing.Size(491, 372);
            this.panelFloat.TabIndex = 10;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.txt_wftwh);
            this.panel6.Controls.Add(this.lbl_gfbh);
            this.panel6.Controls.Add(this.txt_gfbh);
            this.panel6.Controls.Add(this.lbl_gfmc);
            this.panel6.Controls.Add(this.txt_gfmc);
            this.panel6.Controls.Add(this.lbl_wftwh);
            this.panel6.Location = new System.Drawing.Point(3, 94);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(141, 145);
            this.panel6.TabIndex = 25;
            // 
            // txt_wftwh
            // 
            this.txt_wftwh.Location = new System.Drawing.Point(3, 121);
            this.txt_wftwh.Name = "txt_wftwh";
            this.txt_wftwh.Size = new System.Drawing.Size(135, 28);
            this.txt_wftwh.TabIndex = 24;
            // 
            // lbl_gfbh
            // 
            this.lbl_gfbh.Location = new System.Drawing.Point(33, 5);
            this.lbl_gfbh.Name = "lbl_gfbh";
            this.lbl_gfbh.Size = new System.Drawing.Size(63, 19);
            this.lbl_gfbh.TabIndex = 18;
            this.lbl_gfbh.Text = "规范编号";
            this.lbl_gfbh.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lbl_gfbh.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txt_gfbh
            // 
            this.txt_gfbh.Location = new System.Drawing.Point(3, 25);
            this.txt_gfbh.Name = "txt_gfbh";
            this.txt_gfbh.Size = new System.Drawing.Size(135, 28);
            this.txt_gfbh.TabIndex = 20;
            // 
            // lbl_gfmc
            // 
            this.lbl_gfmc.Location = new System.Drawing.Point(33, 52);
            this.lbl_gfmc.Name = "lbl_gfmc";
            this.lbl_gfmc.Size = new System.Drawing.Size(63, 19);
            this.lbl_gfmc.TabIndex = 21;
            this.lbl_gfmc.Text = "规范名称";
            this.lbl_gfmc.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lbl_gfmc.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txt_gfmc
            // 
            this.txt_gfmc.Location = new System.Drawing.Point(3, 73);
            this.txt_gfmc.Name = "txt_gfmc";
            this.txt_gfmc.Size = new System.Drawing.Size(135, 28);
            this.txt_gfmc.TabIndex = 22;
            // 
            // lbl_wftwh
            // 
            this.lbl_wftwh.Location = new System.Drawing.Point(30, 100);
            this.lbl_wftwh.Name = "lbl_wftwh";
            this.lbl_wftwh.Size = new System.Drawing.Size(74, 19);
            this.lbl_wftwh.TabIndex = 23;
            this.lbl_wftwh.Text = "违反条文号";
            this.lbl_wftwh.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lbl_wftwh.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // chk_sfjryjs
            // 
            this.chk_sfjryjs.AutoSize = true;
            this.chk_sfjryjs.Location = new System.Drawing.Point(69, 346);
            this.chk_sfjryjs.Name = "chk_sfjryjs";
            this.chk_sfjryjs.Size = new System.Drawing.Size(22, 21);
            this.chk_sfjryjs.TabIndex = 17;
            this.chk_sfjryjs.UseVisualStyleBackColor = true;
            // 
            // labelX4
            // 
            this.labelX4.Location = new System.Drawing.Point(27, 321);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(94, 19);
            this.labelX4.TabIndex = 16;
            this.labelX4.Text = "是否加入意见书";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX4.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButton3);
            this.panel1.Controls.Add(this.radioButton2);
            this.panel1.Controls.Add(this.radioButton1);
            this.panel1.Location = new System.Drawing.Point(6, 21);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(138, 66);
            this.panel1.TabIndex = 15;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Checked = true;
            this.radioButton3.Location = new System.Drawing.Point(27, 51);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(105, 22);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.TabStop = true;
            this.radioButton3.Tag = "qtwt";
            this.radioButton3.Text = "其他意见";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(27, 29);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(123, 22);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Tag = "qzxbz";
            this.radioButton2.Text = "应执行条文";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(27, 7);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(123, 22);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.Tag = "qzxtw";
            this.radioButton1.Text = "强制性条文";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // labelX3
            // 
            this.labelX3.Location = new System.Drawing.Point(29, -1);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(82, 23);
            this.labelX3.TabIndex = 14;
            this.labelX3.Text = "强条强标分类";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX3.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // btn_Save
            // 
            this.btn_Save.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_Save.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_Save.Location = new System.Drawing.Point(281, 340);
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Size = new System.Drawing.Size(75, 23);
            this.btn_Save.TabIndex = 12;
            this.btn_Save.Text = "保 存";
            // 
            // txt_Scyj
            // 
            this.txt_Scyj.Font = new System.Drawing.Font("宋体", 12F);
            this.txt_Scyj.Location = new System.Drawing.Point(150, 30);
            this.txt_Scyj.MaxLength = 0;
            this.txt_Scyj.Multiline = true;
            this.txt_Scyj.Name = "txt_Scyj";
            this.txt_Scyj.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_Scyj.Size = new System.Drawing.Size(336, 301);
            this.txt_Scyj.TabIndex = 11;
            // 
            // ddl_yjfl
            // 
            this.ddl_yjfl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddl_yjfl.FormattingEnabled = true;
            this.ddl_yjfl.Location = new System.Drawing.Point(10, 299);
            this.ddl_yjfl.Name = "ddl_yjfl";
            this.ddl_yjfl.Size = new System.Drawing.Size(131, 26);
            this.ddl_yjfl.TabIndex = 10;
            // 
            // chk_sfAqyh
            // 
            this.chk_sfAqyh.AutoSize = true;
            this.chk_sfAqyh.Location = new System.Drawing.Point(69, 264);
            this.chk_sfAqyh.Name = "chk_sfAqyh";
            this.chk_sfAqyh.Size = new System.Drawing.Size(22, 21);
            this.chk_sfAqyh.TabIndex = 9;
            this.chk_sfAqyh.UseVisualStyleBackColor = true;
            // 
            // labelX2
            // 
            this.labelX2.Location = new System.Drawing.Point(243, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(85, 21);
            this.labelX2.TabIndex = 7;
            this.labelX2.Text = "审查意见";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX2.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX1
            // 
            this.labelX1.Location = new System.Drawing.Point(44, 278);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(57, 20);
            this.labelX1.TabIndex = 6;
            this.labelX1.Text = "意见分类";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelX1.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lblsfAqx
            // 
            this.lblsfAqx.Location = new System.Drawing.Point(9, 244);
            this.lblsfAqx.Name = "lblsfAqx";
            this.lblsfAqx.Size = new System.Drawing.Size(115, 20);
            this.lblsfAqx.TabIndex = 4;
            this.lblsfAqx.Text = "是否严重安全隐患";
            this.lblsfAqx.TextAlignment = System.Drawing.StringAlignment.Far;
            this.lblsfAqx.TextLineAlignment = System.Drawing.StringAlignment.Far;
            // 
            // UC_WjtzSc
            // 
            this.Controls.Add(this.panelFloat);
            this.Controls.Add(this.panelEx1);
            this.DoubleBuffered = true;
            this.Name = "UC_WjtzSc";
            this.Size = new System.Drawing.Size(1069, 616);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axPDFDiffPlugin1)).EndInit();
            this.panel_Left.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            this.tabControlPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabControlPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).EndInit();
            this.ControlPanel_Zx.ResumeLayout(false);
            this.PanelXmxx.ResumeLayout(false);
            this.panelGd.ResumeLayout(false);
            this.panelSjdj.ResumeLayout(false);
            this.panelKcdj.ResumeLayout(false);
            this.panelJnmb.ResumeLayout(false);
            this.panelLsjzdj.ResumeLayout(false);
            this.panelKzsnyly.ResumeLayout(false);
            this.panelJcxs.ResumeLayout(false);
            this.panelKzdj.ResumeLayout(false);
            this.panelKzsfld.ResumeLayout(false);
            this.panelJgtx.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar5)).EndInit();
            this.panelFloat.ResumeLayout(false);
            this.panelFloat.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private AxPDFPluginLib.AxPDFDiffPlugin axPDFDiffPlugin1;
        private DevComponents.DotNetBar.ExpandableSplitter expandableSplitter2;
        private DevComponents.DotNetBar.PanelEx panel_Left;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.AdvTree.AdvTree advTree1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolSmCheck;
        private System.Windows.Forms.ToolStripMenuItem ToolSplitScreen;
        private System.Windows.Forms.ToolStripMenuItem ToolZg;
        private System.Windows.Forms.ToolStripMenuItem ToolQxZg;
        private DevComponents.AdvTree.Node node_sgtsc;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.ButtonItem btnCheck;
        private DevComponents.DotNetBar.ButtonItem btnSplitScreen;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
        private DevComponents.DotNetBar.TabControl tabControl2;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel3;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX1;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyjbID;
        private System.Windows.Forms.DataGridViewTextBoxColumn sclc;
        private System.Windows.Forms.DataGridViewTextBoxColumn sczy;
        private System.Windows.Forms.DataGridViewTextBoxColumn sfjryjs;
        private System.Windows.Forms.DataGridViewTextBoxColumn scyj;
        private System.Windows.Forms.DataGridViewTextBoxColumn TzFileName;
        private DevComponents.DotNetBar.Bar bar4;
        private DevComponents.DotNetBar.ButtonItem btnAddYj;
        private DevComponents.DotNetBar.ButtonItem btnDelYj;
        private DevComponents.DotNetBar.ButtonItem btnAddscyj;
        private DevComponents.DotNetBar.TabItem tabItem4;
        private DevComponents.DotNetBar.TabItem tabItem2;
        private DevComponents.DotNetBar.TabControlPanel ControlPanel_Zx;
        private DevComponents.DotNetBar.Controls.GroupPanel PanelXmxx;
        private DevComponents.DotNetBar.Bar bar5;
        private System.Windows.Forms.Panel panelGd;
        private DevComponents.DotNetBar.Controls.TextBoxX txtJzmj;
        private DevComponents.DotNetBar.LabelX lblJzmj;
        private System.Windows.Forms.Panel panelSjdj;
        private DevComponents.DotNetBar.LabelX lblSjdj;
        private System.Windows.Forms.ComboBox cmbSjdj;
        private System.Windows.Forms.Panel panelKcdj;
        private DevComponents.DotNetBar.LabelX lblKcdj;
        private System.Windows.Forms.ComboBox cmbKcdj;
        private System.Windows.Forms.Panel panelJnmb;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton6;
        private DevComponents.DotNetBar.LabelX lblJnmb;
        private System.Windows.Forms.Panel panelLsjzdj;
        private DevComponents.DotNetBar.LabelX lblLsjzdj;
        private System.Windows.Forms.RadioButton radioButton8;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton11;
        private System.Windows.Forms.Panel panelKzsnyly;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX9;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX5;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX6;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX7;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX8;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX4;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX3;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX2;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private DevComponents.DotNetBar.LabelX lblKzsnyly;
        private System.Windows.Forms.Panel panelJcxs;
        private System.Windows.Forms.ComboBox cmbJcxs;
        private DevComponents.DotNetBar.LabelX lblJcxs;
        private System.Windows.Forms.Panel panelKzdj;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX29;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX30;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX31;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX32;
        private DevComponents.DotNetBar.LabelX lblKzdj;
        private System.Windows.Forms.Panel panelKzsfld;
        private System.Windows.Forms.RadioButton radioButton23;
        private System.Windows.Forms.RadioButton radioButton24;
        private System.Windows.Forms.RadioButton radioButton25;
        private DevComponents.DotNetBar.LabelX lblKzsfld;
        private System.Windows.Forms.Panel panelJgtx;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.ComboBox cmbJgtx;
        private DevComponents.DotNetBar.ButtonItem btnSaveXmxx;
        private DevComponents.DotNetBar.TabItem tabItem3;
        private System.Windows.Forms.Panel panelFloat;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txt_wftwh;
        private DevComponents.DotNetBar.LabelX lbl_gfbh;
        private System.Windows.Forms.TextBox txt_gfbh;
        private DevComponents.DotNetBar.LabelX lbl_gfmc;
        private System.Windows.Forms.TextBox txt_gfmc;
        private DevComponents.DotNetBar.LabelX lbl_wftwh;
        private System.Windows.Forms.CheckBox chk_sfjryjs;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.ButtonX btn_Save;
        private System.Windows.Forms.TextBox txt_Scyj;
        private System.Windows.Forms.ComboBox ddl_yjfl;
        private System.Windows.Forms.CheckBox chk_sfAqyh;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX lblsfAqx;
    }
}
