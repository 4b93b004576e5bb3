using TorleTec.Core.Helper;
namespace TorleTec.Dialogs
{
    partial class FontStyleDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private HelperCenter domain = Core.TorleTecDomain.GetHelperCenter();
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FontStyleDialog));
            this.fontStyleGroup = new System.Windows.Forms.GroupBox();
            this.libFileList = new System.Windows.Forms.ListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.codingCmb = new System.Windows.Forms.ComboBox();
            this.libTypeCmb = new System.Windows.Forms.ComboBox();
            this.fontHeightNumeric = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.fontWidthNumeric = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.libNameNumeric = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.allDownloadBtn = new System.Windows.Forms.Button();
            this.downloadBtn = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.screenList = new System.Windows.Forms.ListBox();
            this.downloadSelectedBtn = new System.Windows.Forms.Button();
            this.fontStyleGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fontHeightNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontWidthNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.libNameNumeric)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // fontStyleGroup
            // 
            this.fontStyleGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fontStyleGroup.Controls.Add(this.libFileList);
            this.fontStyleGroup.Controls.Add(this.label6);
            this.fontStyleGroup.Controls.Add(this.label5);
            this.fontStyleGroup.Controls.Add(this.codingCmb);
            this.fontStyleGroup.Controls.Add(this.libTypeCmb);
            this.fontStyleGroup.Controls.Add(this.fontHeightNumeric);
            this.fontStyleGroup.Controls.Add(this.label4);
            this.fontStyleGroup.Controls.Add(this.fontWidthNumeric);
            this.fontStyleGroup.Controls.Add(this.label3);
            this.fontStyleGroup.Controls.Add(this.libNameNumeric);
            this.fontStyleGroup.Controls.Add(this.label2);
            this.fontStyleGroup.Location = new System.Drawing.Point(152, 12);
            this.fontStyleGroup.Name = "fontStyleGroup";
            this.fontStyleGroup.Size = new System.Drawing.Size(232, 144);
            this.fontStyleGroup.TabIndex = 0;
            this.fontStyleGroup.TabStop = false;
            this.fontStyleGroup.Text = "字库文件";
            // 
            // libFileList
            // 
            this.libFileList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.libFileList.FormattingEnabled = true;
            this.libFileList.Location = new System.Drawing.Point(10, 18);
            this.libFileList.Name = "libFileList";
            this.libFileList.Size = new System.Drawing.Size(216, 121);
            this.libFileList.TabIndex = 14;
            this.libFileList.SelectedIndexChanged += new System.EventHandler(this.OnLibFileSelectedChange);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(139, 203);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "字体高度";
            this.label6.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 204);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "字体宽度";
            this.label5.Visible = false;
            // 
            // codingCmb
            // 
            this.codingCmb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.codingCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.codingCmb.FormattingEnabled = true;
            this.codingCmb.Location = new System.Drawing.Point(282, 177);
            this.codingCmb.Name = "codingCmb";
            this.codingCmb.Size = new System.Drawing.Size(29, 21);
            this.codingCmb.TabIndex = 8;
            this.codingCmb.Visible = false;
            // 
            // libTypeCmb
            // 
            this.libTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.libTypeCmb.FormattingEnabled = true;
            this.libTypeCmb.Items.AddRange(new object[] {
            "中文字库",
            "英文字库"});
            this.libTypeCmb.Location = new System.Drawing.Point(141, 178);
            this.libTypeCmb.Name = "libTypeCmb";
            this.libTypeCmb.Size = new System.Drawing.Size(103, 21);
            this.libTypeCmb.TabIndex = 6;
            this.libTypeCmb.Visible = false;
            this.libTypeCmb.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChange);
            // 
            // fontHeightNumeric
            // 
            this.fontHeightNumeric.Increment = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.fontHeightNumeric.Location = new System.Drawing.Point(141, 219);
            this.fontHeightNumeric.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.fontHeightNumeric.Name = "fontHeightNumeric";
            this.fontHeightNumeric.Size = new System.Drawing.Size(103, 22);
            this.fontHeightNumeric.TabIndex = 12;
            this.fontHeightNumeric.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.fontHeightNumeric.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(277, 161);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "编码";
            this.label4.Visible = false;
            // 
            // fontWidthNumeric
            // 
            this.fontWidthNumeric.Increment = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.fontWidthNumeric.Location = new System.Drawing.Point(6, 219);
            this.fontWidthNumeric.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.fontWidthNumeric.Name = "fontWidthNumeric";
            this.fontWidthNumeric.Size = new System.Drawing.Size(101, 22);
            this.fontWidthNumeric.TabIndex = 10;
            this.fontWidthNumeric.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.fontWidthNumeric.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(139, 162);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "字库类型";
            this.label3.Visible = false;
            // 
            // libNameNumeric
            // 
            this.libNameNumeric.Location = new System.Drawing.Point(6, 178);
            this.libNameNumeric.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.libNameNumeric.Name = "libNameNumeric";
            this.libNameNumeric.Size = new System.Drawing.Size(100, 22);
            this.libNameNumeric.TabIndex = 4;
            this.libNameNumeric.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 162);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "字库名称";
            this.label2.Visible = false;
            // 
            // allDownloadBtn
            // 
            this.allDownloadBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.allDownloadBtn.Location = new System.Drawing.Point(123, 162);
            this.allDownloadBtn.Name = "allDownloadBtn";
            this.allDownloadBtn.Size = new System.Drawing.Size(75, 23);
            this.allDownloadBtn.TabIndex = 13;
            this.allDownloadBtn.Text = "串口下载";
            this.allDownloadBtn.UseVisualStyleBackColor = true;
            this.allDownloadBtn.Visible = false;
            this.allDownloadBtn.Click += new System.EventHandler(this.OnAllDownload);
            // 
            // downloadBtn
            // 
            this.downloadBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadBtn.Location = new System.Drawing.Point(297, 161);
            this.downloadBtn.Name = "downloadBtn";
            this.downloadBtn.Size = new System.Drawing.Size(87, 25);
            this.downloadBtn.TabIndex = 15;
            this.downloadBtn.Text = "下载";
            this.downloadBtn.UseVisualStyleBackColor = true;
            this.downloadBtn.Visible = false;
            this.downloadBtn.Click += new System.EventHandler(this.OnDownload);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusProgressBar,
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 188);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(396, 22);
            this.statusStrip.TabIndex = 1;
            this.statusStrip.Text = "statusStrip";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new System.Drawing.Size(150, 16);
            this.statusProgressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(381, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBox5.Controls.Add(this.screenList);
            this.groupBox5.Font = new System.Drawing.Font("SimSun", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox5.Location = new System.Drawing.Point(12, 12);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox5.Size = new System.Drawing.Size(134, 142);
            this.groupBox5.TabIndex = 17;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "显示屏列表";
            // 
            // screenList
            // 
            this.screenList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.screenList.FormattingEnabled = true;
            this.screenList.Location = new System.Drawing.Point(3, 18);
            this.screenList.Name = "screenList";
            this.screenList.Size = new System.Drawing.Size(128, 121);
            this.screenList.TabIndex = 0;
            // 
            // downloadSelectedBtn
            // 
            this.downloadSelectedBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.downloadSelectedBtn.Location = new System.Drawing.Point(297, 159);
            this.downloadSelectedBtn.Name = "downloadSelectedBtn";
            this.downloadSelectedBtn.Size = new System.Drawing.Size(87, 25);
            this.downloadSelectedBtn.TabIndex = 18;
            this.downloadSelectedBtn.Text = "下载选中";
            this.downloadSelectedBtn.UseVisualStyleBackColor = true;
            this.downloadSelectedBtn.Click += new System.EventHandler(this.OnDownloadSelected);
            // 
            // FontStyleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 210);
            this.Controls.Add(this.downloadSelectedBtn);
            this.Controls.Add(this.allDownloadBtn);
            this.Controls.Add(this.downloadBtn);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.fontStyleGroup);
            this.Font = new System.Drawing.Font("SimSun", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FontStyleDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "字库维护";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClose);
            this.Load += new System.EventHandler(this.OnLoad);
            this.fontStyleGroup.ResumeLayout(false);
            this.fontStyleGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fontHeightNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontWidthNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.libNameNumeric)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        
        private System.Windows.Forms.GroupBox fontStyleGroup;
        private System.Windows.Forms.Button downloadBtn;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox codingCmb;
        private System.Windows.Forms.ComboBox libTypeCmb;
        private System.Windows.Forms.NumericUpDown fontHeightNumeric;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown fontWidthNumeric;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown libNameNumeric;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox screenList;
        private System.Windows.Forms.ToolStripProgressBar statusProgressBar;
        private System.Windows.Forms.ListBox libFileList;
        private System.Windows.Forms.Button allDownloadBtn;
        private System.Windows.Forms.Button downloadSelectedBtn;
    }
}
