/*
 * Looks up the serial port each stored screen answers on, while showing progress, and then closes
 * itself. When the form is first shown, it loads every screen into TorleTecDomain.SCREEN_INFOS and
 * lists the machine's ports. A background thread then runs SearchScreens over those ports and
 * ReportProgress steps the bar once per port. SearchScreens pings each screen not yet found on
 * each port and puts the finished map into TorleTecDomain.SCREEN_COM. Once the search ends, the
 * form closes on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Start-up dialog: loads the stored screens, finds the port each one answers on, then closes.
    /// </summary>
    public class StartZM : Form
    {
        public StartZM()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The screens are loaded and the ports listed on the UI thread before the worker starts,
        /// so the worker only reads state that is already set.
        /// </summary>
        private void OnShown(object sender, EventArgs e)
        {
            TorleTecDomain.SCREEN_INFOS = TorleTecDomain.GetHelperCenter().CreateScreenHelper().SearchAll();
            string[] portNames = SerialPort.GetPortNames();
            // The bar steps once per port, for example 3 ports give a maximum of 3 and three
            // steps. With no ports the maximum stays 1 and the bar never moves.
            searchProgressBar.Maximum = Math.Max(1, portNames.Length);
            new Thread(() =>
            {
                SearchScreens(portNames, ReportProgress);
                // Close must run on the UI thread. Invoke also holds the worker until the form has
                // closed.
                this.Invoke(new Action(this.Close));
            }) { IsBackground = true }.Start();
        }

        private void ReportProgress(string portName)
        {
            // The worker calls this method, so it re-enters itself through Invoke and waits until
            // the label and bar are updated.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(ReportProgress), portName);
            }
            else
            {
                messageLabel.Text = "正在查找控制器(" + portName + "),请稍候...";
                searchProgressBar.PerformStep();
            }
        }

        /// <summary>
        /// Fills SCREEN_COM with the port on which each screen of SCREEN_INFOS answers a ping; a
        /// screen that answers nowhere gets no entry.
        /// </summary>
        public static void SearchScreens(IList<string> portNames, Action<string> progress)
        {
            // The map is built locally and assigned only after every port has been tried, so
            // SCREEN_COM is either the earlier map or the complete new one.
            IDictionary<int, string> screenCom = new Dictionary<int, string>();
            foreach (string portName in portNames)
            {
                // Progress is reported before the pings, so the label names the port being
                // searched, even when there are no screens to try.
                progress(portName);
                if (TorleTecDomain.SCREEN_INFOS == null)
                {
                    continue;
                }
                foreach (Screen screen in TorleTecDomain.SCREEN_INFOS)
                {
                    // A screen already found is not pinged again, so the first port in portNames
                    // order wins. For example, screen 3 answering on both COM1 and COM4 is mapped
                    // to COM1.
                    if (!screenCom.ContainsKey(screen.ScreenId) && Ping(portName, screen.ScreenId))
                    {
                        screenCom[screen.ScreenId] = portName;
                    }
                }
            }
            TorleTecDomain.SCREEN_COM = screenCom;
        }

        /// <summary>
        /// Any reply, ACK or NACK, means the screen is on this port; a port that cannot be opened
        /// or stays silent does not have it. A port that answers becomes the default remoter's.
        /// </summary>
        private static bool Ping(string portName, int screenId)
        {
            try
            {
                DeviceRemoter remoter = new DeviceRemoter(portName);
                remoter.Open();
                // The screen id is narrowed to a byte, so the header carries only its low eight
                // bits.
                SecondaryHeader secondaryHeader = new SecondaryHeader { SendMode = 0x00, ScreenId = (byte)screenId };
                ReplyResult<bool> result = remoter.Send<bool>(new PrimaryHeader(), secondaryHeader, new PingMessage());
                remoter.Close();
                if (result.IsAck() || result.IsNack())
                {
                    // Every port that answers is passed to Configure, so after a full search the
                    // last answering port is the configured one.
                    TorleTecDomain.Configure(portName);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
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
            this.messageLabel = new System.Windows.Forms.Label();
            this.searchProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 15);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(336, 20);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "正在查找控制器,请稍候...";
            // 
            // searchProgressBar
            // 
            this.searchProgressBar.Location = new System.Drawing.Point(12, 42);
            this.searchProgressBar.Name = "searchProgressBar";
            this.searchProgressBar.Size = new System.Drawing.Size(336, 20);
            this.searchProgressBar.Step = 1;
            this.searchProgressBar.TabIndex = 1;
            // 
            // StartZM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 78);
            this.ControlBox = false;
            this.Controls.Add(this.searchProgressBar);
            this.Controls.Add(this.messageLabel);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StartZM";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TorleTec 2013舞台字幕编辑软件";
            this.Shown += new System.EventHandler(this.OnShown);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.ProgressBar searchProgressBar;

        #endregion
    }
}
