/*
 * The constructor seeds the font and colour dialogs, the check box and the alignment list from
 * ShowZMApp's script settings, so pressing OK without changes gives back the current values. The
 * font and colour buttons only open their dialogs and ignore the result. The Meg properties read
 * whatever those dialog components hold. The caller uses this form's own DialogResult to decide
 * whether to apply them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// The font, colour, auto fit and alignment of script text; starts from the current ones.
    /// </summary>
    public class ContentFontColorDialog : Form
    {
        public ContentFontColorDialog()
        {
            InitializeComponent();
            fontDialog.Font = ShowZMApp.SCRIPT_FONT;
            colorDialog.Color = ShowZMApp.SCRIPT_COLOR;
            autoFixCheck.Checked = ShowZMApp.SCRIPT_AUTO_FIX;
            // The enum is cast to a list index; for example StringAlignment.Center is 1 and
            // selects 居中. MegAlignment casts back the same way, so the item order must stay in
            // step with the enum.
            alignmentCmb.SelectedIndex = (int)ShowZMApp.SCRIPT_ALIGNMENT;
        }

        public Font MegFont
        {
            get { return fontDialog.Font; }
        }

        public Color MegColor
        {
            get { return colorDialog.Color; }
        }

        public bool MegAutoFix
        {
            get { return autoFixCheck.Checked; }
        }

        /// <summary>
        /// The items are in the order of StringAlignment: Near, Center, Far.
        /// </summary>
        public StringAlignment MegAlignment
        {
            get { return (StringAlignment)alignmentCmb.SelectedIndex; }
        }

        private void OnFont(object sender, EventArgs e)
        {
            // Passing this makes the font dialog modal over this form.
            fontDialog.ShowDialog(this);
        }

        private void OnColor(object sender, EventArgs e)
        {
            colorDialog.ShowDialog(this);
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
            this.fontButton = new System.Windows.Forms.Button();
            this.colorButton = new System.Windows.Forms.Button();
            this.autoFixCheck = new System.Windows.Forms.CheckBox();
            this.alignmentCmb = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.SuspendLayout();
            // 
            // fontButton
            // 
            this.fontButton.Location = new System.Drawing.Point(12, 12);
            this.fontButton.Name = "fontButton";
            this.fontButton.Size = new System.Drawing.Size(75, 23);
            this.fontButton.TabIndex = 0;
            this.fontButton.Text = "字体...";
            this.fontButton.UseVisualStyleBackColor = true;
            this.fontButton.Click += new System.EventHandler(this.OnFont);
            // 
            // colorButton
            // 
            this.colorButton.Location = new System.Drawing.Point(93, 12);
            this.colorButton.Name = "colorButton";
            this.colorButton.Size = new System.Drawing.Size(75, 23);
            this.colorButton.TabIndex = 1;
            this.colorButton.Text = "颜色...";
            this.colorButton.UseVisualStyleBackColor = true;
            this.colorButton.Click += new System.EventHandler(this.OnColor);
            // 
            // autoFixCheck
            // 
            this.autoFixCheck.AutoSize = true;
            this.autoFixCheck.Location = new System.Drawing.Point(12, 46);
            this.autoFixCheck.Name = "autoFixCheck";
            this.autoFixCheck.Size = new System.Drawing.Size(72, 16);
            this.autoFixCheck.TabIndex = 2;
            this.autoFixCheck.Text = "自动调整";
            this.autoFixCheck.UseVisualStyleBackColor = true;
            // 
            // alignmentCmb
            // 
            this.alignmentCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.alignmentCmb.Items.AddRange(new object[] {
            "左对齐",
            "居中",
            "右对齐"});
            this.alignmentCmb.Location = new System.Drawing.Point(93, 44);
            this.alignmentCmb.Name = "alignmentCmb";
            this.alignmentCmb.Size = new System.Drawing.Size(75, 20);
            this.alignmentCmb.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(12, 76);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(93, 76);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ContentFontColorDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(180, 111);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.alignmentCmb);
            this.Controls.Add(this.autoFixCheck);
            this.Controls.Add(this.colorButton);
            this.Controls.Add(this.fontButton);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContentFontColorDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "字体设置";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button fontButton;
        private System.Windows.Forms.Button colorButton;
        private System.Windows.Forms.CheckBox autoFixCheck;
        private System.Windows.Forms.ComboBox alignmentCmb;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.ColorDialog colorDialog;

        #endregion
    }
}
