using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Windows.Forms;
using Bigdesk8;
using System.Data.Common;
using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using ICSharpCode.SharpZipLib.Zip;
using DevComponents.DotNetBar;
using JWT;
using Newtonsoft.Json.Linq;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using Minetro.Sczj.Properties;

namespace Minetro.Sczj
{
    public partial class UC_WjtzSc_BIMFACE_BIM_CAD_PDF : System.Windows.Forms.UserControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_WjtzSc_BIMFACE_BIM_CAD_PDF));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.tabControl_TZ = new System.Windows.Forms.TabControl();
            this.tabPage_PDF = new System.Windows.Forms.TabPage();
            this.axAnyPDFActiveX1 = new AxAnyPDFActiveXLib.AxAnyPDFActiveX();
            this.tabPage_CAD = new System.Windows.Forms.TabPage();
            this.tabControl_BIMFACE = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel5 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabItem7 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel6 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabItem8 = new DevComponents.DotNetBar.TabItem(this.components);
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
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabControl2 = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel3 = new DevComponents.DotNetBar.TabControlPanel();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.dataGridViewX1 = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.xh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tz_Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sclc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sczy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sfjryjs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scyj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TzFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TzxxID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtgcID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xmsczy_com = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sclc_com = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scr_sf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scjlbID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scyjbID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMFaceFileId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMAnnotationList = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMAnnotationCurrentState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TZ_Sczy_code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bar4 = new DevComponents.DotNetBar.Bar();
            this.btnAddYj = new DevComponents.DotNetBar.ButtonItem();
            this.btnDelYj = new DevComponents.DotNetBar.ButtonItem();
            this.btnAddscyj = new DevComponents.DotNetBar.ButtonItem();
            this.bar3 = new DevComponents.DotNetBar.Bar();
            this.tabItem4 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel4 = new DevComponents.DotNetBar.TabControlPanel();
            this.panelEx4 = new DevComponents.DotNetBar.PanelEx();
            this.dataGridViewX2 = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.xh_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tz_Type_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sclc_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sczy_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sfjryjs_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scyj_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TzFileName_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TzxxID_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dtgcID_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xmsczy_com_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sclc_com_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scr_sf_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scjlbID_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scyjbID_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMFaceFileId_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMAnnotationList_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BIMAnnotationCurrentState_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TZ_Sczy_code_QTZY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabItem5 = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.ControlPanel_Zx = new DevComponents.DotNetBar.TabControlPanel();
            this.PanelXmxx = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.txtjzyt = new Bigdesk8.Windows.Controls.DBMemoBox();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkBoxX12 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX10 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX11 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX13 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtsygn = new Bigdesk8.Windows.Controls.DBMemoBox();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButton12 = new System.Windows.Forms.RadioButton();
            this.radioButton13 = new System.Windows.Forms.RadioButton();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.panelJgtx = new System.Windows.Forms.Panel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.cmbJgtx = new System.Windows.Forms.ComboBox();
            this.panelKzsflb = new System.Windows.Forms.Panel();
            this.checkBoxX26 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX27 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX28 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblKzsflb = new DevComponents.DotNetBar.LabelX();
            this.panelCdlb = new System.Windows.Forms.Panel();
            this.checkBoxX15 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX18 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX24 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX25 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblCdlb = new DevComponents.DotNetBar.LabelX();
            this.panelGd = new System.Windows.Forms.Panel();
            this.txtCs_dx = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblCs_dx = new DevComponents.DotNetBar.LabelX();
            this.txtCs_ds = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblCs_ds = new DevComponents.DotNetBar.LabelX();
            this.txtJzmj = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblJzmj = new DevComponents.DotNetBar.LabelX();
            this.txtgd = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.lblgd = new DevComponents.DotNetBar.LabelX();
            this.panelKcdj = new System.Windows.Forms.Panel();
            this.lblKcdj = new DevComponents.DotNetBar.LabelX();
            this.cmbKcdj = new System.Windows.Forms.ComboBox();
            this.panelKzsfld = new System.Windows.Forms.Panel();
            this.radioButton23 = new System.Windows.Forms.RadioButton();
            this.radioButton24 = new System.Windows.Forms.RadioButton();
            this.radioButton25 = new System.Windows.Forms.RadioButton();
            this.lblKzsfld = new DevComponents.DotNetBar.LabelX();
            this.panelKzdj = new System.Windows.Forms.Panel();
            this.checkBoxX29 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX30 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX31 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxX32 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lblKzdj = new DevComponents.DotNetBar.LabelX();
            this.panelJcxs = new System.Windows.Forms.Panel();
            this.cmbJcxs = new System.Windows.Forms.ComboBox();
            this.lblJcxs = new DevComponents.DotNetBar.LabelX();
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
            this.panelLsjzdj = new System.Windows.Forms.Panel();
            this.lblLsjzdj = new DevComponents.DotNetBar.LabelX();
            this.radioButton8 = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton11 = new System.Windows.Forms.RadioButton();
            this.panelJnmb = new System.Windows.Forms.Panel();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.lblJnmb = new DevComponents.DotNetBar.LabelX();
            this.panelSjdj = new System.Windows.Forms.Panel();
            this.lblSjdj = new DevComponents.DotNetBar.LabelX();
            this.cmbSjdj = new System.Windows.Forms.ComboBox();
            this.bar5 = new DevComponents.DotNetBar.Bar();
            this.btnSaveXmxx = new DevComponents.DotNetBar.ButtonItem();
            this.tabItem3 = new DevComponents.DotNetBar.TabItem(this.components);
            this.cb_show = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.tabItem6 = new DevComponents.DotNetBar.TabItem(this.components);
            this.node7 = new DevComponents.AdvTree.Node();
            this.node9 = new DevComponents.AdvTree.Node();
            this.node10 = new DevComponents.AdvTree.Node();
            this.node11 = new DevComponents.AdvTree.Node();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.panelFloat = new System.Windows.Forms.Panel();
            this.btn_openScyj = new DevComponents.DotNetBar.ButtonX();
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
            this.btn_Colse = new DevComponents.DotNetBar.ButtonX();
            this.btn_Save = new DevComponents.DotNetBar.ButtonX();
            this.txt_Scyj = new System.Windows.Forms.TextBox();
            this.ddl_yjfl = new System.Windows.Forms.ComboBox();
            this.chk_sfAqyh = new System.Windows.Forms.CheckBox();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.lblsfAqx = new DevComponents.DotNetBar.LabelX();
            this.panelEx1.SuspendLayout();
            this.tabControl_TZ.SuspendLayout();
            this.tabPage_PDF.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axAnyPDFActiveX1)).BeginInit();
            this.tabPage_CAD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl_BIMFACE)).BeginInit();
            this.tabControl_BIMFACE.SuspendLayout();
            this.panel_Left.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabControlPanel1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.tabControlPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabControlPanel3.SuspendLayout();
            this.panelEx3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).BeginInit();
            this.tabControlPanel4.SuspendLayout();
            this.panelEx4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX2)).BeginInit();
            this.ControlPanel_Zx.SuspendLayout();
            this.PanelXmxx.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelJgtx.SuspendLayout();
            this.panelKzsflb.SuspendLayout();
            this.panelCdlb.SuspendLayout();
            this.panelGd.SuspendLayout();
            this.panelKcdj.SuspendLayout();
            this.panelKzsfld.SuspendLayout();
            this.panelKzdj.SuspendLayout();
            this.panelJcxs.SuspendLayout();
            this.panelKzsnyly.SuspendLayout();
            this.panelLsjzdj.SuspendLayout();
            this.panelJnmb.SuspendLayout();
            this.panelSjdj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar5)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.panelFloat.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.tabControl_TZ);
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
            // tabControl_TZ
            // 
            this.tabControl_TZ.Controls.Add(this.tabPage_PDF);
            this.tabControl_TZ.Controls.Add(this.tabPage_CAD);
            this.tabControl_TZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_TZ.Location = new System.Drawing.Point(308, 0);
            this.tabControl_TZ.Name = "tabControl_TZ";
            this.tabControl_TZ.SelectedIndex = 0;
            this.tabControl_TZ.Size = new System.Drawing.Size(761, 616);
            this.tabControl_TZ.TabIndex = 6;
            // 
            // tabPage_PDF
            // 
            this.tabPage_PDF.Controls.Add(this.axAnyPDFActiveX1);
            this.tabPage_PDF.Location = new System.Drawing.Point(4, 28);
            this.tabPage_PDF.Name = "tabPage_PDF";
            this.tabPage_PDF.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_PDF.Size = new System.Drawing.Size(753, 584);
            this.tabPage_PDF.TabIndex = 0;
            this.tabPage_PDF.Text = "    PDF    ";
            this.tabPage_PDF.UseVisualStyleBackColor = true;
            // 
            // axAnyPDFActiveX1
            // 
            this.axAnyPDFActiveX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axAnyPDFActiveX1.Enabled = true;
            this.axAnyPDFActiveX1.Location = new System.Drawing.Point(3, 3);
            this.axAnyPDFActiveX1.Name = "axAnyPDFActiveX1";
            this.axAnyPDFActiveX1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAnyPDFActiveX1.OcxState")));
            this.axAnyPDFActiveX1.Size = new System.Drawing.Size(747, 578);
            this.axAnyPDFActiveX1.TabIndex = 1;
            this.axAnyPDFActiveX1.Event_OpenFile += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_OpenFileEventHandler(this.axAnyPDFActiveX1_Event_OpenFile);
            this.axAnyPDFActiveX1.Event_CloseFile += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_CloseFileEventHandler(this.axAnyPDFActiveX1_Event_CloseFile);
            this.axAnyPDFActiveX1.Event_ChangeFile += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_ChangeFileEventHandler(this.axAnyPDFActiveX1_Event_ChangeFile);
            this.axAnyPDFActiveX1.Event_AddAnnot += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_AddAnnotEventHandler(this.axAnyPDFActiveX1_Event_AddAnnot);
            this.axAnyPDFActiveX1.Event_SelectAnnot += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_SelectAnnotEventHandler(this.axAnyPDFActiveX1_Event_SelectAnnot);
            this.axAnyPDFActiveX1.Event_DeleteAnnot += new AxAnyPDFActiveXLib._DAnyPDFActiveXEvents_Event_DeleteAnnotEventHandler(this.axAnyPDFActiveX1_Event_DeleteAnnot);
            // 
            // tabPage_CAD
            // 
            this.tabPage_CAD.Controls.Add(this.tabControl_BIMFACE);
            this.tabPage_CAD.Location = new System.Drawing.Point(4, 28);
            this.tabPage_CAD.Name = "tabPage_CAD";
            this.tabPage_CAD.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_CAD.Size = new System.Drawing.Size(753, 584);
            this.tabPage_CAD.TabIndex = 1;
            this.tabPage_CAD.Text = "    CAD    ";
            this.tabPage_CAD.UseVisualStyleBackColor = true;
            // 
            // tabControl_BIMFACE
            // 
            this.tabControl_BIMFACE.BackColor = System.Drawing.Color.Transparent;
            this.tabControl_BIMFACE.CanReorderTabs = true;
            this.tabControl_BIMFACE.CloseButtonOnTabsVisible = true;
            this.tabControl_BIMFACE.CloseButtonPosition = DevComponents.DotNetBar.eTabCloseButtonPosition.Right;
            this.tabControl_BIMFACE.Controls.Add(this.tabControlPanel5);
            this.tabControl_BIMFACE.Controls.Add(this.tabControlPanel6);
            this.tabControl_BIMFACE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_BIMFACE.Location = new System.Drawing.Point(3, 3);
            this.tabControl_BIMFACE.Name = "tabControl_BIMFACE";
            this.tabControl_BIMFACE.SelectedTabFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.tabControl_BIMFACE.SelectedTabIndex = 0;
            this.tabControl_BIMFACE.Size = new System.Drawing.Size(747, 578);
            this.tabControl_BIMFACE.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Document;
            this.tabControl_BIMFACE.TabIndex = 0;
            this.tabControl_BIMFACE.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl_BIMFACE.Tabs.Add(this.tabItem7);
            this.tabControl_BIMFACE.Tabs.Add(this.tabItem8);
            this.tabControl_BIMFACE.Text = "tabControl4";
            // 
            // tabControlPanel5
            // 
            this.tabControlPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel5.Location = new System.Drawing.Point(0, 30);
            this.tabControlPanel5.Name = "tabControlPanel5";
            this.tabControlPanel5.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel5.Size = new System.Drawing.Size(747, 548);
            this.tabControlPanel5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel5.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel5.Style.GradientAngle = 90;
            this.tabControlPanel5.TabIndex = 1;
            this.tabControlPanel5.TabItem = this.tabItem7;
            // 
            // tabItem7
            // 
            this.tabItem7.AttachedControl = this.tabControlPanel5;
            this.tabItem7.Name = "tabItem7";
            this.tabItem7.Text = "tabItem7";
            // 
            // tabControlPanel6
            // 
            this.tabControlPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel6.Location = new System.Drawing.Point(0, 30);
            this.tabControlPanel6.Name = "tabControlPanel6";
            this.tabControlPanel6.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel6.Size = new System.Drawing.Size(747, 548);
            this.tabControlPanel6.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel6.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel6.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel6.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel6.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel6.Style.GradientAngle = 90;
            this.tabControlPanel6.TabIndex = 2;
            this.tabControlPanel6.TabItem = this.tabItem8;
            // 
            // tabItem8
            // 
            this.tabItem8.AttachedControl = this.tabControlPanel6;
            this.tabItem8.Name = "tabItem8";
            this.tabItem8.Text = "tabItem8";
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
            this.tabControl1.Controls.Add(this.cb_show);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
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
            this.panelEx2.Controls.Add(this.bar1);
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
            this.advTree1.Location = new System.Drawing.Point(0, 2);
            this.advTree1.Name = "advTree1";
            this.advTree1.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node_sgtsc});
            this.advTree1.NodesConnector = this.nodeConnector1;
            this.advTree1.NodeStyle = this.elementStyle1;
            this.advTree1.PathSeparator = ";";
            this.advTree1.Size = new System.Drawing.Size(296, 545);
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
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 124);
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
            this.ToolSplitScreen.Visible = false;
            this.ToolSplitScreen.Click += new System.EventHandler(this.btnSplitScreen_Click);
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
            this.btnSplitScreen.Visible = false;
            this.btnSplitScreen.Click += new System.EventHandler(this.btnSplitScreen_Click);
            // 
            // bar1
            // 
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(296, 2);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 3;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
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
            this.tabControl2.Controls.Add(this.tabControlPanel4);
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
            this.tabControl2.Tabs.Add(this.tabItem5);
            this.tabControl2.Text = "tabControl2";
            // 
            // tabControlPanel3
            // 
            this.tabControlPanel3.Controls.Add(this.panelEx3);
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
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx3.Controls.Add(this.dataGridViewX1);
            this.panelEx3.Controls.Add(this.bar4);
            this.panelEx3.Controls.Add(this.bar3);
            this.panelEx3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx3.Location = new System.Drawing.Point(1, 1);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(294, 548);
            this.panelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx3.Style.GradientAngle = 90;
            this.panelEx3.TabIndex = 1;
            // 
            // dataGridViewX1
            // 
            this.dataGridViewX1.AllowUserToAddRows = false;
            this.dataGridViewX1.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewX1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewX1.ColumnHeadersHeight = 34;
            this.dataGridViewX1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.xh,
            this.Tz_Type,
            this.sclc,
            this.sczy,
            this.sfjryjs,
            this.scyj,
            this.TzFileName,
            this.TzxxID,
            this.dtgcID,
            this.xmsczy_com,
            this.sclc_com,
            this.scr_sf,
            this.scjlbID,
            this.scyjbID,
            this.BIMFaceFileId,
            this.BIMAnnotationList,
            this.BIMAnnotationCurrentState,
            this.TZ_Sczy_code});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX1.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX1.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX1.Name = "dataGridViewX1";
            this.dataGridViewX1.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewX1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewX1.RowHeadersVisible = false;
            this.dataGridViewX1.RowHeadersWidth = 62;
            this.dataGridViewX1.RowTemplate.Height = 23;
            this.dataGridViewX1.Size = new System.Drawing.Size(294, 511);
            this.dataGridViewX1.TabIndex = 26;
            this.dataGridViewX1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewX1_CellDoubleClick);
            this.dataGridViewX1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewX1_CellMouseClick);
            // 
            // xh
            // 
            this.xh.DataPropertyName = "xh";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.xh.DefaultCellStyle = dataGridViewCellStyle4;
            this.xh.HeaderText = "序号";
            this.xh.MinimumWidth = 40;
            this.xh.Name = "xh";
            this.xh.ReadOnly = true;
            this.xh.Width = 40;
            // 
            // Tz_Type
            // 
            this.Tz_Type.DataPropertyName = "Tz_Type";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Tz_Type.DefaultCellStyle = dataGridViewCellStyle5;
            this.Tz_Type.HeaderText = "图纸类型";
            this.Tz_Type.MinimumWidth = 40;
            this.Tz_Type.Name = "Tz_Type";
            this.Tz_Type.ReadOnly = true;
            this.Tz_Type.Width = 40;
            // 
            // sclc
            // 
            this.sclc.DataPropertyName = "sclc";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sclc.DefaultCellStyle = dataGridViewCellStyle6;
            this.sclc.HeaderText = "轮次";
            this.sclc.MinimumWidth = 62;
            this.sclc.Name = "sclc";
            this.sclc.ReadOnly = true;
            this.sclc.Width = 62;
            // 
            // sczy
            // 
            this.sczy.DataPropertyName = "sczy";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sczy.DefaultCellStyle = dataGridViewCellStyle7;
            this.sczy.HeaderText = "专业";
            this.sczy.MinimumWidth = 62;
            this.sczy.Name = "sczy";
            this.sczy.ReadOnly = true;
            this.sczy.Width = 62;
            // 
            // sfjryjs
            // 
            this.sfjryjs.DataPropertyName = "sfjryjs";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sfjryjs.DefaultCellStyle = dataGridViewCellStyle8;
            this.sfjryjs.HeaderText = "是否加入意见书";
            this.sfjryjs.MinimumWidth = 65;
            this.sfjryjs.Name = "sfjryjs";
            this.sfjryjs.ReadOnly = true;
            this.sfjryjs.Width = 65;
            // 
            // scyj
            // 
            this.scyj.DataPropertyName = "scyj";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.scyj.DefaultCellStyle = dataGridViewCellStyle9;
            this.scyj.HeaderText = "审查意见";
            this.scyj.MinimumWidth = 8;
            this.scyj.Name = "scyj";
            this.scyj.ReadOnly = true;
            this.scyj.Width = 300;
            // 
            // TzFileName
            // 
            this.TzFileName.DataPropertyName = "TzFileName";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.TzFileName.DefaultCellStyle = dataGridViewCellStyle10;
            this.TzFileName.HeaderText = "图纸名称";
            this.TzFileName.MinimumWidth = 150;
            this.TzFileName.Name = "TzFileName";
            this.TzFileName.ReadOnly = true;
            this.TzFileName.Width = 150;
            // 
            // TzxxID
            // 
            this.TzxxID.DataPropertyName = "TzxxID";
            this.TzxxID.HeaderText = "TzxxID";
            this.TzxxID.MinimumWidth = 8;
            this.TzxxID.Name = "TzxxID";
            this.TzxxID.ReadOnly = true;
            this.TzxxID.Visible = false;
            this.TzxxID.Width = 150;
            // 
            // dtgcID
            // 
            this.dtgcID.DataPropertyName = "dtgcID";
            this.dtgcID.HeaderText = "dtgcID";
            this.dtgcID.MinimumWidth = 8;
            this.dtgcID.Name = "dtgcID";
            this.dtgcID.ReadOnly = true;
            this.dtgcID.Visible = false;
            this.dtgcID.Width = 150;
            // 
            // xmsczy_com
            // 
            this.xmsczy_com.DataPropertyName = "xmsczy_com";
            this.xmsczy_com.HeaderText = "xmsczy_com";
            this.xmsczy_com.MinimumWidth = 8;
            this.xmsczy_com.Name = "xmsczy_com";
            this.xmsczy_com.ReadOnly = true;
            this.xmsczy_com.Visible = false;
            this.xmsczy_com.Width = 150;
            // 
            // sclc_com
            // 
            this.sclc_com.DataPropertyName = "sclc_com";
            this.sclc_com.HeaderText = "sclc_com";
            this.sclc_com.MinimumWidth = 8;
            this.sclc_com.Name = "sclc_com";
            this.sclc_com.ReadOnly = true;
            this.sclc_com.Visible = false;
            this.sclc_com.Width = 8;
            // 
            // scr_sf
            // 
            this.scr_sf.DataPropertyName = "scr_sf";
            this.scr_sf.HeaderText = "scr_sf";
            this.scr_sf.MinimumWidth = 8;
            this.scr_sf.Name = "scr_sf";
            this.scr_sf.ReadOnly = true;
            this.scr_sf.Visible = false;
            this.scr_sf.Width = 150;
            // 
            // scjlbID
            // 
            this.scjlbID.DataPropertyName = "scjlbID";
            this.scjlbID.HeaderText = "scjlbID";
            this.scjlbID.MinimumWidth = 8;
            this.scjlbID.Name = "scjlbID";
            this.scjlbID.ReadOnly = true;
            this.scjlbID.Visible = false;
            this.scjlbID.Width = 150;
            // 
            // scyjbID
            // 
            this.scyjbID.DataPropertyName = "scyjbID";
            this.scyjbID.FillWeight = 50F;
            this.scyjbID.HeaderText = "scyjbID";
            this.scyjbID.MinimumWidth = 8;
            this.scyjbID.Name = "scyjbID";
            this.scyjbID.ReadOnly = true;
            this.scyjbID.Visible = false;
            this.scyjbID.Width = 62;
            // 
            // BIMFaceFileId
            // 
            this.BIMFaceFileId.DataPropertyName = "BIMFaceFileId";
            this.BIMFaceFileId.HeaderText = "BIMFaceFileId";
            this.BIMFaceFileId.MinimumWidth = 8;
            this.BIMFaceFileId.Name = "BIMFaceFileId";
            this.BIMFaceFileId.ReadOnly = true;
            this.BIMFaceFileId.Visible = false;
            this.BIMFaceFileId.Width = 150;
            // 
            // BIMAnnotationList
            // 
            this.BIMAnnotationList.DataPropertyName = "BIMAnnotationList";
            this.BIMAnnotationList.HeaderText = "BIMAnnotationList";
            this.BIMAnnotationList.MinimumWidth = 8;
            this.BIMAnnotationList.Name = "BIMAnnotationList";
            this.BIMAnnotationList.ReadOnly = true;
            this.BIMAnnotationList.Visible = false;
            this.BIMAnnotationList.Width = 150;
            // 
            // BIMAnnotationCurrentState
            // 
            this.BIMAnnotationCurrentState.DataPropertyName = "BIMAnnotationCurrentState";
            this.BIMAnnotationCurrentState.HeaderText = "BIMAnnotationCurrentState";
            this.BIMAnnotationCurrentState.MinimumWidth = 8;
            this.BIMAnnotationCurrentState.Name = "BIMAnnotationCurrentState";
            this.BIMAnnotationCurrentState.ReadOnly = true;
            this.BIMAnnotationCurrentState.Visible = false;
            this.BIMAnnotationCurrentState.Width = 150;
            // 
            // TZ_Sczy_code
            // 
            this.TZ_Sczy_code.DataPropertyName = "TZ_Sczy_code";
            this.TZ_Sczy_code.HeaderText = "TZ_Sczy_code";
            this.TZ_Sczy_code.MinimumWidth = 8;
            this.TZ_Sczy_code.Name = "TZ_Sczy_code";
            this.TZ_Sczy_code.ReadOnly = true;
            this.TZ_Sczy_code.Visible = false;
            this.TZ_Sczy_code.Width = 150;
            // 
            // bar4
            // 
            this.bar4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar4.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnAddYj,
            this.btnDelYj,
            this.btnAddscyj});
            this.bar4.Location = new System.Drawing.Point(0, 511);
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
            // bar3
            // 
            this.bar3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bar3.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.bar3.Location = new System.Drawing.Point(0, 546);
            this.bar3.Name = "bar3";
            this.bar3.Size = new System.Drawing.Size(294, 2);
            this.bar3.Stretch = true;
            this.bar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.bar3.TabIndex = 22;
            this.bar3.TabStop = false;
            this.bar3.Text = "bar3";
            // 
            // tabItem4
            // 
            this.tabItem4.AttachedControl = this.tabControlPanel3;
            this.tabItem4.Name = "tabItem4";
            this.tabItem4.Text = "本专业";
            // 
            // tabControlPanel4
            // 
            this.tabControlPanel4.Controls.Add(this.panelEx4);
            this.tabControlPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel4.Location = new System.Drawing.Point(0, 32);
            this.tabControlPanel4.Name = "tabControlPanel4";
            this.tabControlPanel4.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel4.Size = new System.Drawing.Size(296, 550);
            this.tabControlPanel4.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
            this.tabControlPanel4.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
            this.tabControlPanel4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel4.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel4.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel4.Style.GradientAngle = 90;
            this.tabControlPanel4.TabIndex = 2;
            this.tabControlPanel4.TabItem = this.tabItem5;
            // 
            // panelEx4
            // 
            this.panelEx4.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx4.Controls.Add(this.dataGridViewX2);
            this.panelEx4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx4.Location = new System.Drawing.Point(1, 1);
            this.panelEx4.Name = "panelEx4";
            this.panelEx4.Size = new System.Drawing.Size(294, 548);
            this.panelEx4.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx4.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx4.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx4.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx4.Style.GradientAngle = 90;
            this.panelEx4.TabIndex = 0;
            this.panelEx4.Text = "panelEx4";
            // 
            // dataGridViewX2
            // 
            this.dataGridViewX2.AllowUserToAddRows = false;
            this.dataGridViewX2.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewX2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridViewX2.ColumnHeadersHeight = 34;
            this.dataGridViewX2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.xh_QTZY,
            this.Tz_Type_QTZY,
            this.sclc_QTZY,
            this.sczy_QTZY,
            this.sfjryjs_QTZY,
            this.scyj_QTZY,
            this.TzFileName_QTZY,
            this.TzxxID_QTZY,
            this.dtgcID_QTZY,
            this.xmsczy_com_QTZY,
            this.sclc_com_QTZY,
            this.scr_sf_QTZY,
            this.scjlbID_QTZY,
            this.scyjbID_QTZY,
            this.BIMFaceFileId_QTZY,
            this.BIMAnnotationList_QTZY,
            this.BIMAnnotationCurrentState_QTZY,
            this.TZ_Sczy_code_QTZY});
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX2.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX2.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX2.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewX2.Name = "dataGridViewX2";
            this.dataGridViewX2.ReadOnly = true;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewX2.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewX2.RowHeadersVisible = false;
            this.dataGridViewX2.RowHeadersWidth = 62;
            this.dataGridViewX2.RowTemplate.Height = 23;
            this.dataGridViewX2.Size = new System.Drawing.Size(294, 548);
            this.dataGridViewX2.TabIndex = 27;
            this.dataGridViewX2.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewX2_CellDoubleClick);
            // 
            // xh_QTZY
            // 
            this.xh_QTZY.DataPropertyName = "xh";
            this.xh_QTZY.FillWeight = 50F;
            this.xh_QTZY.HeaderText = "序号";
            this.xh_QTZY.MinimumWidth = 40;
            this.xh_QTZY.Name = "xh_QTZY";
            this.xh_QTZY.ReadOnly = true;
            this.xh_QTZY.Width = 40;
            // 
            // Tz_Type_QTZY
            // 
            this.Tz_Type_QTZY.DataPropertyName = "Tz_Type";
            this.Tz_Type_QTZY.HeaderText = "图纸类型";
            this.Tz_Type_QTZY.MinimumWidth = 40;
            this.Tz_Type_QTZY.Name = "Tz_Type_QTZY";
            this.Tz_Type_QTZY.ReadOnly = true;
            this.Tz_Type_QTZY.Width = 40;
            // 
            // sclc_QTZY
            // 
            this.sclc_QTZY.DataPropertyName = "sclc";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sclc_QTZY.DefaultCellStyle = dataGridViewCellStyle14;
            this.sclc_QTZY.HeaderText = "轮次";
            this.sclc_QTZY.MinimumWidth = 8;
            this.sclc_QTZY.Name = "sclc_QTZY";
            this.sclc_QTZY.ReadOnly = true;
            this.sclc_QTZY.Width = 62;
            // 
            // sczy_QTZY
            // 
            this.sczy_QTZY.DataPropertyName = "sczy";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sczy_QTZY.DefaultCellStyle = dataGridViewCellStyle15;
            this.sczy_QTZY.HeaderText = "专业";
            this.sczy_QTZY.MinimumWidth = 8;
            this.sczy_QTZY.Name = "sczy_QTZY";
            this.sczy_QTZY.ReadOnly = true;
            this.sczy_QTZY.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.sczy_QTZY.Width = 62;
            // 
            // sfjryjs_QTZY
            // 
            this.sfjryjs_QTZY.DataPropertyName = "sfjryjs";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.sfjryjs_QTZY.DefaultCellStyle = dataGridViewCellStyle16;
            this.sfjryjs_QTZY.HeaderText = "是否加入意见书";
            this.sfjryjs_QTZY.MinimumWidth = 65;
            this.sfjryjs_QTZY.Name = "sfjryjs_QTZY";
            this.sfjryjs_QTZY.ReadOnly = true;
            this.sfjryjs_QTZY.Width = 65;
            // 
            // scyj_QTZY
            // 
            this.scyj_QTZY.DataPropertyName = "scyj";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.scyj_QTZY.DefaultCellStyle = dataGridViewCellStyle17;
            this.scyj_QTZY.HeaderText = "审查意见";
            this.scyj_QTZY.MinimumWidth = 8;
            this.scyj_QTZY.Name = "scyj_QTZY";
            this.scyj_QTZY.ReadOnly = true;
            this.scyj_QTZY.Width = 300;
            // 
            // TzFileName_QTZY
            // 
            this.TzFileName_QTZY.DataPropertyName = "TzFileName";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.TzFileName_QTZY.DefaultCellStyle = dataGridViewCellStyle18;
            this.TzFileName_QTZY.HeaderText = "图纸名称";
            this.TzFileName_QTZY.MinimumWidth = 100;
            this.TzFileName_QTZY.Name = "TzFileName_QTZY";
            this.TzFileName_QTZY.ReadOnly = true;
            this.TzFileName_QTZY.Width = 150;
            // 
            // TzxxID_QTZY
            // 
            this.TzxxID_QTZY.DataPropertyName = "TzxxID";
            this.TzxxID_QTZY.HeaderText = "TzxxID";
            this.TzxxID_QTZY.MinimumWidth = 8;
            this.TzxxID_QTZY.Name = "TzxxID_QTZY";
            this.TzxxID_QTZY.ReadOnly = true;
            this.TzxxID_QTZY.Visible = false;
            this.TzxxID_QTZY.Width = 150;
            // 
            // dtgcID_QTZY
            // 
            this.dtgcID_QTZY.DataPropertyName = "dtgcID";
            this.dtgcID_QTZY.HeaderText = "dtgcID";
            this.dtgcID_QTZY.MinimumWidth = 8;
            this.dtgcID_QTZY.Name = "dtgcID_QTZY";
            this.dtgcID_QTZY.ReadOnly = true;
            this.dtgcID_QTZY.Visible = false;
            this.dtgcID_QTZY.Width = 150;
            // 
            // xmsczy_com_QTZY
            // 
            this.xmsczy_com_QTZY.DataPropertyName = "xmsczy_com";
            this.xmsczy_com_QTZY.HeaderText = "xmsczy_com";
            this.xmsczy_com_QTZY.MinimumWidth = 8;
            this.xmsczy_com_QTZY.Name = "xmsczy_com_QTZY";
            this.xmsczy_com_QTZY.ReadOnly = true;
            this.xmsczy_com_QTZY.Visible = false;
            this.xmsczy_com_QTZY.Width = 150;
            // 
            // sclc_com_QTZY
            // 
            this.sclc_com_QTZY.DataPropertyName = "sclc_com";
            this.sclc_com_QTZY.HeaderText = "sclc_com";
            this.sclc_com_QTZY.MinimumWidth = 8;
            this.sclc_com_QTZY.Name = "sclc_com_QTZY";
            this.sclc_com_QTZY.ReadOnly = true;
            this.sclc_com_QTZY.Visible = false;
            this.sclc_com_QTZY.Width = 150;
            // 
            // scr_sf_QTZY
            // 
            this.scr_sf_QTZY.DataPropertyName = "scr_sf";
            this.scr_sf_QTZY.HeaderText = "scr_sf";
            this.scr_sf_QTZY.MinimumWidth = 8;
            this.scr_sf_QTZY.Name = "scr_sf_QTZY";
            this.scr_sf_QTZY.ReadOnly = true;
            this.scr_sf_QTZY.Visible = false;
            this.scr_sf_QTZY.Width = 150;
            // 
            // scjlbID_QTZY
            // 
            this.scjlbID_QTZY.DataPropertyName = "scjlbID";
            this.scjlbID_QTZY.HeaderText = "scjlbID";
            this.scjlbID_QTZY.MinimumWidth = 8;
            this.scjlbID_QTZY.Name = "scjlbID_QTZY";
            this.scjlbID_QTZY.ReadOnly = true;
            this.scjlbID_QTZY.Visible = false;
            this.scjlbID_QTZY.Width = 150;
            // 
            // scyjbID_QTZY
            // 
            this.scyjbID_QTZY.DataPropertyName = "scyjbID";
            this.scyjbID_QTZY.HeaderText = "scyjbID";
            this.scyjbID_QTZY.MinimumWidth = 8;
            this.scyjbID_QTZY.Name = "scyjbID_QTZY";
            this.scyjbID_QTZY.ReadOnly = true;
            this.scyjbID_QTZY.Width = 80;
            // 
            // BIMFaceFileId_QTZY
            // 
            this.BIMFaceFileId_QTZY.DataPropertyName = "BIMFaceFileId";
            this.BIMFaceFileId_QTZY.HeaderText = "BIMFaceFileId";
            this.BIMFaceFileId_QTZY.MinimumWidth = 8;
            this.BIMFaceFileId_QTZY.Name = "BIMFaceFileId_QTZY";
            this.BIMFaceFileId_QTZY.ReadOnly = true;
            this.BIMFaceFileId_QTZY.Visible = false;
            this.BIMFaceFileId_QTZY.Width = 150;
            // 
            // BIMAnnotationList_QTZY
            // 
            this.BIMAnnotationList_QTZY.DataPropertyName = "BIMAnnotationList";
            this.BIMAnnotationList_QTZY.HeaderText = "BIMAnnotationList";
            this.BIMAnnotationList_QTZY.MinimumWidth = 8;
            this.BIMAnnotationList_QTZY.Name = "BIMAnnotationList_QTZY";
            this.BIMAnnotationList_QTZY.ReadOnly = true;
            this.BIMAnnotationList_QTZY.Visible = false;
            this.BIMAnnotationList_QTZY.Width = 150;
            // 
            // BIMAnnotationCurrentState_QTZY
            // 
            this.BIMAnnotationCurrentState_QTZY.DataPropertyName = "BIMAnnotationCurrentState";
            this.BIMAnnotationCurrentState_QTZY.HeaderText = "BIMAnnotationCurrentState";
            this.BIMAnnotationCurrentState_QTZY.MinimumWidth = 8;
            this.BIMAnnotationCurrentState_QTZY.Name = "BIMAnnotationCurrentState_QTZY";
            this.BIMAnnotationCurrentState_QTZY.ReadOnly = true;
            this.BIMAnnotationCurrentState_QTZY.Visible = false;
            this.BIMAnnotationCurrentState_QTZY.Width = 150;
            // 
            // TZ_Sczy_code_QTZY
            // 
            this.TZ_Sczy_code_QTZY.DataPropertyName = "TZ_Sczy_code";
            this.TZ_Sczy_code_QTZY.HeaderText = "TZ_Sczy_code";
            this.TZ_Sczy_code_QTZY.MinimumWidth = 8;
            this.TZ_Sczy_code_QTZY.Name = "TZ_Sczy_code_QTZY";
            this.TZ_Sczy_code_QTZY.ReadOnly = true;
            this.TZ_Sczy_code_QTZY.Visible = false;
            this.TZ_Sczy_code_QTZY.Width = 150;
            // 
            // tabItem5
            // 
            this.tabItem5.AttachedControl = this.tabControlPanel4;
            this.tabItem5.Name = "tabItem5";
            this.tabItem5.Text = "其他专业";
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
            this.PanelXmxx.Controls.Add(this.panel5);
            this.PanelXmxx.Controls.Add(this.panel4);
            this.PanelXmxx.Controls.Add(this.panel3);
            this.PanelXmxx.Controls.Add(this.panel2);
            this.PanelXmxx.Controls.Add(this.panelJgtx);
            this.PanelXmxx.Controls.Add(this.panelKzsflb);
            this.PanelXmxx.Controls.Add(this.panelCdlb);
            this.PanelXmxx.Controls.Add(this.panelGd);
            this.PanelXmxx.Controls.Add(this.panelKcdj);
            this.PanelXmxx.Controls.Add(this.panelKzsfld);
            this.PanelXmxx.Controls.Add(this.panelKzdj);
            this.PanelXmxx.Controls.Add(this.panelJcxs);
            this.PanelXmxx.Controls.Add(this.panelKzsnyly);
            this.PanelXmxx.Controls.Add(this.panelLsjzdj);
            this.PanelXmxx.Controls.Add(this.panelJnmb);
            this.PanelXmxx.Controls.Add(this.panelSjdj);
            this.PanelXmxx.Location = new System.Drawing.Point(4, 4);
            this.PanelXmxx.Name = "PanelXmxx";
            this.PanelXmxx.Size = new System.Drawing.Size(287, 562);
            this.PanelXmxx.TabIndex = 40;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.txtjzyt);
            this.panel5.Controls.Add(this.labelX9);
            this.panel5.Location = new System.Drawing.Point(6, 508);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(279, 46);
            this.panel5.TabIndex = 159;
            this.panel5.Tag = "";
            // 
            // txtjzyt
            // 
            this.txtjzyt.ItemDefaultData = null;
            this.txtjzyt.ItemName = null;
            this.txtjzyt.ItemNameCN = null;
            this.txtjzyt.Location = new System.Drawing.Point(69, 3);
            this.txtjzyt.MaxLength = 32767;
            this.txtjzyt.Multiline = true;
            this.txtjzyt.Name = "txtjzyt";
            this.txtjzyt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtjzyt.Size = new System.Drawing.Size(207, 40);
            this.txtjzyt.TabIndex = 34;
            this.txtjzyt.Tag = "jzyt";
            // 
            // labelX9
            // 
            this.labelX9.Location = new System.Drawing.Point(-1, 14);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(68, 17);
            this.labelX9.TabIndex = 33;
            this.labelX9.Text = "建筑功能：";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.checkBoxX12);
            this.panel4.Controls.Add(this.checkBoxX10);
            this.panel4.Controls.Add(this.checkBoxX11);
            this.panel4.Controls.Add(this.checkBoxX13);
            this.panel4.Controls.Add(this.labelX8);
            this.panel4.Location = new System.Drawing.Point(6, 284);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(279, 24);
            this.panel4.TabIndex = 158;
            this.panel4.Tag = "chl|nhdj";
            // 
            // checkBoxX12
            // 
            this.checkBoxX12.Location = new System.Drawing.Point(223, 4);
            this.checkBoxX12.Name = "checkBoxX12";
            this.checkBoxX12.Size = new System.Drawing.Size(53, 16);
            this.checkBoxX12.TabIndex = 128;
            this.checkBoxX12.Tag = "四级";
            this.checkBoxX12.Text = "四级";
            // 
            // checkBoxX10
            // 
            this.checkBoxX10.Location = new System.Drawing.Point(166, 4);
            this.checkBoxX10.Name = "checkBoxX10";
            this.checkBoxX10.Size = new System.Drawing.Size(53, 16);
            this.checkBoxX10.TabIndex = 127;
            this.checkBoxX10.Tag = "三级";
            this.checkBoxX10.Text = "三级";
            // 
            // checkBoxX11
            // 
            this.checkBoxX11.Location = new System.Drawing.Point(113, 4);
            this.checkBoxX11.Name = "checkBoxX11";
            this.checkBoxX11.Size = new System.Drawing.Size(50, 16);
            this.checkBoxX11.TabIndex = 126;
            this.checkBoxX11.Tag = "二级";
            this.checkBoxX11.Text = "二级";
            // 
            // checkBoxX13
            // 
            this.checkBoxX13.Location = new System.Drawing.Point(61, 4);
            this.checkBoxX13.Name = "checkBoxX13";
            this.checkBoxX13.Size = new System.Drawing.Size(57, 17);
            this.checkBoxX13.TabIndex = 124;
            this.checkBoxX13.Tag = "一级";
            this.checkBoxX13.Text = "一级";
            // 
            // labelX8
            // 
            this.labelX8.Location = new System.Drawing.Point(-2, 4);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(66, 19);
            this.labelX8.TabIndex = 123;
            this.labelX8.Text = "耐火等级：";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtsygn);
            this.panel3.Controls.Add(this.labelX7);
            this.panel3.Location = new System.Drawing.Point(8, 463);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(279, 46);
            this.panel3.TabIndex = 157;
            this.panel3.Tag = "";
            // 
            // txtsygn
            // 
            this.txtsygn.ItemDefaultData = null;
            this.txtsygn.ItemName = null;
            this.txtsygn.ItemNameCN = null;
            this.txtsygn.Location = new System.Drawing.Point(69, 3);
            this.txtsygn.MaxLength = 32767;
            this.txtsygn.Multiline = true;
            this.txtsygn.Name = "txtsygn";
            this.txtsygn.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtsygn.Size = new System.Drawing.Size(207, 40);
            this.txtsygn.TabIndex = 34;
            this.txtsygn.Tag = "sygn";
            // 
            // labelX7
            // 
            this.labelX7.Location = new System.Drawing.Point(-1, 14);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(68, 17);
            this.labelX7.TabIndex = 33;
            this.labelX7.Text = "使用功能：";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButton12);
            this.panel2.Controls.Add(this.radioButton13);
            this.panel2.Controls.Add(this.labelX6);
            this.panel2.Location = new System.Drawing.Point(7, 435);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(279, 22);
            this.panel2.TabIndex = 156;
            this.panel2.Tag = "rbl|sfgjg_com";
            // 
            // radioButton12
            // 
            this.radioButton12.AutoSize = true;
            this.radioButton12.Location = new System.Drawing.Point(165, 2);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(51, 22);
            this.radioButton12.TabIndex = 56;
            this.radioButton12.Tag = "0";
            this.radioButton12.Text = "否";
            this.radioButton12.UseVisualStyleBackColor = true;
            // 
            // radioButton13
            // 
            this.radioButton13.AutoSize = true;
            this.radioButton13.Location = new System.Drawing.Point(112, 2);
            this.radioButton13.Name = "radioButton13";
            this.radioButton13.Size = new System.Drawing.Size(51, 22);
            this.radioButton13.TabIndex = 55;
            this.radioButton13.Tag = "1";
            this.radioButton13.Text = "是";
            this.radioButton13.UseVisualStyleBackColor = true;
            // 
            // labelX6
            // 
            this.labelX6.Location = new System.Drawing.Point(3, 3);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(103, 17);
            this.labelX6.TabIndex = 33;
            this.labelX6.Text = "是否有钢结构：";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelJgtx
            // 
            this.panelJgtx.Controls.Add(this.labelX5);
            this.panelJgtx.Controls.Add(this.cmbJgtx);
            this.panelJgtx.Location = new System.Drawing.Point(6, 403);
            this.panelJgtx.Name = "panelJgtx";
            this.panelJgtx.Size = new System.Drawing.Size(279, 25);
            this.panelJgtx.TabIndex = 155;
            this.panelJgtx.Tag = "cmb|jgtx_com";
            // 
            // labelX5
            // 
            this.labelX5.Location = new System.Drawing.Point(4, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(66, 23);
            this.labelX5.TabIndex = 31;
            this.labelX5.Text = "结构体系：";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // cmbJgtx
            // 
            this.cmbJgtx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJgtx.FormattingEnabled = true;
            this.cmbJgtx.Location = new System.Drawing.Point(74, 2);
            this.cmbJgtx.Name = "cmbJgtx";
            this.cmbJgtx.Size = new System.Drawing.Size(201, 26);
            this.cmbJgtx.TabIndex = 32;
            // 
            // panelKzsflb
            // 
            this.panelKzsflb.Controls.Add(this.checkBoxX26);
            this.panelKzsflb.Controls.Add(this.checkBoxX27);
            this.panelKzsflb.Controls.Add(this.checkBoxX28);
            this.panelKzsflb.Controls.Add(this.lblKzsflb);
            this.panelKzsflb.Location = new System.Drawing.Point(4, 141);
            this.panelKzsflb.Name = "panelKzsflb";
            this.panelKzsflb.Size = new System.Drawing.Size(279, 21);
            this.panelKzsflb.TabIndex = 154;
            this.panelKzsflb.Tag = "chl|kzsflb";
            // 
            // checkBoxX26
            // 
            this.checkBoxX26.Location = new System.Drawing.Point(196, 2);
            this.checkBoxX26.Name = "checkBoxX26";
            this.checkBoxX26.Size = new System.Drawing.Size(51, 17);
            this.checkBoxX26.TabIndex = 122;
            this.checkBoxX26.Tag = "丙类";
            this.checkBoxX26.Text = "丙类";
            // 
            // checkBoxX27
            // 
            this.checkBoxX27.Location = new System.Drawing.Point(90, 2);
            this.checkBoxX27.Name = "checkBoxX27";
            this.checkBoxX27.Size = new System.Drawing.Size(50, 17);
            this.checkBoxX27.TabIndex = 121;
            this.checkBoxX27.Tag = "甲类";
            this.checkBoxX27.Text = "甲类";
            // 
            // checkBoxX28
            // 
            this.checkBoxX28.Location = new System.Drawing.Point(142, 2);
            this.checkBoxX28.Name = "checkBoxX28";
            this.checkBoxX28.Size = new System.Drawing.Size(53, 17);
            this.checkBoxX28.TabIndex = 120;
            this.checkBoxX28.Tag = "乙类";
            this.checkBoxX28.Text = "乙类";
            // 
            // lblKzsflb
            // 
            this.lblKzsflb.Location = new System.Drawing.Point(3, 2);
            this.lblKzsflb.Name = "lblKzsflb";
            this.lblKzsflb.Size = new System.Drawing.Size(96, 17);
            this.lblKzsflb.TabIndex = 119;
            this.lblKzsflb.Text = "抗震设防类别：";
            // 
            // panelCdlb
            // 
            this.panelCdlb.Controls.Add(this.checkBoxX15);
            this.panelCdlb.Controls.Add(this.checkBoxX18);
            this.panelCdlb.Controls.Add(this.checkBoxX24);
            this.panelCdlb.Controls.Add(this.checkBoxX25);
            this.panelCdlb.Controls.Add(this.lblCdlb);
            this.panelCdlb.Location = new System.Drawing.Point(4, 121);
            this.panelCdlb.Name = "panelCdlb";
            this.panelCdlb.Size = new System.Drawing.Size(279, 22);
            this.panelCdlb.TabIndex = 153;
            this.panelCdlb.Tag = "chl|cdlb";
            // 
            // checkBoxX15
            // 
            this.checkBoxX15.Location = new System.Drawing.Point(240, 3);
            this.checkBoxX15.Name = "checkBoxX15";
            this.checkBoxX15.Size = new System.Drawing.Size(37, 18);
            this.checkBoxX15.TabIndex = 120;
            this.checkBoxX15.Tag = "Ⅳ";
            this.checkBoxX15.Text = "Ⅳ";
            // 
            // checkBoxX18
            // 
            this.checkBoxX18.Location = new System.Drawing.Point(192, 3);
            this.checkBoxX18.Name = "checkBoxX18";
            this.checkBoxX18.Size = new System.Drawing.Size(50, 18);
            this.checkBoxX18.TabIndex = 119;
            this.checkBoxX18.Tag = "Ⅲ";
            this.checkBoxX18.Text = "Ⅲ";
            // 
            // checkBoxX24
            // 
            this.checkBoxX24.Location = new System.Drawing.Point(85, 3);
            this.checkBoxX24.Name = "checkBoxX24";
            this.checkBoxX24.Size = new System.Drawing.Size(36, 16);
            this.checkBoxX24.TabIndex = 118;
            this.checkBoxX24.Tag = "Ⅰ";
            this.checkBoxX24.Text = "Ⅰ";
            // 
            // checkBoxX25
            // 
            this.checkBoxX25.Location = new System.Drawing.Point(137, 3);
            this.checkBoxX25.Name = "checkBoxX25";
            this.checkBoxX25.Size = new System.Drawing.Size(42, 18);
            this.checkBoxX25.TabIndex = 117;
            this.checkBoxX25.Tag = "Ⅱ";
            this.checkBoxX25.Text = "Ⅱ";
            // 
            // lblCdlb
            // 
            this.lblCdlb.Location = new System.Drawing.Point(2, 3);
            this.lblCdlb.Name = "lblCdlb";
            this.lblCdlb.Size = new System.Drawing.Size(66, 18);
            this.lblCdlb.TabIndex = 116;
            this.lblCdlb.Text = "场地类别：";
            this.lblCdlb.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelGd
            // 
            this.panelGd.Controls.Add(this.txtCs_dx);
            this.panelGd.Controls.Add(this.lblCs_dx);
            this.panelGd.Controls.Add(this.txtCs_ds);
            this.panelGd.Controls.Add(this.lblCs_ds);
            this.panelGd.Controls.Add(this.txtJzmj);
            this.panelGd.Controls.Add(this.lblJzmj);
            this.panelGd.Controls.Add(this.txtgd);
            this.panelGd.Controls.Add(this.lblgd);
            this.panelGd.Location = new System.Drawing.Point(5, 3);
            this.panelGd.Name = "panelGd";
            this.panelGd.Size = new System.Drawing.Size(279, 68);
            this.panelGd.TabIndex = 33;
            // 
            // txtCs_dx
            // 
            this.txtCs_dx.Border.Class = "TextBoxBorder";
            this.txtCs_dx.Location = new System.Drawing.Point(247, 24);
            this.txtCs_dx.Name = "txtCs_dx";
            this.txtCs_dx.Size = new System.Drawing.Size(27, 28);
            this.txtCs_dx.TabIndex = 114;
            this.txtCs_dx.Tag = "cs_dx";
            // 
            // lblCs_dx
            // 
            this.lblCs_dx.Location = new System.Drawing.Point(151, 23);
            this.lblCs_dx.Name = "lblCs_dx";
            this.lblCs_dx.Size = new System.Drawing.Size(94, 23);
            this.lblCs_dx.TabIndex = 113;
            this.lblCs_dx.Text = "层数（地下）：";
            this.lblCs_dx.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtCs_ds
            // 
            this.txtCs_ds.Border.Class = "TextBoxBorder";
            this.txtCs_ds.Location = new System.Drawing.Point(106, 24);
            this.txtCs_ds.Name = "txtCs_ds";
            this.txtCs_ds.Size = new System.Drawing.Size(44, 28);
            this.txtCs_ds.TabIndex = 111;
            this.txtCs_ds.Tag = "cs_ds";
            // 
            // lblCs_ds
            // 
            this.lblCs_ds.Location = new System.Drawing.Point(4, 24);
            this.lblCs_ds.Name = "lblCs_ds";
            this.lblCs_ds.Size = new System.Drawing.Size(97, 18);
            this.lblCs_ds.TabIndex = 112;
            this.lblCs_ds.Text = "层数（地上）：";
            // 
            // txtJzmj
            // 
            this.txtJzmj.Border.Class = "TextBoxBorder";
            this.txtJzmj.Location = new System.Drawing.Point(106, 2);
            this.txtJzmj.Name = "txtJzmj";
            this.txtJzmj.Size = new System.Drawing.Size(170, 28);
            this.txtJzmj.TabIndex = 109;
            this.txtJzmj.Tag = "jzmj";
            // 
            // lblJzmj
            // 
            this.lblJzmj.Location = new System.Drawing.Point(4, 2);
            this.lblJzmj.Name = "lblJzmj";
            this.lblJzmj.Size = new System.Drawing.Size(105, 21);
            this.lblJzmj.TabIndex = 110;
            this.lblJzmj.Text = "建筑面积（㎡）：";
            this.lblJzmj.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtgd
            // 
            this.txtgd.Border.Class = "TextBoxBorder";
            this.txtgd.Location = new System.Drawing.Point(106, 46);
            this.txtgd.Name = "txtgd";
            this.txtgd.Size = new System.Drawing.Size(170, 28);
            this.txtgd.TabIndex = 107;
            this.txtgd.Tag = "gd";
            // 
            // lblgd
            // 
            this.lblgd.Location = new System.Drawing.Point(3, 48);
            this.lblgd.Name = "lblgd";
            this.lblgd.Size = new System.Drawing.Size(91, 16);
            this.lblgd.TabIndex = 108;
            this.lblgd.Text = "高度（米）：";
            // 
            // panelKcdj
            // 
            this.panelKcdj.Controls.Add(this.lblKcdj);
            this.panelKcdj.Controls.Add(this.cmbKcdj);
            this.panelKcdj.Location = new System.Drawing.Point(5, 96);
            this.panelKcdj.Name = "panelKcdj";
            this.panelKcdj.Size = new System.Drawing.Size(279, 23);
            this.panelKcdj.TabIndex = 151;
            this.panelKcdj.Tag = "cmb|kcdj_com";
            // 
            // lblKcdj
            // 
            this.lblKcdj.Location = new System.Drawing.Point(4, 4);
            this.lblKcdj.Name = "lblKcdj";
            this.lblKcdj.Size = new System.Drawing.Size(67, 16);
            this.lblKcdj.TabIndex = 111;
            this.lblKcdj.Text = "勘察等级：";
            this.lblKcdj.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // cmbKcdj
            // 
            this.cmbKcdj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKcdj.FormattingEnabled = true;
            this.cmbKcdj.Location = new System.Drawing.Point(104, 2);
            this.cmbKcdj.Name = "cmbKcdj";
            this.cmbKcdj.Size = new System.Drawing.Size(170, 26);
            this.cmbKcdj.TabIndex = 112;
            // 
            // panelKzsfld
            // 
            this.panelKzsfld.Controls.Add(this.radioButton23);
            this.panelKzsfld.Controls.Add(this.radioButton24);
            this.panelKzsfld.Controls.Add(this.radioButton25);
            this.panelKzsfld.Controls.Add(this.lblKzsfld);
            this.panelKzsfld.Location = new System.Drawing.Point(7, 377);
            this.panelKzsfld.Name = "panelKzsfld";
            this.panelKzsfld.Size = new System.Drawing.Size(279, 23);
            this.panelKzsfld.TabIndex = 149;
            this.panelKzsfld.Tag = "rbl|kzsfld";
            // 
            // radioButton23
            // 
            this.radioButton23.AutoSize = true;
            this.radioButton23.Location = new System.Drawing.Point(216, 4);
            this.radioButton23.Name = "radioButton23";
            this.radioButton23.Size = new System.Drawing.Size(69, 22);
            this.radioButton23.TabIndex = 105;
            this.radioButton23.Tag = "八度";
            this.radioButton23.Text = "八度";
            this.radioButton23.UseVisualStyleBackColor = true;
            // 
            // radioButton24
            // 
            this.radioButton24.AutoSize = true;
            this.radioButton24.Location = new System.Drawing.Point(159, 4);
            this.radioButton24.Name = "radioButton24";
            this.radioButton24.Size = new System.Drawing.Size(69, 22);
            this.radioButton24.TabIndex = 104;
            this.radioButton24.Tag = "七度";
            this.radioButton24.Text = "七度";
            this.radioButton24.UseVisualStyleBackColor = true;
            // 
            // radioButton25
            // 
            this.radioButton25.AutoSize = true;
            this.radioButton25.Location = new System.Drawing.Point(100, 4);
            this.radioButton25.Name = "radioButton25";
            this.radioButton25.Size = new System.Drawing.Size(69, 22);
            this.radioButton25.TabIndex = 103;
            this.radioButton25.Tag = "六度";
            this.radioButton25.Text = "六度";
            this.radioButton25.UseVisualStyleBackColor = true;
            // 
            // lblKzsfld
            // 
            this.lblKzsfld.Location = new System.Drawing.Point(2, 4);
            this.lblKzsfld.Name = "lblKzsfld";
            this.lblKzsfld.Size = new System.Drawing.Size(92, 17);
            this.lblKzsfld.TabIndex = 102;
            this.lblKzsfld.Text = "抗震设防烈度：";
            this.lblKzsfld.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelKzdj
            // 
            this.panelKzdj.Controls.Add(this.checkBoxX29);
            this.panelKzdj.Controls.Add(this.checkBoxX30);
            this.panelKzdj.Controls.Add(this.checkBoxX31);
            this.panelKzdj.Controls.Add(this.checkBoxX32);
            this.panelKzdj.Controls.Add(this.lblKzdj);
            this.panelKzdj.Location = new System.Drawing.Point(6, 347);
            this.panelKzdj.Name = "panelKzdj";
            this.panelKzdj.Size = new System.Drawing.Size(279, 24);
            this.panelKzdj.TabIndex = 148;
            this.panelKzdj.Tag = "chl|kzdj";
            // 
            // checkBoxX29
            // 
            this.checkBoxX29.Location = new System.Drawing.Point(224, 6);
            this.checkBoxX29.Name = "checkBoxX29";
            this.checkBoxX29.Size = new System.Drawing.Size(53, 16);
            this.checkBoxX29.TabIndex = 127;
            this.checkBoxX29.Tag = "三级";
            this.checkBoxX29.Text = "三级";
            // 
            // checkBoxX30
            // 
            this.checkBoxX30.Location = new System.Drawing.Point(176, 6);
            this.checkBoxX30.Name = "checkBoxX30";
            this.checkBoxX30.Size = new System.Drawing.Size(50, 16);
            this.checkBoxX30.TabIndex = 126;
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
            this.checkBoxX32.TabIndex = 124;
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
            this.lblKzdj.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelJcxs
            // 
            this.panelJcxs.Controls.Add(this.cmbJcxs);
            this.panelJcxs.Controls.Add(this.lblJcxs);
            this.panelJcxs.Location = new System.Drawing.Point(7, 314);
            this.panelJcxs.Name = "panelJcxs";
            this.panelJcxs.Size = new System.Drawing.Size(279, 27);
            this.panelJcxs.TabIndex = 145;
            this.panelJcxs.Tag = "cmb|jcxs_com";
            // 
            // cmbJcxs
            // 
            this.cmbJcxs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbJcxs.FormattingEnabled = true;
            this.cmbJcxs.Location = new System.Drawing.Point(72, 2);
            this.cmbJcxs.Name = "cmbJcxs";
            this.cmbJcxs.Size = new System.Drawing.Size(193, 26);
            this.cmbJcxs.TabIndex = 110;
            // 
            // lblJcxs
            // 
            this.lblJcxs.Location = new System.Drawing.Point(1, 3);
            this.lblJcxs.Name = "lblJcxs";
            this.lblJcxs.Size = new System.Drawing.Size(69, 14);
            this.lblJcxs.TabIndex = 109;
            this.lblJcxs.Text = "基础形式：";
            this.lblJcxs.TextAlignment = System.Drawing.StringAlignment.Far;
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
            this.panelKzsnyly.Location = new System.Drawing.Point(5, 202);
            this.panelKzsnyly.Name = "panelKzsnyly";
            this.panelKzsnyly.Size = new System.Drawing.Size(279, 78);
            this.panelKzsnyly.TabIndex = 143;
            this.panelKzsnyly.Tag = "chl|qtkzsnyly";
            // 
            // checkBoxX9
            // 
            this.checkBoxX9.Location = new System.Drawing.Point(210, 55);
            this.checkBoxX9.Name = "checkBoxX9";
            this.checkBoxX9.Size = new System.Drawing.Size(37, 21);
            this.checkBoxX9.TabIndex = 77;
            this.checkBoxX9.Tag = "无";
            this.checkBoxX9.Text = "无";
            // 
            // checkBoxX5
            // 
            this.checkBoxX5.Location = new System.Drawing.Point(210, 14);
            this.checkBoxX5.Name = "checkBoxX5";
            this.checkBoxX5.Size = new System.Drawing.Size(65, 23);
            this.checkBoxX5.TabIndex = 76;
            this.checkBoxX5.Tag = "地表水";
            this.checkBoxX5.Text = "地表水";
            // 
            // checkBoxX6
            // 
            this.checkBoxX6.Location = new System.Drawing.Point(133, 34);
            this.checkBoxX6.Name = "checkBoxX6";
            this.checkBoxX6.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX6.TabIndex = 75;
            this.checkBoxX6.Tag = "海水";
            this.checkBoxX6.Text = "海水";
            // 
            // checkBoxX7
            // 
            this.checkBoxX7.Location = new System.Drawing.Point(11, 54);
            this.checkBoxX7.Name = "checkBoxX7";
            this.checkBoxX7.Size = new System.Drawing.Size(112, 23);
            this.checkBoxX7.TabIndex = 74;
            this.checkBoxX7.Tag = "太阳能光伏应用";
            this.checkBoxX7.Text = "太阳能光伏应用";
            // 
            // checkBoxX8
            // 
            this.checkBoxX8.Location = new System.Drawing.Point(11, 15);
            this.checkBoxX8.Name = "checkBoxX8";
            this.checkBoxX8.Size = new System.Drawing.Size(116, 23);
            this.checkBoxX8.TabIndex = 73;
            this.checkBoxX8.Tag = "太阳能光热应用";
            this.checkBoxX8.Text = "太阳能光热应用";
            // 
            // checkBoxX4
            // 
            this.checkBoxX4.Location = new System.Drawing.Point(11, 34);
            this.checkBoxX4.Name = "checkBoxX4";
            this.checkBoxX4.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX4.TabIndex = 72;
            this.checkBoxX4.Tag = "土壤";
            this.checkBoxX4.Text = "土壤";
            // 
            // checkBoxX3
            // 
            this.checkBoxX3.Location = new System.Drawing.Point(210, 34);
            this.checkBoxX3.Name = "checkBoxX3";
            this.checkBoxX3.Size = new System.Drawing.Size(55, 23);
            this.checkBoxX3.TabIndex = 71;
            this.checkBoxX3.Tag = "风能";
            this.checkBoxX3.Text = "风能";
            // 
            // checkBoxX2
            // 
            this.checkBoxX2.Location = new System.Drawing.Point(133, 54);
            this.checkBoxX2.Name = "checkBoxX2";
            this.checkBoxX2.Size = new System.Drawing.Size(58, 23);
            this.checkBoxX2.TabIndex = 70;
            this.checkBoxX2.Tag = "其它";
            this.checkBoxX2.Text = "其它";
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.Location = new System.Drawing.Point(133, 14);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(70, 23);
            this.checkBoxX1.TabIndex = 69;
            this.checkBoxX1.Tag = "地下水";
            this.checkBoxX1.Text = "地下水";
            // 
            // lblKzsnyly
            // 
            this.lblKzsnyly.Location = new System.Drawing.Point(2, 1);
            this.lblKzsnyly.Name = "lblKzsnyly";
            this.lblKzsnyly.Size = new System.Drawing.Size(117, 18);
            this.lblKzsnyly.TabIndex = 68;
            this.lblKzsnyly.Text = "可再生资源利用：";
            // 
            // panelLsjzdj
            // 
            this.panelLsjzdj.Controls.Add(this.lblLsjzdj);
            this.panelLsjzdj.Controls.Add(this.radioButton8);
            this.panelLsjzdj.Controls.Add(this.radioButton9);
            this.panelLsjzdj.Controls.Add(this.radioButton10);
            this.panelLsjzdj.Controls.Add(this.radioButton11);
            this.panelLsjzdj.Location = new System.Drawing.Point(5, 180);
            this.panelLsjzdj.Name = "panelLsjzdj";
            this.panelLsjzdj.Size = new System.Drawing.Size(279, 21);
            this.panelLsjzdj.TabIndex = 142;
            this.panelLsjzdj.Tag = "rbl|lsjzdj";
            // 
            // lblLsjzdj
            // 
            this.lblLsjzdj.Location = new System.Drawing.Point(2, 4);
            this.lblLsjzdj.Name = "lblLsjzdj";
            this.lblLsjzdj.Size = new System.Drawing.Size(98, 16);
            this.lblLsjzdj.TabIndex = 63;
            this.lblLsjzdj.Text = "绿色建筑等级：";
            // 
            // radioButton8
            // 
            this.radioButton8.AutoSize = true;
            this.radioButton8.Location = new System.Drawing.Point(228, 3);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(87, 22);
            this.radioButton8.TabIndex = 62;
            this.radioButton8.Tag = "三星级";
            this.radioButton8.Text = "三星级";
            this.radioButton8.UseVisualStyleBackColor = true;
            // 
            // radioButton9
            // 
            this.radioButton9.AutoSize = true;
            this.radioButton9.Location = new System.Drawing.Point(183, 3);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(87, 22);
            this.radioButton9.TabIndex = 61;
            this.radioButton9.Tag = "二星级";
            this.radioButton9.Text = "二星级";
            this.radioButton9.UseVisualStyleBackColor = true;
            // 
            // radioButton10
            // 
            this.radioButton10.AutoSize = true;
            this.radioButton10.Location = new System.Drawing.Point(139, 3);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(87, 22);
            this.radioButton10.TabIndex = 60;
            this.radioButton10.Tag = "一星级";
            this.radioButton10.Text = "一星级";
            this.radioButton10.UseVisualStyleBackColor = true;
            // 
            // radioButton11
            // 
            this.radioButton11.AutoSize = true;
            this.radioButton11.Location = new System.Drawing.Point(100, 3);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(51, 22);
            this.radioButton11.TabIndex = 59;
            this.radioButton11.Tag = "无";
            this.radioButton11.Text = "无";
            this.radioButton11.UseVisualStyleBackColor = true;
            // 
            // panelJnmb
            // 
            this.panelJnmb.Controls.Add(this.radioButton7);
            this.panelJnmb.Controls.Add(this.radioButton4);
            this.panelJnmb.Controls.Add(this.radioButton5);
            this.panelJnmb.Controls.Add(this.radioButton6);
            this.panelJnmb.Controls.Add(this.lblJnmb);
            this.panelJnmb.Location = new System.Drawing.Point(5, 159);
            this.panelJnmb.Name = "panelJnmb";
            this.panelJnmb.Size = new System.Drawing.Size(279, 22);
            this.panelJnmb.TabIndex = 141;
            this.panelJnmb.Tag = "rbl|jnmb";
            // 
            // radioButton7
            // 
            this.radioButton7.AutoSize = true;
            this.radioButton7.Location = new System.Drawing.Point(228, 4);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(51, 22);
            this.radioButton7.TabIndex = 56;
            this.radioButton7.Tag = "1";
            this.radioButton7.Text = "无";
            this.radioButton7.UseVisualStyleBackColor = true;
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(183, 4);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(69, 22);
            this.radioButton4.TabIndex = 55;
            this.radioButton4.Tag = "0";
            this.radioButton4.Text = "其他";
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Checked = true;
            this.radioButton5.Location = new System.Drawing.Point(138, 4);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(60, 22);
            this.radioButton5.TabIndex = 54;
            this.radioButton5.TabStop = true;
            this.radioButton5.Tag = "65";
            this.radioButton5.Text = "65%";
            this.radioButton5.UseVisualStyleBackColor = true;
            // 
            // radioButton6
            // 
            this.radioButton6.AutoSize = true;
            this.radioButton6.Location = new System.Drawing.Point(99, 4);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(60, 22);
            this.radioButton6.TabIndex = 53;
            this.radioButton6.Tag = "50";
            this.radioButton6.Text = "50%";
            this.radioButton6.UseVisualStyleBackColor = true;
            // 
            // lblJnmb
            // 
            this.lblJnmb.Location = new System.Drawing.Point(3, 3);
            this.lblJnmb.Name = "lblJnmb";
            this.lblJnmb.Size = new System.Drawing.Size(68, 17);
            this.lblJnmb.TabIndex = 33;
            this.lblJnmb.Text = "节能目标：";
            this.lblJnmb.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelSjdj
            // 
            this.panelSjdj.Controls.Add(this.lblSjdj);
            this.panelSjdj.Controls.Add(this.cmbSjdj);
            this.panelSjdj.Location = new System.Drawing.Point(5, 71);
            this.panelSjdj.Name = "panelSjdj";
            this.panelSjdj.Size = new System.Drawing.Size(279, 25);
            this.panelSjdj.TabIndex = 152;
            this.panelSjdj.Tag = "cmb|sjdj_com";
            // 
            // lblSjdj
            // 
            this.lblSjdj.Location = new System.Drawing.Point(2, 3);
            this.lblSjdj.Name = "lblSjdj";
            this.lblSjdj.Size = new System.Drawing.Size(69, 23);
            this.lblSjdj.TabIndex = 31;
            this.lblSjdj.Text = "设计等级：";
            this.lblSjdj.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // cmbSjdj
            // 
            this.cmbSjdj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSjdj.FormattingEnabled = true;
            this.cmbSjdj.Location = new System.Drawing.Point(105, 2);
            this.cmbSjdj.Name = "cmbSjdj";
            this.cmbSjdj.Size = new System.Drawing.Size(170, 26);
            this.cmbSjdj.TabIndex = 32;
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
            // cb_show
            // 
            this.cb_show.DisplayMember = "Text";
            this.cb_show.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cb_show.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_show.FormattingEnabled = true;
            this.cb_show.ItemHeight = 15;
            this.cb_show.Location = new System.Drawing.Point(186, 4);
            this.cb_show.Name = "cb_show";
            this.cb_show.Size = new System.Drawing.Size(106, 21);
            this.cb_show.TabIndex = 4;
            this.cb_show.SelectedIndexChanged += new System.EventHandler(this.cb_show_SelectedIndexChanged);
            // 
            // tabItem6
            // 
            this.tabItem6.Name = "tabItem6";
            this.tabItem6.Text = "其他部门";
            // 
            // node7
            // 
            this.node7.Expanded = true;
            this.node7.Name = "node7";
            this.node7.Text = "node7";
            // 
            // node9
            // 
            this.node9.Expanded = true;
            this.node9.Name = "node9";
            this.node9.Text = "node9";
            // 
            // node10
            // 
            this.node10.Expanded = true;
            this.node10.Name = "node10";
            this.node10.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node11});
            this.node10.Text = "node10";
            // 
            // node11
            // 
            this.node11.Expanded = true;
            this.node11.Name = "node11";
            this.node11.Text = "node11";
            // 
            // buttonItem1
            // 
            this.buttonItem1.ImagePaddingHorizontal = 8;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.Text = "新增意见";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolCopy});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(117, 34);
            // 
            // ToolCopy
            // 
            this.ToolCopy.Name = "ToolCopy";
            this.ToolCopy.Size = new System.Drawing.Size(116, 30);
            this.ToolCopy.Text = "复制";
            this.ToolCopy.Click += new System.EventHandler(this.ToolCopy_Click);
            // 
            // buttonItem2
            // 
            this.buttonItem2.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem2.Image = global::Minetro.Sczj.Properties.Resources.delete;
            this.buttonItem2.ImagePaddingHorizontal = 8;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.Text = "&删除图纸";
            // 
            // buttonItem3
            // 
            this.buttonItem3.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItem3.Image = global::Minetro.Sczj.Properties.Resources.down;
            this.buttonItem3.ImagePaddingHorizontal = 8;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.Text = "&上传图纸";
            // 
            // panelFloat
            // 
            this.panelFloat.AutoSize = true;
            this.panelFloat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFloat.BackColor = System.Drawing.Color.FromArgb(227, 239, 255);
            this.panelFloat.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelFloat.Controls.Add(this.btn_openScyj);
            this.panelFloat.Controls.Add(this.panel6);
            this.panelFloat.Controls.Add(this.chk_sfjryjs);
            this.panelFloat.Controls.Add(this.labelX4);
            this.panelFloat.Controls.Add(this.panel1);
            this.panelFloat.Controls.Add(this.labelX3);
            this.panelFloat.Controls.Add(this.btn_Colse);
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
            this.panelFloat.DoubleClick += new System.EventHandler(this.panelFloat_DoubleClick);
            // 
            // btn_openScyj
            // 
            this.btn_openScyj.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_openScyj.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_openScyj.Location = new System.Drawing.Point(164, 340);
            this.btn_openScyj.Name = "btn_openScyj";
            this.btn_openScyj.Size = new System.Drawing.Size(75, 23);
            this.btn_openScyj.TabIndex = 26;
            this.btn_openScyj.Text = "专家意见库";
            this.btn_openScyj.Click += new System.EventHandler(this.btn_openScyj_Click);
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
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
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
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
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
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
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
            // btn_Colse
            // 
            this.btn_Colse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btn_Colse.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btn_Colse.Location = new System.Drawing.Point(389, 339);
            this.btn_Colse.Name = "btn_Colse";
            this.btn_Colse.Size = new System.Drawing.Size(75, 23);
            this.btn_Colse.TabIndex = 13;
            this.btn_Colse.Text = "关 闭";
            this.btn_Colse.Click += new System.EventHandler(this.btn_Colse_Click);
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
            this.btn_Save.Click += new System.EventHandler(this.btn_Save_Click);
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
            // UC_WjtzSc_BIMFACE_BIM_CAD_PDF
            // 
            this.Controls.Add(this.panelFloat);
            this.Controls.Add(this.panelEx1);
            this.DoubleBuffered = true;
            this.Name = "UC_WjtzSc_BIMFACE_BIM_CAD_PDF";
            this.Size = new System.Drawing.Size(1069, 616);
            this.panelEx1.ResumeLayout(false);
            this.tabControl_TZ.ResumeLayout(false);
            this.tabPage_PDF.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axAnyPDFActiveX1)).EndInit();
            this.tabPage_CAD.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl_BIMFACE)).EndInit();
            this.tabControl_BIMFACE.ResumeLayout(false);
            this.panel_Left.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabControlPanel1.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.advTree1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.tabControlPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabControlPanel3.ResumeLayout(false);
            this.panelEx3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).EndInit();
            this.tabControlPanel4.ResumeLayout(false);
            this.panelEx4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX2)).EndInit();
            this.ControlPanel_Zx.ResumeLayout(false);
            this.PanelXmxx.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panelJgtx.ResumeLayout(false);
            this.panelKzsflb.ResumeLayout(false);
            this.panelCdlb.ResumeLayout(false);
            this.panelGd.ResumeLayout(false);
            this.panelKcdj.ResumeLayout(false);
            this.panelKzsfld.ResumeLayout(false);
            this.panelKzsfld.PerformLayout();
            this.panelKzdj.ResumeLayout(false);
            this.panelJcxs.ResumeLayout(false);
            this.panelKzsnyly.ResumeLayout(false);
            this.panelLsjzdj.ResumeLayout(false);
            this.panelLsjzdj.PerformLayout();
            this.panelJnmb.ResumeLayout(false);
            this.panelJnmb.PerformLayout();
            this.panelSjdj.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar5)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.panelFloat.ResumeLayout(false);
            this.panelFloat.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
