/*
 * Lets the user edit a welcome text, stores it as the "P001" LogoWarn record and downloads it to
 * every screen in TorleTecDomain.SCREEN_INFOS. OnLoad fills the editor from the stored record.
 * OnSend checks the input and builds one ProgramTextFile per screen library encoding. It then
 * inserts or updates the record and starts a worker thread that downloads each file through one
 * shared ZmFileSimpleWriter. The writer raises progress events, which OnProgressChanged turns into
 * StatusMessage text and passes to ReportProgress for the status strip. The writer field is shared
 * with OnCancel, which stops a running download.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TorleTec.Message.Files;
using System.Text;
using System.Threading;

using TorleTec.Message.Display;

using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.Helper;
using TorleTec.DB;
using TorleTec.Message.OfsConf;


namespace TorleTec.Dialogs
{
	/// <summary>
	/// Dialog that edits the welcome message stored under program "P001", saves it to the database
	/// and sends it to every screen in TorleTecDomain.SCREEN_INFOS on a worker thread.
	/// </summary>
	public class LogoMessageDialog : Form
	{
        Font sf;
        Color sc;

		/// <summary>
		/// Default dialog: font "宋体" at 10 points, in yellow.
		/// </summary>
		public LogoMessageDialog()
			: this(new Font("宋体", 10F), Color.Yellow)
		{ }

        /// <summary>
        /// Source of the LogoWarnHelper used to load and save the "P001" record.
        /// </summary>
        private HelperCenter domain = TorleTecDomain.GetHelperCenter();
        /// <summary>
        /// Set while a download runs so OnCancel can stop it; OnProgressChanged sets it back to
        /// null when a download ends with code 0.
        /// </summary>
        private ZmFileSimpleWriter writer = null;

        /// <summary>
        /// Record loaded for "P001", or null; OnSend uses it to choose between insert and update.
        /// </summary>
        private LogoWarn logoWarn = null;
        private LogoWarnHelper logoWarnHelper;

        private System.ComponentModel.IContainer components = null;

        private Button cancelButton;
        private Label label5;
        private ComboBox stuntTypeCmb;
        private Label label1;
        private Label movFateLabel;
        private NumericUpDown stayTimeNumeric;
        private FontDialog fontDialog;
        private ColorDialog colorDialog;
        private RadioButton megRadioBtn;
        private RadioButton fileRadioBtn;
        private TextBox fileText;
        private Button openFileBtn;
        private OpenFileDialog openFileDialog;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private RichTextBox contentText;
        private Button sendButton;
        private ToolStripProgressBar statusProgressBar;
        private ComboBox moveSpeedCmb;

		public LogoMessageDialog(Font f, Color c)
		{
			this.sf = f;
			this.sc = c;

			this.InitializeComponent();
            // Index 3 selects "28" in the speed list built by InitializeComponent.
            this.moveSpeedCmb.SelectedIndex = 3;
            this.logoWarnHelper = this.domain.CreateLogoWarnHelper();
		}

		private void OnLoad(object sender, EventArgs e)
		{
			// The radio starts unchecked, so this fires OnStringCheckedChange, which clears
			// contentText; the stored text is therefore loaded after this line.
			this.megRadioBtn.Checked = true;
			this.stuntTypeCmb.SelectedIndex = 1;

            this.logoWarn = this.logoWarnHelper.SearchLogoWarnByProgram("P001");
            if (this.logoWarn != null)
            {
                this.contentText.Text = this.logoWarn.ContentText;
            }  
		}
       
		private void OnSend(object sender, EventArgs e)
		{
			this.statusLabel.Text = "";
			StatusMessage.Message = "";

            // Text mode needs non-empty text and file mode needs a chosen path; either failure
            // shows an error and sends nothing.
            if (this.megRadioBtn.Checked)
            {
                if (string.IsNullOrEmpty(this.contentText.Text))
                {
                    MessageBox.Show(this, "请输入有效欢迎词!", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }
            else
            {
                if (string.IsNullOrEmpty(this.fileText.Text))
                {
                    MessageBox.Show(this, "请选择有效的LOGO图片文件!", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

            try
            {
                this.statusProgressBar.Visible = true;
                this.statusLabel.Text = "正在发送迎词，请稍候...";

                // One file per library encoding, with the screens that use it.
                IDictionary<string, ProgramTextFile> files = new Dictionary<string, ProgramTextFile>();
                IDictionary<string, IList<byte>> screenIds = new Dictionary<string, IList<byte>>();
                //1.准备校布数据
                ZmDisplay display;

                // Files are keyed by LibEncoding, so screens that share an encoding share one
                // file. For example, screens 1 and 2 on encoding A and screen 3 on B give files
                // {A, B} and screenIds {A: [1, 2], B: [3]}. A later screen with the same encoding
                // replaces an equal file.
                foreach(TorleTec.DB.Screen sr in TorleTecDomain.SCREEN_INFOS )
                {
                    display = new ZmDisplay();
                    display.Horizontal = sr.Horizontal == 0 ? true : false;
                    display.Width = sr.Width;
                    display.Height = sr.Height;
                    display.DisplayFont = ShowZMApp.SCRIPT_FONT;
                    display.ForeColor = ShowZMApp.SCRIPT_COLOR;

                    ProgramTextFile file = new ProgramTextFile(Encoding.GetEncoding(sr.LibEncoding));
                    file.FileName = "P001";
                    file.ProName = "欢迎词 P001";
                    file.StayTime = (byte)this.stayTimeNumeric.Value;
                    // Any choice whose text contains the first list item, the still display, gives
                    // stunt code 0; every other choice gives 4.
                    file.StuntType = this.stuntTypeCmb.SelectedItem.ToString().Contains("静止显示") ? (byte)0 : (byte)4;
                    string moveSpeed;
                    // The selected speed label is looked up in MOVE_SPEED_CODES. If the label is
                    // missing, moveSpeed stays null and int.Parse throws into the catch below, so
                    // nothing is saved or sent.
                    MoveSpeed.MOVE_SPEED_CODES.TryGetValue(this.moveSpeedCmb.SelectedItem.ToString(), out moveSpeed);
                    file.MoveSpeed = (byte)int.Parse(moveSpeed);

                    file.LoadData(contentText.Lines);

                    files[sr.LibEncoding] = file;
                    if (!screenIds.ContainsKey(sr.LibEncoding)) screenIds[sr.LibEncoding] = new List<byte>();
                    screenIds[sr.LibEncoding].Add((byte)sr.ScreenId);
                }
                //2、更新数据库
                LogoWarn lw = new LogoWarn
                {
                    Program = "P001",
                    ContentType = "txt",
                    ContentText = this.contentText.Text,
                    ContentImage = null
                };
                // A null record and a record with Id 0 and no Program are both inserted as new;
                // any other record keeps its identity and only has its text updated.
                if (this.logoWarn == null)
                {
                    this.logoWarnHelper.InsertLogoWarn(lw, null, null);
                    this.logoWarn = lw;
                }
                else if (this.logoWarn.Id == 0 && this.logoWarn.Program == null)
                {
                    this.logoWarnHelper.InsertLogoWarn(lw, null, null);
                    this.logoWarn = lw;
                }
                else
                {
                    this.logoWarn.ContentText = this.contentText.Text;
                    this.logoWarnHelper.UpdateLogoWarn(this.logoWarn);
                }
                //3、发送控制卡
                ZmFileSimpleWriter writer = this.writer = new ZmFileSimpleWriter();
                writer.ProgressChanged += new ZmFileWriterEventHandler(OnProgressChanged);
                // Progress events come from this thread, so ReportProgress marshals them with
                // Invoke. Each encoding's screens get their own file; after a failure or cancel the
                // writer stays stopped, so the rest are not sent. The field is set again for each,
                // as a finished one clears it.
                new Thread(() =>
                {
                    foreach (string encoding in files.Keys)
                    {
                        this.writer = writer;
                        writer.Download(files[encoding], screenIds[encoding]);
                    }
                }).Start();


            }
            catch (Exception)
            {
                // Only failures before the worker thread starts reach this handler; exceptions
                // thrown during the download are raised on the worker thread.
                this.statusLabel.Text = "发送欢迎词失败!";
                this.statusProgressBar.Visible = false;
                MessageBox.Show(this, "发送欢迎词失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


		}

        /// <summary>
        /// Called from the worker thread through OnProgressChanged. The marshalled call caps
        /// progress at 100, so the bar never gets a larger value from that path. At 100 or more the
        /// bar is hidden and reset to 0, and the last StatusMessage text stays in the label.
        /// </summary>
        public void ReportProgress(int progress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<int>(this.ReportProgress), Math.Min(100, progress));
            }
            else
            {
                this.statusLabel.Text = StatusMessage.Message;
                this.statusProgressBar.Value = progress;
                if (progress >= 100)
                {
                    this.statusLabel.Text = "";
                    this.statusProgressBar.Visible = false;
                    // 显示完成成功的消息
                    this.statusLabel.Text = StatusMessage.Message;
                    this.statusProgressBar.Value = 0;

                }
            }
        }

        void OnProgressChanged(object writer, ZmFileWriterEventArgs args)
        {
            // At 100% ReportProgress runs twice, first with the previous message and then again
            // below with the new one. So a Code 0 finish ends with "…100%" in the label.
            if (args.Percent >= 100)
            {
                this.ReportProgress(args.Percent);
                if (args.Code == 0)
                {
                    //clear writer
                    this.writer = null;
                    GC.Collect();

                }


            }
            // Code -2 reports 100 whatever the real percent is, so the progress bar is hidden at
            // once.
            if (args.Code == -2)
            {
                StatusMessage.Message = "发送欢迎词信息失败, 请检查无线发射模块是否正确安装!";
                this.ReportProgress(100);
                return;
            }
            else if (args.Code == 0)
            {
                StatusMessage.Message = "发送欢迎词信息" + args.Percent + "%";
                this.ReportProgress(args.Percent);
                return;
            }
            else
            {
                StatusMessage.Message = "发送欢迎词信息失败";
                this.ReportProgress(args.Percent);

                return;
            }
        }

      


		private void OnOpenFile(object sender, EventArgs e)
		{
			// Only .jpg and .jpeg files are offered, starting in the user's Personal folder.
			this.openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			this.openFileDialog.Filter = "LOGO文件 (*.jpg,*.jpeg)|*.jpg;*.jpeg";
			if (DialogResult.OK == this.openFileDialog.ShowDialog())
			{
				this.fileText.Text = this.openFileDialog.FileName;
			}
		}


        /// <summary>
        /// CheckedChanged fires on both radio buttons when the choice switches, so each handler
        /// acts only for the button that became checked. Switching mode clears both the text and
        /// the file path.
        /// </summary>
        private void OnFileCheckedChange(object sender, EventArgs e)
        {
            if (this.fileRadioBtn.Checked)
            {
                this.contentText.Enabled = false;
                this.contentText.Text = null;
                this.fileText.Text = null;
                this.fileText.Enabled = true;
                this.openFileBtn.Enabled = true;
            }
        }

		private void OnStringCheckedChange(object sender, EventArgs e)
		{
			if (this.megRadioBtn.Checked)
			{
				this.fileText.Enabled = false;
				this.fileText.Text = null;
				this.openFileBtn.Enabled = false;

				this.contentText.Text = null;
				this.contentText.Enabled = true;
			}
		}

		private void OnCancel(object sender, EventArgs e)
		{
			// Cancels only a download that is still registered; the dialog closes either way.
			if (null != this.writer)
			{
				this.writer.Cancel();
			}
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. moveSpeedCmb holds the labels that OnSend looks up in MOVE_SPEED_CODES.
        /// fileRadioBtn, fileText and openFileBtn are hidden, so the text mode chosen in OnLoad is
        /// the only one the user can reach.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogoMessageDialog));
            this.cancelButton = new Button();
            this.label5 = new Label();
            this.stuntTypeCmb = new ComboBox();
            this.label1 = new Label();
            this.movFateLabel = new Label();
            this.stayTimeNumeric = new NumericUpDown();
            this.fontDialog = new FontDialog();
            this.colorDialog = new ColorDialog();
            this.megRadioBtn = new RadioButton();
            this.fileRadioBtn = new RadioButton();
            this.fileText = new TextBox();
            this.openFileBtn = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.statusStrip1 = new StatusStrip();
            this.statusProgressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.contentText = new RichTextBox();
            this.sendButton = new Button();
            this.moveSpeedCmb = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.stayTimeNumeric)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(307, 157);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(87, 25);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = "取消";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.OnCancel);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(280, 113);
            this.label5.Name = "label5";
            this.label5.Size = new Size(59, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "显示方式";
            // 
            // stuntTypeCmb
            // 
            this.stuntTypeCmb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.stuntTypeCmb.DropDownStyle = ComboBoxStyle.DropDownList;
            this.stuntTypeCmb.FormattingEnabled = true;
            this.stuntTypeCmb.Items.AddRange(new object[] {
            "静止显示",
            "连续移动"});
            this.stuntTypeCmb.Location = new Point(283, 129);
            this.stuntTypeCmb.Name = "stuntTypeCmb";
            this.stuntTypeCmb.Size = new Size(110, 21);
            this.stuntTypeCmb.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(280, 31);
            this.label1.Name = "label1";
            this.label1.Size = new Size(114, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "停留时间(*0.5秒)";
            // 
            // movFateLabel
            // 
            this.movFateLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.movFateLabel.AutoSize = true;
            this.movFateLabel.Location = new Point(280, 72);
            this.movFateLabel.Name = "movFateLabel";
            this.movFateLabel.Size = new Size(113, 13);
            this.movFateLabel.TabIndex = 6;
            this.movFateLabel.Text = "移动速度 (点/秒)";
            // 
            // stayTimeNumeric
            // 
            this.stayTimeNumeric.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.stayTimeNumeric.Location = new Point(283, 47);
            this.stayTimeNumeric.Name = "stayTimeNumeric";
            this.stayTimeNumeric.Size = new Size(111, 22);
            this.stayTimeNumeric.TabIndex = 5;
            // 
            // fontDialog
            // 
            this.fontDialog.Color = Color.Red;
            // 
            // colorDialog
            // 
            this.colorDialog.Color = Color.Red;
            // 
            // megRadioBtn
            // 
            this.megRadioBtn.AutoSize = true;
            this.megRadioBtn.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.megRadioBtn.Location = new Point(14, 8);
            this.megRadioBtn.Name = "megRadioBtn";
            this.megRadioBtn.Size = new Size(77, 17);
            this.megRadioBtn.TabIndex = 1;
            this.megRadioBtn.Text = "文字内容";
            this.megRadioBtn.UseVisualStyleBackColor = true;
            this.megRadioBtn.CheckedChanged += new EventHandler(this.OnStringCheckedChange);
            // 
            // fileRadioBtn
            // 
            this.fileRadioBtn.AutoSize = true;
            this.fileRadioBtn.Location = new Point(12, 157);
            this.fileRadioBtn.Name = "fileRadioBtn";
            this.fileRadioBtn.Size = new Size(77, 17);
            this.fileRadioBtn.TabIndex = 2;
            this.fileRadioBtn.Text = "图案档案";
            this.fileRadioBtn.UseVisualStyleBackColor = true;
            this.fileRadioBtn.Visible = false;
            this.fileRadioBtn.CheckedChanged += new EventHandler(this.OnFileCheckedChange);
            // 
            // fileText
            // 
            this.fileText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fileText.BackColor = SystemColors.Window;
            this.fileText.Enabled = false;
            this.fileText.Location = new Point(12, 180);
            this.fileText.Name = "fileText";
            this.fileText.ReadOnly = true;
            this.fileText.Size = new Size(341, 22);
            this.fileText.TabIndex = 3;
            this.fileText.Visible = false;
            // 
            // openFileBtn
            // 
            this.openFileBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.openFileBtn.Enabled = false;
            this.openFileBtn.Location = new Point(359, 179);
            this.openFileBtn.Name = "openFileBtn";
            this.openFileBtn.Size = new Size(35, 0);
            this.openFileBtn.TabIndex = 10;
            this.openFileBtn.Text = "...";
            this.openFileBtn.UseVisualStyleBackColor = true;
            this.openFileBtn.Visible = false;
            this.openFileBtn.Click += new EventHandler(this.OnOpenFile);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Open File";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.statusProgressBar,
            this.statusLabel});
            this.statusStrip1.Location = new Point(0, 185);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(406, 22);
            this.statusStrip1.TabIndex = 48;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new Size(150, 16);
            this.statusProgressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(391, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // contentText
            // 
            this.contentText.Location = new Point(12, 31);
            this.contentText.Name = "contentText";
            this.contentText.Size = new Size(262, 119);
            this.contentText.TabIndex = 0;
            this.contentText.Text = "";
            // 
            // sendButton
            // 
            this.sendButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.sendButton.Location = new Point(214, 157);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new Size(87, 25);
            this.sendButton.TabIndex = 11;
            this.sendButton.Text = "发送";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new EventHandler(this.OnSend);
            // 
            // moveSpeedCmb
            // 
            this.moveSpeedCmb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.moveSpeedCmb.DropDownStyle = ComboBoxStyle.DropDownList;
            this.moveSpeedCmb.FormattingEnabled = true;
            this.moveSpeedCmb.Items.AddRange(new object[] {
            "64",
            "48",
            "36",
            "28",
            "20",
            "16",
            "14",
            "12",
            "10",
            "8"});
            this.moveSpeedCmb.Location = new Point(282, 88);
            this.moveSpeedCmb.Name = "moveSpeedCmb";
            this.moveSpeedCmb.Size = new Size(111, 21);
            this.moveSpeedCmb.TabIndex = 56;
            // 
            // LogoMessageDialog
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(406, 207);
            this.Controls.Add(this.moveSpeedCmb);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.contentText);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.openFileBtn);
            this.Controls.Add(this.fileText);
            this.Controls.Add(this.fileRadioBtn);
            this.Controls.Add(this.megRadioBtn);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.stuntTypeCmb);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.movFateLabel);
            this.Controls.Add(this.stayTimeNumeric);
            this.Controls.Add(this.cancelButton);
            this.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogoMessageDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "欢迎词";
            this.Load += new EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.stayTimeNumeric)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
