/*
 * A trackbar picks a level from 0 to 15, starting at 15, and a label mirrors it on each scroll.
 * Clicking the set button disables it and runs SetBrightness for all screens off the UI thread. It
 * then comes back through Invoke to show the outcome and re-enable the button. The button's
 * enabled state also serves as the busy flag that blocks closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Message;
using TorleTec.Message.LedDisplayConf;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Sends one brightness level to every screen in TorleTecDomain.SCREEN_INFOS on a worker
    /// thread; the outcome is left in StatusMessage.Message for ShowZMApp.
    /// </summary>
    public class BrightnessDialog : Form
    {
        private TrackBar brightnessBar;
        private Label label1;
        private Label valueLabel;
        private Button setButton;
        private Button cancelButton;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;

        public BrightnessDialog()
        {
            this.InitializeComponent();
            this.valueLabel.Text = this.brightnessBar.Value.ToString();
        }

        /// <summary>
        /// Sends the level to each screen through its own port and returns one outcome text for
        /// all of them.
        /// </summary>
        public static string SetBrightness(IList<Screen> screens, byte level)
        {
            // Each screen's outcome is appended and followed by a space; an empty screen list
            // returns an empty string.
            var text = "";
            foreach (var screen in screens)
            {
                DeviceRemoter remoter;
                TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
                // A screen without a remoter gets a failure note and is skipped, so one missing
                // transmitter does not stop the remaining screens.
                if (remoter == null)
                {
                    text += screen.Name + "设置亮度失败, 请检查无线发射模块是否正确安装! ";
                    continue;
                }
                remoter.Open();
                // SendMode 0 with the screen's id addresses this one screen; the id is truncated
                // to a byte, so id 257 would go out as 1.
                var sh = new SecondaryHeader { SendMode = 0, ScreenId = (byte)screen.ScreenId };
                var result = remoter.Send<bool>(new PrimaryHeader(), sh, new SetBrightnessMessage { BrightnessValue = level });
                remoter.Close();
                text += screen.Name + "设置亮度" + StatusMessage.ResultMessage(result.CmdError) + " ";
            }
            return text;
        }

        private void OnScroll(object sender, EventArgs e)
        {
            this.valueLabel.Text = this.brightnessBar.Value.ToString();
        }

        private void OnSet(object sender, EventArgs e)
        {
            // The level is read here on the UI thread, so the worker does not touch the trackbar.
            var level = (byte)this.brightnessBar.Value;
            this.setButton.Enabled = false;
            this.statusLabel.Text = "正在设置亮度，请稍候...";
            new Thread(() =>
            {
                StatusMessage.Message = SetBrightness(TorleTecDomain.SCREEN_INFOS, level);
                // Invoke waits until ReportDone has run on the UI thread, and only then does the
                // worker end.
                this.Invoke(new Action(this.ReportDone));
            }).Start();
        }

        private void ReportDone()
        {
            this.statusLabel.Text = StatusMessage.Message;
            this.setButton.Enabled = true;
        }

        /// <summary>
        /// The window stays open while the worker runs, since it reports back through Invoke.
        /// </summary>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            e.Cancel = !this.setButton.Enabled;
        }

        private void InitializeComponent()
        {
            this.brightnessBar = new TrackBar();
            this.label1 = new Label();
            this.valueLabel = new Label();
            this.setButton = new Button();
            this.cancelButton = new Button();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "亮度(0-15)";
            this.brightnessBar.Location = new Point(12, 35);
            this.brightnessBar.Maximum = 15;
            this.brightnessBar.Name = "brightnessBar";
            this.brightnessBar.Size = new Size(250, 45);
            this.brightnessBar.TabIndex = 0;
            this.brightnessBar.Value = 15;
            this.brightnessBar.Scroll += new EventHandler(this.OnScroll);
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new Point(270, 40);
            this.valueLabel.Name = "valueLabel";
            this.setButton.Location = new Point(114, 88);
            this.setButton.Name = "setButton";
            this.setButton.Size = new Size(87, 25);
            this.setButton.TabIndex = 1;
            this.setButton.Text = "设置";
            this.setButton.Click += new EventHandler(this.OnSet);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(207, 88);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(87, 25);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "关闭";
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(306, 146);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.brightnessBar);
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.setButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.statusStrip);
            this.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrightnessDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "亮度调节";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            ((System.ComponentModel.ISupportInitialize)(this.brightnessBar)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
