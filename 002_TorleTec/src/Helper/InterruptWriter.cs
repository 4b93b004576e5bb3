using System;
using System.Text;
using System.Threading;
using TorleTec.Core;
using TorleTec.Dialogs;
using TorleTec.DB;
using TorleTec.Message;
using TorleTec.Message.OfsConf;

namespace TorleTec.Helper
{
    /// <summary>
    /// Sends a line of text to a screen as an interrupt (live paging and temporary messages).
    /// </summary>
    public class InterruptWriter
    {
        private volatile bool sending = false;

        /// <summary>
        /// True from DownloadAsync until the send is over and delay has passed.
        /// </summary>
        public bool Sending
        {
            get { return sending; }
        }

        private string message = "";

        /// <summary>
        /// The outcome of the last send that ended.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Sends the frame and waits for its reply, so Message is this send's outcome on return; the
        /// writer then stays busy on a worker thread for delay milliseconds, so the screen shows the
        /// line before the next one can follow.
        /// </summary>
        public void DownloadAsync(Screen screen, string content, byte stuntType, byte moveSpeed, int delay)
        {
            Download(screen, content, stuntType, moveSpeed, 0);
            sending = true;
            new Thread(() => { Thread.Sleep(delay); sending = false; }) { IsBackground = true }.Start();
        }

        public void Download(Screen screen, string content, byte stuntType, byte moveSpeed, int delay)
        {
            sending = true;
            try
            {
                DeviceRemoter remoter;
                TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
                if (remoter == null)
                {
                    message = "失败,请检查无线发射模块是否正确安装!";
                    return;
                }
                PrimaryHeader header = new PrimaryHeader();
                SecondaryHeader secondaryHeader = new SecondaryHeader { SendMode = 0x00, ScreenId = (byte)screen.ScreenId };
                WriteInterruptMessage body = WriteInterruptMessage.Pack(content, stuntType, moveSpeed, Encoding.GetEncoding(screen.LibEncoding));
                remoter.Open();
                ReplyResult<bool> result = remoter.Send<bool>(header, secondaryHeader, body);
                remoter.Close();
                message = StatusMessage.ResultMessage(result.CmdError);
                Thread.Sleep(delay);
            }
            catch (Exception)
            {
                message = "失败,请检查无线发射模块是否正确安装!";
            }
            finally
            {
                sending = false;
            }
        }
    }
}
