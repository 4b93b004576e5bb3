/*
 * The constructor fills the screen list from TorleTecDomain.SCREEN_INFOS and selects the first
 * screen, which shows that screen's stored firmware record. Query and send each resolve the
 * screen's remoter on the UI thread. They then run the static device calls on a worker thread and
 * return through Invoke to update labels and the record. SetWorking's flag disables both action
 * buttons and blocks closing until that Invoke callback runs. Each device call opens the remoter
 * itself and closes it before returning.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using TorleTec.Message.Files;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Shows a controller's firmware, sends a chosen .bin as a FirmwareFile, activates it and
    /// records it per screen with FirmwareHelper (FirmwareNum is the screen id).
    /// </summary>
    public class FirmwareDialog : Form
    {
        /// <summary>
        /// Field initializers run before the constructor body, so domain is set when the
        /// constructor calls CreateFirmwareHelper.
        /// </summary>
        private HelperCenter domain = TorleTecDomain.GetHelperCenter();
        private FirmwareHelper firmwareHelper;
        /// <summary>
        /// This is true from the start of a query or send until its Invoke callback runs; OnClose
        /// checks it.
        /// </summary>
        private bool working;

        private GroupBox groupBox1;
        private ListBox screenList;
        private Label firmwareLabel;
        private Label recordLabel;
        private TextBox fileText;
        private Button openFileBtn;
        private Button queryBtn;
        private Button sendBtn;
        private OpenFileDialog openFileDialog;
        private StatusStrip statusStrip;
        private ToolStripProgressBar statusProgressBar;
        private ToolStripStatusLabel statusLabel;

        public FirmwareDialog()
        {
            this.InitializeComponent();
            this.firmwareHelper = this.domain.CreateFirmwareHelper();
            foreach (var screen in TorleTecDomain.SCREEN_INFOS)
            {
                this.screenList.Items.Add(screen);
            }
            if (this.screenList.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, so OnScreenChange fills the
                // record label for the first screen. With no screens, both labels stay blank.
                this.screenList.SelectedIndex = 0;
            }
        }

        public static ReplyResult<FirmwareInfo> QueryFirmware(DeviceRemoter remoter, byte screenId)
        {
            remoter.Open();
            // SendMode 0 addresses the single screen given by screenId; the remoter is closed
            // before the reply is returned.
            var result = remoter.Send<FirmwareInfo>(new PrimaryHeader(), new SecondaryHeader { SendMode = 0, ScreenId = screenId }, new QueryFirmwareMessage());
            remoter.Close();
            return result;
        }

        /// <summary>
        /// Sends the file with the writer's progress, then activates it when every block arrived.
        /// </summary>
        public static bool SendFirmware(DeviceRemoter remoter, byte screenId, FirmwareFile file, ZmFileWriterEventHandler progress)
        {
            remoter.Open();
            var writer = new ZmFileWriter(remoter);
            writer.ReportProgress += progress;
            // Activation is attempted only when Download returns true; otherwise ok stays false
            // and no activation message is sent.
            var ok = writer.Download(screenId, file, true);
            if (ok)
            {
                var result = remoter.Send<bool>(new PrimaryHeader(), new SecondaryHeader { SendMode = 0, ScreenId = screenId }, new ActiveFirmwareMessage { FirmwareName = file.FileName });
                // Success needs both a zero CmdError and a reply that is not a NACK.
                ok = result.CmdError == 0 && !result.IsNack();
            }
            // The remoter is closed on both paths before the combined outcome is returned.
            remoter.Close();
            return ok;
        }

        private Screen SelectedScreen
        {
            get { return (Screen)this.screenList.SelectedItem; }
        }

        private void OnScreenChange(object sender, EventArgs e)
        {
            this.firmwareLabel.Text = "";
            // The queried details are cleared because they belong to the previously selected
            // screen; the stored record is looked up by screen id.
            var firmware = this.firmwareHelper.SearchByFirmwareNum(this.SelectedScreen.ScreenId);
            this.recordLabel.Text = "上次下载的程序: " + firmware.FirmwareName;
        }

        private DeviceRemoter GetRemoter()
        {
            DeviceRemoter remoter = null;
            // Each failure shows its own message before returning null, so callers simply return
            // on null without prompting again.
            if (this.SelectedScreen == null)
            {
                MessageBox.Show("请选择屏幕");
                return null;
            }
            TorleTecDomain.TryGetRemoter(this.SelectedScreen.ScreenId, out remoter);
            if (remoter == null)
            {
                MessageBox.Show("连接控制器失败, 请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return remoter;
        }

        private void OnQuery(object sender, EventArgs e)
        {
            var remoter = this.GetRemoter();
            if (remoter == null)
            {
                return;
            }
            // The id and remoter are captured before the thread starts, so the worker reads no
            // controls.
            var screenId = (byte)this.SelectedScreen.ScreenId;
            this.SetWorking(true);
            new Thread(() =>
            {
                var result = QueryFirmware(remoter, screenId);
                StatusMessage.Message = "查询控制器程序" + StatusMessage.ResultMessage(result.CmdError);
                this.Invoke(new Action(() =>
                {
                    // A non-zero error or a missing value leaves firmwareLabel unchanged;
                    // SetWorking(false) still shows the outcome text in the status bar.
                    if (result.CmdError == 0 && result.Value != null)
                    {
                        this.firmwareLabel.Text = "程序: " + result.Value.FirmwareName + "  版本: " + result.Value.FirmwareVersion
                            + "\n日期: " + result.Value.FirmwareDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    this.SetWorking(false);
                }));
            }).Start();
        }

        private void OnOpenFile(object sender, EventArgs e)
        {
            this.openFileDialog.Filter = "控制器程序 (*.bin)|*.bin";
            if (DialogResult.OK == this.openFileDialog.ShowDialog())
            {
                this.fileText.Text = this.openFileDialog.FileName;
            }
        }

        private void OnSend(object sender, EventArgs e)
        {
            // This also rejects the empty path left when no file was chosen, since File.Exists
            // returns false for it.
            if (!File.Exists(this.fileText.Text))
            {
                MessageBox.Show(this, "请选择有效的控制器程序文件!", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var remoter = this.GetRemoter();
            if (remoter == null)
            {
                return;
            }
            var screen = this.SelectedScreen;
            // The whole file is read into memory on the UI thread. Only the name without its
            // folder is kept for the stored record.
            var file = new FirmwareFile { BinFileDate = File.ReadAllBytes(this.fileText.Text) };
            var fileName = Path.GetFileName(this.fileText.Text);
            this.SetWorking(true);
            // This is set after SetWorking(true), because that call blanks the label.
            this.statusLabel.Text = "正在下载控制器程序，请稍候...";
            new Thread(() =>
            {
                var ok = SendFirmware(remoter, (byte)screen.ScreenId, file, this.OnProgressChanged);
                StatusMessage.Message = ok ? "下载并激活控制器程序成功" : "下载控制器程序失败";
                this.Invoke(new Action(() =>
                {
                    if (ok)
                    {
                        // A returned record with Id 0 is treated as new and inserted; any other Id
                        // updates that record with the new file name.
                        var firmware = this.firmwareHelper.SearchByFirmwareNum(screen.ScreenId);
                        firmware.FirmwareNum = screen.ScreenId;
                        firmware.FirmwareName = fileName;
                        if (firmware.Id == 0)
                            this.firmwareHelper.Insert(firmware);
                        else
                            this.firmwareHelper.Update(firmware);
                        this.recordLabel.Text = "上次下载的程序: " + fileName;
                    }
                    this.SetWorking(false);
                }));
            }).Start();
        }

        private void OnProgressChanged(object writer, ZmFileWriterEventArgs args)
        {
            // This runs on the writer's thread. The text is stored first, then the label and bar
            // are updated through Invoke; for example, 42 shows 下载控制器程序42% and sets the bar to 42.
            StatusMessage.Message = "下载控制器程序" + args.Percent + "%";
            this.Invoke(new Action(() =>
            {
                this.statusLabel.Text = StatusMessage.Message;
                this.statusProgressBar.Value = args.Percent;
            }));
        }

        private void SetWorking(bool value)
        {
            this.working = value;
            this.queryBtn.Enabled = !value;
            this.sendBtn.Enabled = !value;
            this.statusProgressBar.Visible = value;
            // The bar is reset at both start and finish. Finishing shows the message the worker
            // left, while starting clears the label.
            this.statusProgressBar.Value = 0;
            this.statusLabel.Text = value ? "" : StatusMessage.Message;
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (this.working)
            {
                MessageBox.Show("控制器程序操作未完成不能关闭窗口", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling keeps the form open, so the worker's pending Invoke still has a
                // window to run on.
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.screenList = new ListBox();
            this.firmwareLabel = new Label();
            this.recordLabel = new Label();
            this.fileText = new TextBox();
            this.openFileBtn = new Button();
            this.queryBtn = new Button();
            this.sendBtn = new Button();
            this.openFileDialog = new OpenFileDialog();
            this.statusStrip = new StatusStrip();
            this.statusProgressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.groupBox1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            this.groupBox1.Controls.Add(this.screenList);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(134, 142);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "显示屏列表";
            this.screenList.Location = new Point(3, 18);
            this.screenList.Name = "screenList";
            this.screenList.Size = new Size(128, 121);
            this.screenList.TabIndex = 0;
            this.screenList.SelectedIndexChanged += new EventHandler(this.OnScreenChange);
            this.firmwareLabel.Location = new Point(155, 18);
            this.firmwareLabel.Name = "firmwareLabel";
            this.firmwareLabel.Size = new Size(300, 36);
            this.recordLabel.Location = new Point(155, 58);
            this.recordLabel.Name = "recordLabel";
            this.recordLabel.Size = new Size(300, 18);
            this.fileText.Location = new Point(155, 84);
            this.fileText.Name = "fileText";
            this.fileText.ReadOnly = true;
            this.fileText.Size = new Size(244, 22);
            this.fileText.TabIndex = 1;
            this.openFileBtn.Location = new Point(405, 82);
            this.openFileBtn.Name = "openFileBtn";
            this.openFileBtn.Size = new Size(50, 25);
            this.openFileBtn.TabIndex = 2;
            this.openFileBtn.Text = "浏览";
            this.openFileBtn.Click += new EventHandler(this.OnOpenFile);
            this.queryBtn.Location = new Point(275, 126);
            this.queryBtn.Name = "queryBtn";
            this.queryBtn.Size = new Size(87, 25);
            this.queryBtn.TabIndex = 3;
            this.queryBtn.Text = "查询";
            this.queryBtn.Click += new EventHandler(this.OnQuery);
            this.sendBtn.Location = new Point(368, 126);
            this.sendBtn.Name = "sendBtn";
            this.sendBtn.Size = new Size(87, 25);
            this.sendBtn.TabIndex = 4;
            this.sendBtn.Text = "下载并激活";
            this.sendBtn.Click += new EventHandler(this.OnSend);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusProgressBar, this.statusLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new Size(150, 16);
            this.statusProgressBar.Visible = false;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.ClientSize = new Size(467, 188);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.firmwareLabel);
            this.Controls.Add(this.recordLabel);
            this.Controls.Add(this.fileText);
            this.Controls.Add(this.openFileBtn);
            this.Controls.Add(this.queryBtn);
            this.Controls.Add(this.sendBtn);
            this.Controls.Add(this.statusStrip);
            this.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "控制器程序维护";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.groupBox1.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
