/*
 * A dialog lets the signed-in user change their own password. On load it shows the name from
 * adminUserName and a rule text fetched through WebServiceDAL. Save checks the input against the
 * hash stored in Global and against the server's strength rule, then sends the new SHA-256 hash
 * with the Sfxgmm flag set to "1". The closing handler reads Global.gstrSfxgmm, so a user still
 * marked "0" can only stay in the dialog or end the application. Enter in each password box moves
 * focus on toward Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace Minetro.Sczj
{
    public class frmModifyPWD : Office2007Form
    {
        private LabelX labelX1;
        private LabelX labelX2;
        private TextBoxX txtadminname;
        private LabelX labelX3;
        private LabelX labelX4;
        private TextBoxX txtoldpwd;
        private TextBoxX txtnewpwd1;
        private TextBoxX txtnewpwd2;
        private ButtonX btnSave;
        private ButtonX btnCancel;
        private Label label_regex;
        /// <summary>
        /// One instance per form, used for the rule text, the strength check and the update call.
        /// </summary>
        private WebServiceDAL WebDAL=new WebServiceDAL();
        /// <summary>
        /// Read only in the Load handler, so the caller must set it before the form is shown.
        /// </summary>
        public string adminUserName = "";
        public string password = "";
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmModifyPWD()
        {
            InitializeComponent();
        }

        private void frmModifyPWD_Load(object sender, EventArgs e)
        {
            this.txtadminname.Text = adminUserName;
            // The rule text comes from WebDAL and is not typed in the designer, so it can match
            // what CheckPasswordStrength enforces.
            label_regex.Text = WebDAL.GetPasswordRuleMsg();
            this.txtoldpwd.Focus();
            this.txtoldpwd.Select();
        }
        
        /// <summary>
        /// The checks run in a fixed order and only the first failure is shown. For example, a
        /// wrong old password is reported even when the two new entries also differ.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
           string oldpwd = this.txtoldpwd.Text;
           string newpwd1 = this.txtnewpwd1.Text;
           string newpwd2 = this.txtnewpwd2.Text;
           // The old password is checked locally by hashing it and comparing with the hash stored
           // in Global at login, so the server is only contacted once every check passes.
           if (Bigdesk8.Security.SecurityUtility.SHA256(oldpwd) != Global.gstrPwdSecurity)
           {
               DevComponents.DotNetBar.MessageBoxEx.Show("您输入的旧密码不对,请重试!", "错误提示",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
           else if (String.IsNullOrEmpty(newpwd1))
           {
               DevComponents.DotNetBar.MessageBoxEx.Show("新密码不能为空!", "错误提示",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
           else if (newpwd1 == oldpwd)
           {
               DevComponents.DotNetBar.MessageBoxEx.Show("新密码不可与旧密码相同!", "错误提示",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
           else if (!WebDAL.CheckPasswordStrength(newpwd1))
           {
               DevComponents.DotNetBar.MessageBoxEx.Show("新密码强度不符合要求!", "错误提示",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
           else if (newpwd1 != newpwd2)
           {
               DevComponents.DotNetBar.MessageBoxEx.Show("两次输入的新密码不相等,请重试!", "错误提示",
               MessageBoxButtons.OK, MessageBoxIcon.Error);
           }
           else
           {
               // newpwd2 equals newpwd1 here, so hashing either gives the same value.
               string sNewpwd = Bigdesk8.Security.SecurityUtility.SHA256(newpwd2);

               // Two column/value pairs are converted to a table, then to JSON for UpdateUser.
               List<Bigdesk8.Data.IDataItem> lstDataInfo =
                   new List<Bigdesk8.Data.IDataItem>();
               lstDataInfo.Add(new Bigdesk8.Data.DataItem
               {
                   ItemName = "LoginPassword",
                   ItemData = sNewpwd
               });
               // Setting Sfxgmm to "1" marks the password as changed, which lets the closing
               // handler stop forcing a change.
               lstDataInfo.Add(new Bigdesk8.Data.DataItem
               {
                   ItemName = "Sfxgmm",
                   ItemData = "1"
               });


               // Double quotes in the JSON are swapped for single quotes before sending, so the
               // server receives single-quoted JSON.
               if (WebDAL.UpdateUser(Global.gstrUserID, Bigdesk8.Data.DataUtility.ToJson(Bigdesk8.Data.DataUtility.ToDataTable(lstDataInfo)).Replace("\"", "'")).ResultCode)
               {
                   // Global is updated only after the server accepts the change, so a failed save
                   // keeps the old session values.
                   Global.gstrPwd = newpwd2;
                   Global.gstrPwdSecurity = sNewpwd;
                   Global.gstrSfxgmm = "1";
                   MessageBoxEx.Show("密码修改成功,下次登录请使用新密码!", "系统提示",
                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                   // Closing raises FormClosing. gstrSfxgmm was just set to "1", so the dialog
                   // closes without the warning.
                   this.Close();
               }
               else
               {
                   // The dialog stays open with the typed values, so the user can retry.
                   MessageBoxEx.Show("密码修改失败,请重试!", "错误提示",
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
           }
        }

        /// <summary>
        /// This still goes through FormClosing, so while Sfxgmm is "0" Cancel brings up the
        /// warning.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtoldpwd_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier keys, so it equals Keys.Return only for a bare Enter.
            // Shift+Enter does not move focus.
            if (e.KeyData == Keys.Return)
            {
                this.txtnewpwd1.Focus();
            }
        }

        private void txtnewpwd1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.txtnewpwd2.Focus();
            }
        }

        private void txtnewpwd2_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // This only focuses the Save button and does not save.
                this.btnSave.Focus();
            }
        }

        private void frmModifyPWD_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While Sfxgmm is "0", the form cannot simply be closed: Yes keeps it open, and any
            // other answer ends the whole process.
            if (Global.gstrSfxgmm =="0")
            {
                if (MessageBox.Show("您的密码强度不够或为初始话密码，存在安全隐患，请务必修改!", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    e.Cancel = true;
                }
                else {
                    // Ends the whole process with exit code 0 and does not return to whoever
                    // opened the dialog.
                    System.Environment.Exit(0);
                }
            }
            else
            {
                // Lets the close go ahead once the password is marked as changed.
                e.Cancel = false;
            }
        }

        #region "Windows 窗体设计器生成的代码"

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmModifyPWD));
            labelX1 = new LabelX();
            labelX2 = new LabelX();
            txtadminname = new TextBoxX();
            labelX3 = new LabelX();
            labelX4 = new LabelX();
            txtoldpwd = new TextBoxX();
            txtnewpwd1 = new TextBoxX();
            txtnewpwd2 = new TextBoxX();
            btnSave = new ButtonX();
            btnCancel = new ButtonX();
            label_regex = new Label();
            SuspendLayout();
            // 
            // labelX1
            // 
            labelX1.Location = new Point(118, 18);
            labelX1.Margin = new Padding(4, 4, 4, 4);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(114, 34);
            labelX1.TabIndex = 0;
            labelX1.Text = "  专家名称:";
            // 
            // labelX2
            // 
            labelX2.Location = new Point(154, 62);
            labelX2.Margin = new Padding(4, 4, 4, 4);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(78, 32);
            labelX2.TabIndex = 1;
            labelX2.Text = "旧密码:";
            // 
            // txtadminname
            // 
            // 
            // 
            // 
            txtadminname.Border.Class = "TextBoxBorder";
            txtadminname.Location = new Point(230, 20);
            txtadminname.Margin = new Padding(4, 4, 4, 4);
            txtadminname.Name = "txtadminname";
            txtadminname.ReadOnly = true;
            txtadminname.Size = new Size(255, 28);
            txtadminname.TabIndex = 2;
            // 
            // labelX3
            // 
            labelX3.Location = new Point(154, 102);
            labelX3.Margin = new Padding(4, 4, 4, 4);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(78, 32);
            labelX3.TabIndex = 1;
            labelX3.Text = "新密码:";
            // 
            // labelX4
            // 
            labelX4.Location = new Point(118, 142);
            labelX4.Margin = new Padding(4, 4, 4, 4);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(114, 32);
            labelX4.TabIndex = 1;
            labelX4.Text = "重复新密码:";
            // 
            // txtoldpwd
            // 
            // 
            // 
            // 
            txtoldpwd.Border.Class = "TextBoxBorder";
            txtoldpwd.Location = new Point(230, 60);
            txtoldpwd.Margin = new Padding(4, 4, 4, 4);
            txtoldpwd.Name = "txtoldpwd";
            txtoldpwd.PasswordChar = '*';
            txtoldpwd.Size = new Size(255, 28);
            txtoldpwd.TabIndex = 2;
            txtoldpwd.KeyUp += txtoldpwd_KeyUp;
            // 
            // txtnewpwd1
            // 
            // 
            // 
            // 
            txtnewpwd1.Border.Class = "TextBoxBorder";
            txtnewpwd1.Location = new Point(230, 100);
            txtnewpwd1.Margin = new Padding(4, 4, 4, 4);
            txtnewpwd1.Name = "txtnewpwd1";
            txtnewpwd1.PasswordChar = '*';
            txtnewpwd1.Size = new Size(255, 28);
            txtnewpwd1.TabIndex = 2;
            txtnewpwd1.KeyUp += txtnewpwd1_KeyUp;
            // 
            // txtnewpwd2
            // 
            // 
            // 
            // 
            txtnewpwd2.Border.Class = "TextBoxBorder";
            txtnewpwd2.Location = new Point(230, 141);
            txtnewpwd2.Margin = new Padding(4, 4, 4, 4);
            txtnewpwd2.Name = "txtnewpwd2";
            txtnewpwd2.PasswordChar = '*';
            txtnewpwd2.Size = new Size(255, 28);
            txtnewpwd2.TabIndex = 2;
            txtnewpwd2.KeyUp += txtnewpwd2_KeyUp;
            // 
            // btnSave
            // 
            btnSave.AccessibleRole = AccessibleRole.PushButton;
            btnSave.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnSave.Location = new Point(252, 266);
            btnSave.Margin = new Padding(4, 4, 4, 4);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(78, 34);
            btnSave.TabIndex = 3;
            btnSave.Text = "保存";
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.AccessibleRole = AccessibleRole.PushButton;
            btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            btnCancel.Location = new Point(348, 266);
            btnCancel.Margin = new Padding(4, 4, 4, 4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(78, 34);
            btnCancel.TabIndex = 3;
            btnCancel.Text = "取消";
            btnCancel.Click += btnCancel_Click;
            // 
            // label_regex
            // 
            label_regex.AutoSize = true;
            label_regex.ForeColor = Color.Red;
            label_regex.Location = new Point(24, 206);
            label_regex.Margin = new Padding(4, 0, 4, 0);
            label_regex.Name = "label_regex";
            label_regex.Size = new Size(26, 18);
            label_regex.TabIndex = 6;
            label_regex.Text = "注";
            // 
            // frmModifyPWD
            // 
            AutoScaleDimensions = new SizeF(9F, 18F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(640, 334);
            Controls.Add(label_regex);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            Controls.Add(txtnewpwd2);
            Controls.Add(txtnewpwd1);
            Controls.Add(txtoldpwd);
            Controls.Add(txtadminname);
            Controls.Add(labelX4);
            Controls.Add(labelX3);
            Controls.Add(labelX2);
            Controls.Add(labelX1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 4, 4, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmModifyPWD";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "密码修改";
            Load += frmModifyPWD_Load;
            FormClosing += frmModifyPWD_FormClosing;
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
