/*
 * Lets the user pick a display screen and a font library file from the LibFiles folder, then sends
 * the library to that screen through a device remoter and a ZmFileWriter. The constructor reads
 * and sorts the folder's file paths, and OnLoad turns each one into a LibFile entry with a display
 * name and glyph size taken from its file name. Each of the three download handlers validates the
 * selection, may update the stored screen record, disables the download buttons and starts a
 * background transfer. Progress events from the writer feed a shared status message and the shared
 * download flag; ReportProgress moves them onto the UI thread, and the form refuses to close while
 * that flag is set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;
using System.Linq;
using TorleTec.Core;
using TorleTec.DB;
using TorleTec.Helper;
using TorleTec.Message;
using TorleTec.Message.Files;
using TorleTec.Core.Helper;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    public partial class FontStyleDialog : Form
    { 
        private readonly List<byte> libDatas;

        /// <summary>
        /// Library headers built once per dialog instance.
        /// </summary>
        private readonly PrimaryHeader ph;
        private readonly SecondaryHeader sh;
        /// <summary>
        /// True while a transfer is running. Set by DownloadList and DownloadSingle; cleared by the
        /// worker thread when it finishes and by OnDownloadProgressChanged on failure or at 100%.
        /// OnClose, ReportProgress and the DownloadList loop read it.
        /// </summary>
        private bool download;
        
        /// <summary>
        /// Sorted full paths of every file in LibFiles, filled once in the constructor. OnLoad
        /// lists them in this order and DownloadFiles picks entries by fixed index.
        /// </summary>
        private string[] libFilesPath;

        /// <summary>
        /// Name shown in progress and failure messages; DownloadList overwrites it for each file it
        /// sends.
        /// </summary>
        private string downloadingFileName;

        /// <summary>
        /// Persists changes to Screen records, such as the font encoding and size chosen here.
        /// </summary>
        private ScreenHelper screenHelper;

        public FontStyleDialog()
        {
            // Must run first: the designer controls and the domain field are used by everything
            // below.
            InitializeComponent();

            this.libDatas = new List<byte>();
            this.ph = new PrimaryHeader();
            this.sh = new SecondaryHeader();

            this.screenHelper = this.domain.CreateScreenHelper();
            // Runs at construction time, so a missing LibFiles folder makes Directory.GetFiles
            // throw and the dialog is never created.
            GetFiles();
        }

        /// <summary>
        /// Set only by OnDownload, from the encoding combo box.
        /// </summary>
        public Encoding TextEncoding { get; private set; }

        public Screen SelectedScreen
        {
            get
            {
                // Null when no screens are listed. With items present but nothing selected,
                // SelectedItem is also null.
                if (screenList.Items == null || screenList.Items.Count == 0)
                {
                    return null;
                }
                return (Screen)screenList.SelectedItem;
            }
        }

        public LibFile SelectedLibFile
        {
            get
            {
                // Same rule as SelectedScreen: null for an empty list or no selection.
                if (libFileList.Items == null || libFileList.Items.Count == 0)
                {
                    return null;
                }

                return (LibFile) libFileList.SelectedItem;
            }
        }

        /// <summary>
        /// Rebuilds the list from TorleTecDomain.SCREEN_INFOS and selects the first screen when
        /// there is one.
        /// </summary>
        public void BindScreenParam()
        {
            screenList.Items.Clear();

            foreach (var screen in TorleTecDomain.SCREEN_INFOS)
            {
                screenList.Items.Add(screen);
            }

            if (screenList.Items != null && screenList.Items.Count > 0)
            {
                screenList.SelectedIndex = 0;
            }
            screenList.Focus();
        }

        private string[] GetFiles()
        {
            // Lists every file regardless of extension, so any extra file in the folder shifts the
            // positions DownloadFiles uses.
            this.libFilesPath = Directory.GetFiles(Application.StartupPath + "\\LibFiles\\", "*.*");
            // Mono lists a folder unsorted; DownloadFiles relies on the order Windows lists it in.
            Array.Sort(this.libFilesPath, StringComparer.OrdinalIgnoreCase);
            
            return this.libFilesPath;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Items are cleared so that reloading the form does not duplicate entries.
            this.libFileList.Items.Clear();

            // Selecting index 0 fires OnSelectedIndexChange, which fills codingCmb before
            // OnDownload can read it.
            this.libTypeCmb.SelectedIndex = 0;

            BindScreenParam();

            if (this.libFilesPath != null)
            {
                foreach (var f in this.libFilesPath)
                {
                    var file = new LibFile();
                    // Matching uses only the file name, not the directory part of the path.
                    var lf = Path.GetFileName(f);
                    // The checks are independent ifs, not else-if, so a name matching several
                    // patterns keeps the values of the last match. A name matching none is still
                    // added, with LibFile's default values.
                    if (lf.Contains("en_16"))
                    {
                        file.LibLogicFileName = "8*16英文字库";
                        file.LibActualFileName = lf;
                        file.LibWidth = 8;
                        file.LibHeight = 16;
                        file.LibFilePath = f;
                    }
                    if (lf.Equals("gb2312_16.bin"))
                    {
                        file.LibLogicFileName = "16*16中文字库(宋体)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 16;
                        file.LibHeight = 16;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("en_24"))
                    {
                        file.LibLogicFileName = "16*24英文字库";
                        file.LibActualFileName = lf;
                        file.LibWidth = 16;
                        file.LibHeight = 24;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("gb2312_24_HeiTi"))
                    {
                        file.LibLogicFileName = "24*24中文字库(黑体)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 24;
                        file.LibHeight = 24;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("en_32"))
                    {
                        file.LibLogicFileName = "16*32英文字库";
                        file.LibActualFileName = lf;
                        file.LibWidth = 16;
                        file.LibHeight = 32;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("gb2312_32_HeiTi"))
                    {
                        file.LibLogicFileName = "32*32中文字库(黑体)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 32;
                        file.LibHeight = 32;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("gb2312_2432（横屏）HeiTi"))
                    {
                        file.LibLogicFileName = "24*32中文字库(黑体,横屏用)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 24;
                        file.LibHeight = 32;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("gb2312_2432（横屏）FZYT"))
                    {
                        file.LibLogicFileName = "24*32中文字库(方正姚体,横屏用)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 24;
                        file.LibHeight = 32;
                        file.LibFilePath = f;
                    }
                    if (lf.Contains("gb2312_2432（竖屏）FZLTTHBT"))
                    {
                        file.LibLogicFileName = "24*32中文字库(黑体,竖屏用)";
                        file.LibActualFileName = lf;
                        file.LibWidth = 24;
                        file.LibHeight = 32;
                        file.LibFilePath = f;
                    }
                    // The LibFile object itself is the list item, so SelectedLibFile can cast
                    // SelectedItem back to it.
                    libFileList.Items.Add(file);
                }
                if (this.libFileList.Items.Count > 0)
                {
                    this.libFileList.SelectedIndex = 0;
                }
            }
        }

        private void OnSelectedIndexChange(object sender, EventArgs e)
        {
            // The choices depend on the library type: Chinese offers GB2312 or GBK, English offers
            // only ASCII. Index 0 is preselected so SelectedItem is never null afterwards.
            if (libTypeCmb.SelectedItem.ToString().Contains("中文字库"))
            {
                codingCmb.Items.Clear();
                codingCmb.Items.Add("GB2312");
                codingCmb.Items.Add("GBK");
                codingCmb.SelectedIndex = 0;
            }
            if (libTypeCmb.SelectedItem.ToString().Contains("英文字库"))
            {
                codingCmb.Items.Clear();
                codingCmb.Items.Add("ASCII");
                codingCmb.SelectedIndex = 0;
                codingCmb.Enabled = true;
            }
        }

        private void OnLibFileSelectedChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends only the chosen library file to the chosen screen. The device is told to store it
        /// under slot name E000 or O000.
        /// </summary>
        private void OnDownloadSelected(object sender, EventArgs e)
        {
            this.statusLabel.Text = "";
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            var libFile = this.SelectedLibFile;

            if (libFile == null)
            {
                MessageBox.Show("请选择有效的字库文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Choosing No cancels before anything is changed or sent.
            if (MessageBox.Show("本次下载字库文件(" + libFile.LibLogicFileName + "),会覆盖之前下载的字库文件,确定要下载？", "下载字库",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }
            var fs = new FontStyleFile();
            // The style is found by searching the display name OnLoad assigned. English libraries
            // contain none of these style names, so they leave the screen record unchanged. The
            // record is saved here, before the transmitter checks below, so it stays updated even
            // if those checks return early.
            if (libFile.LibLogicFileName.Contains("宋体"))
            {
                screen.LibEncoding = "GB2312";
                screen.LibFontWidth = libFile.LibWidth;
                screen.LibFontHeight = libFile.LibHeight;
                screen.LibFontStyle = "宋体";
                screenHelper.Update(screen);
            }
            else if (libFile.LibLogicFileName.Contains("楷体"))
            {
                screen.LibEncoding = "GB2312";
                screen.LibFontWidth = libFile.LibWidth;
                screen.LibFontHeight = libFile.LibHeight;
                screen.LibFontStyle = "楷体";
                screenHelper.Update(screen);
            }
            else if (libFile.LibLogicFileName.Contains("黑体"))
            {
                screen.LibEncoding = "GB2312";
                screen.LibFontWidth = libFile.LibWidth;
                screen.LibFontHeight = libFile.LibHeight;
                screen.LibFontStyle = "黑体";
                screenHelper.Update(screen);
            }
            else if (libFile.LibLogicFileName.Contains("隶书"))
            {
                screen.LibEncoding = "GB2312";
                screen.LibFontWidth = libFile.LibWidth;
                screen.LibFontHeight = libFile.LibHeight;
                screen.LibFontStyle = "隶书";
                screenHelper.Update(screen);
            }
            else if (libFile.LibLogicFileName.Contains("方正姚体"))
            {
                screen.LibEncoding = "GB2312";
                screen.LibFontWidth = libFile.LibWidth;
                screen.LibFontHeight = libFile.LibHeight;
                screen.LibFontStyle = "方正姚体";
                screenHelper.Update(screen);
            }

            // Example: the actual file name en_24... contains "en", so the result is E000 with ENG
            // encoding; gb2312_16.bin gives O000 with GB2312.
            var f = libFile.LibActualFileName.Contains("en") ? "E" : "O";
            f += "000";
            fs.FileName = f;

            fs.FontEncode = libFile.LibActualFileName.Contains("en") ? FontStyleFile.EncodeType.ENG : FontStyleFile.EncodeType.GB2312;

            fs.FontHeight = libFile.LibHeight;
            fs.FontWidth = libFile.LibWidth;
            // The bytes are loaded before the remoter checks, so a file read error surfaces even
            // when no transmitter is present.
            fs.LoadFile(libFile.LibFilePath);

            // Two checks are made: a default remoter must exist, and a remoter must be registered
            // for this screen's id. Only the second one is reported in a message box.
            var remoter = TorleTecDomain.GetDefaultRemoter();
            if (remoter == null)
            {
                this.statusLabel.Text = "下载字库失败, 请检查无线发射模块是否正确安装!";
                return;
            }
            TorleTec.Message.DeviceRemoter rt;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out rt);
            if (rt == null)
            {
                MessageBox.Show("下载字库失败, 请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.statusLabel.Text = "正在下载字库，这可能需要几分钟，请稍候...";
            this.statusProgressBar.Visible = true;

            // Buttons stay disabled until ReportProgress sees the download flag cleared.
            downloadSelectedBtn.Enabled = false;
            downloadBtn.Enabled = false;
            allDownloadBtn.Enabled = false;

            this.downloadingFileName = libFile.LibLogicFileName;

            DownloadSingle(fs, rt, screen);
        }
        /// <summary>
        /// Sends a matching pair of Chinese and English libraries. Their slot number comes from
        /// libNameNumeric and their sizes from the width and height fields.
        /// </summary>
        private void OnDownload(object sender, EventArgs e)
        {
            statusLabel.Text = "";
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            var libFile = this.SelectedLibFile;

            if (libFile == null)
            {
                MessageBox.Show("请选择有效的字库文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show("本次下载字库文件(" + libFile.LibLogicFileName + "),确定要下载？", "下载字库",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }

            IList<FontStyleFile> files = new List<FontStyleFile>();

            var fsCode = new FontStyleFile();
            var fsAscii = new FontStyleFile();

            var num = this.libNameNumeric.Value.ToString();
            var fileName = "";

            // Pads the slot number to three digits. For example, a value of 1 gives "1", then
            // "001", so the files become O001 and E001. The designer limits the value to 0 to 1; a
            // four-digit value would leave fileName empty.
            if(num.Length == 1)
            {
                fileName = "00"+this.libNameNumeric.Value.ToString();
            }
            if (num.Length == 2)
            {
                fileName = "0" + this.libNameNumeric.Value.ToString();
            }
            if (num.Length == 3)
            {
                fileName = this.libNameNumeric.Value.ToString();
            }

            var libType = this.libTypeCmb.SelectedItem.ToString();

            fsCode.FileName = "O" + fileName;
            // Any choice other than GB2312, including ASCII, maps to GBK here.
            this.TextEncoding = codingCmb.SelectedItem.ToString() == "GB2312" ? Encoding.GetEncoding("GB2312") : Encoding.GetEncoding("GBK");
            fsCode.FontEncode = codingCmb.SelectedItem.ToString() == "GB2312" ? FontStyleFile.EncodeType.GB2312 : FontStyleFile.EncodeType.GBK;

            fsAscii.FileName = "E" + fileName;
            fsAscii.FontEncode = FontStyleFile.EncodeType.ENG;

            fsCode.FontHeight = (int)fontHeightNumeric.Value;
            fsCode.FontWidth = (int)fontWidthNumeric.Value;

            // The English size follows the Chinese width: 16 gives 8x16 and 24 gives 16x24. Any
            // other width leaves the English size at the FontStyleFile default.
            if (fsCode.FontWidth == 16)
            {
                fsAscii.FontWidth = 8;
                fsAscii.FontHeight = 16;
            }
            else if (fsCode.FontWidth == 24)
            {
                fsAscii.FontWidth = 16;
                fsAscii.FontHeight = 24;
            }

            fsCode.LoadFile(libFile.LibFilePath);
            // Derives the English file from the selected file's path by a case-sensitive replace
            // across the whole path. For example, .../gb2312_16.bin becomes .../en_16.bin.
            var asciiPath = libFile.LibFilePath.Replace("gb2312","en");
            fsAscii.LoadFile(asciiPath);

            files.Add(fsCode);
            files.Add(fsAscii);

            var remoter = TorleTecDomain.GetDefaultRemoter();
            if (remoter == null)
            {
                this.statusLabel.Text = "下载字库失败, 请检查无线发射模块是否正确安装!";
                return;
            }
            TorleTec.Message.DeviceRemoter rt;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out rt);
            if (rt == null)
            {
                MessageBox.Show("下载字库失败, 请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            this.statusLabel.Text = "正在下载字库，这可能需要几分钟，请稍候...";
            this.statusProgressBar.Visible = true;

            downloadSelectedBtn.Enabled = false;
            downloadBtn.Enabled = false;
            allDownloadBtn.Enabled = false;

            // The pair is sent in list order: the Chinese file first, then the English file.
            DownloadList(files, rt, screen);
        }

        /// <summary>
        /// Sends the fixed set of four libraries built by DownloadFiles. Unlike the other two
        /// handlers, it does not ask for confirmation.
        /// </summary>
        private void OnAllDownload(object sender, EventArgs e)
        {
            this.statusLabel.Text = "";
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            var remoter = TorleTecDomain.GetDefaultRemoter();
            if (remoter == null)
            {
                this.statusLabel.Text = "下载字库失败, 请检查无线发射模块是否正确安装!";
                return;
            }
            TorleTec.Message.DeviceRemoter rt;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out rt);
            if(rt == null)
            {
                MessageBox.Show("下载字库失败, 请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Reads files at fixed positions in the sorted path list, so fewer than four files in
            // LibFiles makes this throw.
            var files = DownloadFiles();

            // files[1] is O000, the slot-000 library the screen text uses, as after a single download.
            if ((files[1]).FileName.Contains("O"))
            {
                screenHelper.SearchById(screen.ScreenId);
                // For the O000 entry built by DownloadFiles this gives GB2312 at 16x16.
                screen.LibEncoding = files[1].FontEncode == FontStyleFile.EncodeType.ENG? "ASCII" : "GB2312";
                screen.LibFontWidth = files[1].FontWidth;
                screen.LibFontHeight = files[1].FontHeight;
                screenHelper.Update(screen);
            }

            this.statusLabel.Text = "正在下载字库，这可能需要几分钟，请稍候...";
            this.statusProgressBar.Visible = true;

            downloadSelectedBtn.Enabled = false;
            downloadBtn.Enabled = false;
            allDownloadBtn.Enabled = false;

            // Placeholder label only; DownloadList replaces it before each file is sent.
            this.downloadingFileName = this.SelectedLibFile.LibLogicFileName;

            DownloadList(files, rt, screen);
        }

        /// <summary>
        /// Opens the remoter, sends the files one after another, then closes it, all on a new
        /// thread so the UI stays responsive.
        /// </summary>
        private void DownloadList(IList<FontStyleFile> files, DeviceRemoter remoter, Screen screen)
        {
            new Thread(() =>
            {
                remoter.Open();
                var writer = new ZmFileWriter(remoter);
                writer.ReportProgress += this.OnDownloadProgressChanged;
                // The flag is set on the worker thread, so OnClose may see it as false for a
                // moment after the buttons are disabled.
                this.download = true;
                foreach (var file in files)
                {
                    // Stops early once a failure has cleared the flag, or once Download has
                    // returned false.
                    if (!this.download)
                    {
                        break;
                    }

                    // Example: O001 with height 24 gives the Chinese 24-point label. Any height
                    // other than 16 is labelled as 24-point.
                    this.downloadingFileName = file.FileName.Contains("O") ? "中文" : "英文";
                    this.downloadingFileName += file.FontHeight == 16 ? "16点字库" : "24点字库";
                    // The progress handler clears the flag when a file reaches 100%. Assigning the
                    // return value here sets it again when Download returns true, so the loop
                    // continues.
                    this.download = writer.Download((byte) screen.ScreenId, file, true);
                    // Waits ten seconds after every file, including the last one, before the next
                    // send or the final cleanup.
                    Thread.Sleep(10000);
                }
                // Clearing the flag before ReportProgress makes it reset the status bar and
                // re-enable the buttons.
                this.download = false;
                ReportProgress(100);
                remoter.Close();
            }).Start();
        }

        /// <summary>
        /// Unlike DownloadList, this opens the remoter and attaches the handler on the calling UI
        /// thread; only the transfer runs on the new thread. The return value of Download is
        /// ignored, and the flag is cleared in any case.
        /// </summary>
        private void DownloadSingle(FontStyleFile file,DeviceRemoter remoter,Screen screen)
        {
            remoter.Open();
            var wirter = new ZmFileWriter(remoter);
            wirter.ReportProgress += OnDownloadProgressChanged;
            this.download = true;
            new Thread(() =>
            {
                wirter.Download((byte)screen.ScreenId, file, true);
                this.download = false;
                ReportProgress(100);
                remoter.Close();
            }).Start();
        }

        /// <summary>
        /// Builds E000 (8x16), O000 (16x16), E001 (16x24) and O001 (24x24) from sorted path
        /// positions 0, 2, 1 and 3, in that order.
        /// </summary>
        private IList<FontStyleFile> DownloadFiles()
        {
            IList<FontStyleFile> files = new List<FontStyleFile>();

            var fsAscii00 = new FontStyleFile();
            fsAscii00.FileName = "E000";
            fsAscii00.FontEncode = FontStyleFile.EncodeType.ENG;
            fsAscii00.FontHeight = 16;
            fsAscii00.FontWidth = 8;
            fsAscii00.LoadFile(this.libFilesPath[0]);
            files.Add(fsAscii00);

            var fsCode00 = new FontStyleFile();
            fsCode00.FileName = "O000";
            fsCode00.FontEncode = FontStyleFile.EncodeType.GB2312;
            fsCode00.FontHeight = 16;
            fsCode00.FontWidth = 16;

            fsCode00.LoadFile(this.libFilesPath[2]);
            files.Add(fsCode00);

            var fsAscii01 = new FontStyleFile();
            fsAscii01.FileName = "E001";
            fsAscii01.FontEncode = FontStyleFile.EncodeType.ENG;
            fsAscii01.FontHeight = 24;
            fsAscii01.FontWidth = 16;
            fsAscii01.LoadFile(this.libFilesPath[1]);
            files.Add(fsAscii01);

            var fsCode01 = new FontStyleFile();
            fsCode01.FileName = "O001";
            fsCode01.FontEncode = FontStyleFile.EncodeType.GB2312;
            fsCode01.FontHeight = 24;
            fsCode01.FontWidth = 24;

            fsCode01.LoadFile(this.libFilesPath[3]);
            files.Add(fsCode01);

            return files;
        }


        /// <summary>
        /// Can be called from any thread. From a worker thread it re-enters itself on the UI thread
        /// through Invoke, with the value capped at 100.
        /// </summary>
        public void ReportProgress(int progress)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the worker thread until the UI thread has applied the update.
                this.Invoke(new Action<int>(this.ReportProgress), Math.Min(100, progress));
            }
            else
            {
                // The text shown is the shared StatusMessage.Message set by the progress handler,
                // not anything derived from progress. A direct call on the UI thread is not
                // capped, and ProgressBar accepts only 0 to 100 by default.
                statusLabel.Text = StatusMessage.Message;
                statusProgressBar.Value = progress;
                // When no transfer is running, the bar is hidden and reset to 0, and the buttons
                // are enabled again.
                if (!this.download)
                {
                    this.statusLabel.Text = "";
                    this.statusProgressBar.Visible = false;

                    this.downloadSelectedBtn.Enabled = true;
                    this.downloadBtn.Enabled = true;
                    this.allDownloadBtn.Enabled = true;

                    statusLabel.Text = StatusMessage.Message;
                    statusProgressBar.Value = 0;
                }
            }
        }

        /// <summary>
        /// Handles ZmFileWriter progress events. The three checks are independent, so one event can
        /// pass through more than one of them.
        /// </summary>
        private void OnDownloadProgressChanged(object helper, ZmFileWriterEventArgs args)
        {
            // A reported exception ends the transfer. The flag is cleared so DownloadList stops
            // after the current file.
            if(args.Ex != null)
            {
                StatusMessage.Message = "下载" + downloadingFileName + "失败";
                this.download = false;
                this.ReportProgress(100);
                if(args.Code == 0)
                {
                    GC.Collect();
                }
            }
            // Any file reaching 100% triggers the completion message. With Code 0, the last block
            // then overwrites it, so a 100% event shows the "download N%" text.
            if (args.Percent >=100)
            {
                StatusMessage.Message = "字库全部下载完成";
                this.download = false;
                ReportProgress(args.Percent);
                if (args.Code == 0)
                {
                    GC.Collect();
                }
            }
            // Code 0 counts as success. Any other code is shown as a failure and ends the
            // transfer.
            if (args.Code == 0)
            {
                StatusMessage.Message = "下载" + downloadingFileName + args.Percent + "%";
                ReportProgress(args.Percent);
            }
            else
            {
                StatusMessage.Message = "下载" + downloadingFileName + "失败";
                download = false;
                ReportProgress(100);
            }
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled while the flag is set, so the window stays open until the
            // worker thread or a failure clears it.
            if (this.download)
            {
                MessageBox.Show("字库文件下载未完成不能关闭窗口", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }
    }
}
