/*
 * Fills a drop-down with the screens in TorleTecDomain.SCREEN_INFOS, preselects
 * ScreenParameter.MAIN_SCREEN, and on OK hands the chosen screen to ScreenHelper.SetMainCard. It
 * then reloads SCREEN_INFOS from the store and calls ScreenParameter.Parameter, in that order,
 * before closing with DialogResult.OK; Cancel closes without any of these calls.
 */
using System;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.Helper;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Picks the main card, the screen the main window reads and sends to.
    /// </summary>
    public class SetMainCardDialog : Form
    {
        private ScreenHelper screenHelper = TorleTecDomain.GetHelperCenter().CreateScreenHelper();

        public SetMainCardDialog()
        {
            InitializeComponent();
            // With SCREEN_INFOS null the list stays empty, and OK can then only show the warning.
            if (TorleTecDomain.SCREEN_INFOS != null)
            {
                foreach (Screen screen in TorleTecDomain.SCREEN_INFOS)
                {
                    screenCmb.Items.Add(screen);
                }
            }
            // If MAIN_SCREEN is not one of the added items, nothing is selected.
            screenCmb.SelectedItem = ScreenParameter.MAIN_SCREEN;
        }

        private void OnOK(object sender, EventArgs e)
        {
            Screen screen = screenCmb.SelectedItem as Screen;
            if (screen == null)
            {
                MessageBox.Show(this, "请选择主控制卡", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            screenHelper.SetMainCard(screen);
            TorleTecDomain.SCREEN_INFOS = screenHelper.SearchAll();
            ScreenParameter.Parameter();
            this.DialogResult = DialogResult.OK;
        }

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.screenLabel = new System.Windows.Forms.Label();
            this.screenCmb = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // screenLabel
            // 
            this.screenLabel.AutoSize = true;
            this.screenLabel.Location = new System.Drawing.Point(12, 17);
            this.screenLabel.Name = "screenLabel";
            this.screenLabel.Size = new System.Drawing.Size(53, 12);
            this.screenLabel.TabIndex = 0;
            this.screenLabel.Text = "主控制卡";
            // 
            // screenCmb
            // 
            this.screenCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.screenCmb.Location = new System.Drawing.Point(80, 14);
            this.screenCmb.Name = "screenCmb";
            this.screenCmb.Size = new System.Drawing.Size(180, 20);
            this.screenCmb.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(104, 48);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(185, 48);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SetMainCardDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(272, 83);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.screenCmb);
            this.Controls.Add(this.screenLabel);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetMainCardDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置主卡";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label screenLabel;
        private System.Windows.Forms.ComboBox screenCmb;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        #endregion
    }
}
