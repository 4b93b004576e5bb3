/*
 * A two-choice dialog whose radio buttons exclude each other. The caller reads ConnModelSuper
 * after OK; Cancel returns DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Asks how the PC reaches the controller before 设置屏参, 字库维护 and 控制器程序维护 open;
    /// the caller continues on OK.
    /// </summary>
    public class ConnModel : Form
    {
        private RadioButton wirelessRadioBtn;
        private RadioButton superRadioBtn;
        private Button okButton;
        private Button cancelButton;

        public ConnModel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// True for the direct connection, in which the controller is addressed as screen id 0.
        /// </summary>
        public bool ConnModelSuper
        {
            get { return this.superRadioBtn.Checked; }
        }

        private void InitializeComponent()
        {
            this.wirelessRadioBtn = new RadioButton();
            this.superRadioBtn = new RadioButton();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.wirelessRadioBtn.AutoSize = true;
            this.wirelessRadioBtn.Checked = true;
            this.wirelessRadioBtn.Location = new Point(20, 18);
            this.wirelessRadioBtn.Name = "wirelessRadioBtn";
            this.wirelessRadioBtn.TabIndex = 0;
            this.wirelessRadioBtn.TabStop = true;
            this.wirelessRadioBtn.Text = "通过无线发射模块连接(按屏号)";
            this.superRadioBtn.AutoSize = true;
            this.superRadioBtn.Location = new Point(20, 46);
            this.superRadioBtn.Name = "superRadioBtn";
            this.superRadioBtn.TabIndex = 1;
            this.superRadioBtn.Text = "串口直接连接控制器";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(112, 84);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(87, 25);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "确定";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(205, 84);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(87, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "取消";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(304, 121);
            this.Controls.Add(this.wirelessRadioBtn);
            this.Controls.Add(this.superRadioBtn);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnModel";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "连接方式";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
