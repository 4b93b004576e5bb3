/*
 * Collects a new program's name, its lines and its synopsis in a modal dialog. OnOK refuses a
 * blank name. Otherwise it trims the name and splits both text boxes into trimmed lines, then sets
 * DialogResult to OK, which closes the dialog. The caller then reads AliName, ScreenContents and
 * OutliensContents. After Cancel these keep their initial values: a null name and empty lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// New program: its name, its lines (one per row) and its synopsis.
    /// </summary>
    public class TextEditDialog : Form
    {
        private string aliName;
        /// <summary>
        /// Both lists start empty, so the properties never return null, even when the dialog was
        /// cancelled.
        /// </summary>
        private IList<string> screenContents = new List<string>();
        private IList<string> outliensContents = new List<string>();

        public TextEditDialog()
        {
            InitializeComponent();
        }

        public string AliName
        {
            get { return aliName; }
        }

        /// <summary>
        /// Typed programs are stored like the .txt files they could be saved as.
        /// </summary>
        public string FILE_TYPE
        {
            get { return "txt"; }
        }

        public IList<string> ScreenContents
        {
            get { return screenContents; }
        }

        public IList<string> OutliensContents
        {
            get { return outliensContents; }
        }

        /// <summary>
        /// Blank rows are dropped and the others trimmed, e.g. " a\r\n\r\nb" gives "a", "b".
        /// </summary>
        private static IList<string> Lines(string text)
        {
            IList<string> lines = new List<string>();
            // Splitting on both characters handles "\r\n", "\n" and a lone "\r". A "\r\n" pair
            // leaves an empty piece between the two characters, which the check below drops.
            foreach (string line in text.Split('\r', '\n'))
            {
                // Rows of only spaces are dropped too, not just empty ones.
                if (!String.IsNullOrEmpty(line.Trim()))
                {
                    lines.Add(line.Trim());
                }
            }
            return lines;
        }

        private void OnOK(object sender, EventArgs e)
        {
            // Returning without setting DialogResult keeps the dialog open so the name can be
            // entered.
            if (String.IsNullOrEmpty(nameText.Text.Trim()))
            {
                MessageBox.Show(this, "请输入剧本名称", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            aliName = nameText.Text.Trim();
            // Either list may come back empty; only the name is required.
            screenContents = Lines(contentText.Text);
            outliensContents = Lines(outlineText.Text);
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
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

        /// <summary>
        /// nameText's MaxLength limits the name to 32 characters. okButton has no DialogResult of
        /// its own, so OK only closes the dialog through OnOK.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.contentLabel = new System.Windows.Forms.Label();
            this.contentText = new System.Windows.Forms.TextBox();
            this.outlineLabel = new System.Windows.Forms.Label();
            this.outlineText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(12, 15);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(53, 12);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "剧本名称";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(80, 12);
            this.nameText.MaxLength = 32;
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(300, 21);
            this.nameText.TabIndex = 1;
            // 
            // contentLabel
            // 
            this.contentLabel.AutoSize = true;
            this.contentLabel.Location = new System.Drawing.Point(12, 42);
            this.contentLabel.Name = "contentLabel";
            this.contentLabel.Size = new System.Drawing.Size(161, 12);
            this.contentLabel.TabIndex = 2;
            this.contentLabel.Text = "剧本内容(每行一幕,≤ 32个汉字)";
            // 
            // contentText
            // 
            this.contentText.AcceptsReturn = true;
            this.contentText.Location = new System.Drawing.Point(14, 60);
            this.contentText.Multiline = true;
            this.contentText.Name = "contentText";
            this.contentText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.contentText.Size = new System.Drawing.Size(366, 200);
            this.contentText.TabIndex = 3;
            // 
            // outlineLabel
            // 
            this.outlineLabel.AutoSize = true;
            this.outlineLabel.Location = new System.Drawing.Point(12, 270);
            this.outlineLabel.Name = "outlineLabel";
            this.outlineLabel.Size = new System.Drawing.Size(53, 12);
            this.outlineLabel.TabIndex = 4;
            this.outlineLabel.Text = "剧情简介";
            // 
            // outlineText
            // 
            this.outlineText.AcceptsReturn = true;
            this.outlineText.Location = new System.Drawing.Point(14, 288);
            this.outlineText.Multiline = true;
            this.outlineText.Name = "outlineText";
            this.outlineText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.outlineText.Size = new System.Drawing.Size(366, 80);
            this.outlineText.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(224, 380);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "确定";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOK);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(305, 380);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // TextEditDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(394, 415);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.outlineText);
            this.Controls.Add(this.outlineLabel);
            this.Controls.Add(this.contentText);
            this.Controls.Add(this.contentLabel);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextEditDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新建剧本";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.Label contentLabel;
        private System.Windows.Forms.TextBox contentText;
        private System.Windows.Forms.Label outlineLabel;
        private System.Windows.Forms.TextBox outlineText;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        #endregion
    }
}
