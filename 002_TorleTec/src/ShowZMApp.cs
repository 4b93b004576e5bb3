using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Configuration;

using TorleTec.DB;
using TorleTec.Core;
using TorleTec.Message;
using TorleTec.Message.OfsConf;
using TorleTec.Message.LedDisplayConf;
using TorleTec.Message.ControlConf;
using TorleTec.Core.Helper;
using TorleTec.Helper;
using TorleTec.Dialogs;
using Dratarex.Utils;
using Screen = TorleTec.DB.Screen;


namespace TorleTec
{
    /// <summary>
    /// The form holds the whole editor state: the bound row list, the current writer, the locked
    /// program and the remembered file-dialog folders. All handlers run on the UI thread except the
    /// download progress callback, which reaches the UI through ReportProgress.
    /// </summary>
    public class ShowZMApp : Form
    {
        /// <summary>
        /// Set in OnLoad rather than in the constructor, so it is still null while the constructor
        /// runs.
        /// </summary>
        public static ShowZMApp INSTANCE;
        /// <summary>
        /// Script font, colour, auto-fit flag and alignment start with the constructor defaults and
        /// are replaced only when the font dialog in OnSetFont returns OK. Font and colour are
        /// handed to ProgramWriter and the logo dialog, and the colour is used for every preview.
        /// </summary>
        public static Font SCRIPT_FONT;
        public static Color SCRIPT_COLOR;
        public static StringAlignment SCRIPT_ALIGNMENT;
        public static bool SCRIPT_AUTO_FIX;
        /// <summary>
        /// Starts as ASCII and is replaced by the encoding chosen in the font-library dialog in
        /// OnLib.
        /// </summary>
        public static Encoding TEXT_ENCODING;

        /// <summary>
        /// Program that OnLock last locked on the device. Locking another program first unlocks
        /// this one, so at most one stays locked through this form.
        /// </summary>
        private ExistProgram thisLockProgram;
        /// <summary>
        /// Rows bound to scriptGrid. When the outline search returns a list, row 0 is the outline
        /// row (PlayIndex -2) and later rows are scenes numbered from 1. RebuildIndex, EditProgram,
        /// OnInsertScript and OnDeleteScript all depend on that layout.
        /// </summary>
        private BindingList<DisplayContent> dis;
        /// <summary>
        /// Only cleared by LoadPrograms in this form.
        /// </summary>
        private IList<ScriptDisplay> scriptDisplayInfo = null;
        /// <summary>
        /// Created anew for each send in SendScripts and cleared after a successful completion.
        /// OnCloseSend cancels the current instance through it.
        /// </summary>
        private ProgramWriter writer;
        /// <summary>
        /// Delay in the units InterruptWriter expects, read from the Remoter.DelayTime app setting
        /// in OnLoad and passed with every Enter/Space send.
        /// </summary>
        private int delayTime;
        /// <summary>
        /// Names of programs found on the controller, appended each time LoadProgramList reads the
        /// file list.
        /// </summary>
        private IList<string> existProgram;

        /// <summary>
        /// Database helpers obtained from the shared helper center in the constructor: one for
        /// screens, one for programs, scripts and outlines, and one for the stored temporary
        /// message.
        /// </summary>
        private ScreenHelper screenHelper;
        private ProgramHelper programHelper;
        private InterruptHelper interruptHelper;
        private HelperCenter helperCenter = TorleTecDomain.GetHelperCenter();
        /// <summary>
        /// Folder of the last opened script file, reused as the dialog's start folder. Empty means
        /// the user's documents folder.
        /// </summary>
        private string programPath;
        /// <summary>
        /// Same as programPath, but for outline files in OnAddOutlines.
        /// </summary>
        private string outlinePath;
        /// <summary>
        /// Mirrors displaySyncCheck. OnKeyDown uses it to decide whether the row sent is the newly
        /// selected row or the row that was focused before the key press.
        /// </summary>
        private bool displaySync = false;

        /// <summary>
        /// Screens known to the domain. OnSendScript replaces this list after making a screen the
        /// main card, and AddScreenMenuItem builds one send menu entry per item.
        /// </summary>
        private IList<Screen> ExistScreens
        {
            get
            {
                return TorleTecDomain.SCREEN_INFOS;
            }
        }

        /// <summary>
        /// Uses the main-card screen when one is set and otherwise the general screen info. Both
        /// are refreshed by ScreenParameter.Parameter(). A null result means no controller is
        /// configured, and most device methods then return without doing anything.
        /// </summary>
        private Screen SelectedScreen
        {
            get
            {
                return ScreenParameter.MAIN_SCREEN != null ? ScreenParameter.MAIN_SCREEN : ScreenParameter.SCREEN_INFO;
            }
        }

        /// <summary>
        /// The highlighted program in programList, which decides what the grid shows. The checked
        /// items, not this one, decide what SendScripts downloads.
        /// </summary>
        private Program SelectedScriptInfo
        {
            get
            {
                return this.programList.SelectedIndex >= 0 ? (Program)this.programList.SelectedItem : null;
            }
        }

        /// <summary>
        /// Highlighted entry of the controller's stored-program list, or null when nothing is
        /// selected.
        /// </summary>
        private ExistProgram SelectedExistProgram
        {
            get
            {
                return this.existProgramList.SelectedIndex >= 0 ? (ExistProgram)this.existProgramList.SelectedItem : null;
            }
        }

        //焦点内容的索引
        private int FocusDisplayContentIndex
        {
            // Returns -1 when dis is empty or no row is selected, otherwise the selected row
            // index. The grid allows only one selected row, so [0] is the only one. Example: with
            // an outline row and three scenes and the third grid row selected, the result is 2.
            get
            {
                return dis.Count == 0 || scriptGrid.SelectedRows.Count == 0 ? -1 : scriptGrid.SelectedRows[0].Index;
            }
        }

        //聚焦内容
        private DisplayContent FocusDisplayContent
        {
            // The DisplayContent behind the selected row, or null with no selection. Its Value
            // holds the Outline or Script object the row came from.
            get
            {
                return scriptGrid.SelectedRows.Count > 0 ? (DisplayContent)scriptGrid.SelectedRows[0].DataBoundItem : null;
            }
        }

        /// <summary>
        /// Index last handled by OnSelectedIndexChange. Starting at -1 lets a repeated "nothing
        /// selected" event return early.
        /// </summary>
        private int selectedProgram = -1;


        /// <summary>
        /// One writer shared by every temporary-message and Enter/Space send. Its Sending flag
        /// makes OnKeyDown ignore keys until the previous send has finished.
        /// </summary>
        private InterruptWriter interruptWriter = new InterruptWriter();

        /// <summary>
        /// Order matters: controls must exist before anything touches them, the modal start dialog
        /// runs before the screen parameters are read, and the helpers and dis must exist before
        /// LoadPrograms. Selecting the first program fires OnSelectedIndexChange, which fills the
        /// grid, and LoadProgramList already talks to the controller.
        /// </summary>
        public ShowZMApp()
        {
            InitializeComponent();
            this.StartZM();
            // Loads the horizontal, vertical and main screen settings that SelectedScreen and the
            // preview views read.
            ScreenParameter.Parameter();
            SCRIPT_FONT = new Font("宋体", 9);
            SCRIPT_COLOR = Color.Red;
            SCRIPT_AUTO_FIX = true;
            SCRIPT_ALIGNMENT = StringAlignment.Center;
            // Default text encoding until the font-library dialog in OnLib sets another one.
            TEXT_ENCODING = Encoding.ASCII;
            screenHelper = helperCenter.CreateScreenHelper();
            programHelper = helperCenter.CreateProgramHelper();
            interruptHelper = helperCenter.CreateInterruptHelper();
            dis = new BindingList<DisplayContent>();
            scriptDisplayInfo = new List<ScriptDisplay>();
            existProgram = new List<string>();
            // Database programs go in first, so that LoadProgramList's automatic selection of the
            // first stored file can find a local program with the same name.
            this.LoadPrograms();
            this.LoadProgramList();
            // Index 4 selects the fifth display effect and index 3 the fourth speed entry. The
            // effect box is disabled in the layout, so this effect stays in force for temporary
            // messages.
            this.stuntTypeCmb.SelectedIndex = 4;
            this.moveSpeedCmb.SelectedIndex = 3;
            // Sizes and shows or hides the two preview views before any text is drawn into them.
            this.BindingScreen();
        }

        /// <summary>
        /// Shows the start dialog modally, so construction stops here until the user closes it.
        /// </summary>
        private void StartZM()
        {
            lock (new Object())
            {
                new StartZM().ShowDialog();
            }
        }

        /// <summary>
        /// Reads every stored program from the database through programHelper.
        /// </summary>
        private IList<Program> Programs()
        {
            IList<Program> programs = programHelper.SearchPrograms();
            return programs;
        }

        /// <summary>
        /// Builds the rows for one program. Outline rows come first with PlayIndex -2, then one row
        /// per script labelled and indexed from 1. Example: one outline and three scripts give rows
        /// with PlayIndex -2, 1, 2 and 3. The out parameter is always set to null.
        /// </summary>
        private BindingList<DisplayContent> SearchDisplayContents(Program program, out string outline)
        {
            IList<Script> scripts = programHelper.SearchScriptByProgram(program.Id);
            BindingList<DisplayContent> contents = new BindingList<DisplayContent>();
            outline = null;
            IList<Outline> Outlines = programHelper.SearchOutlineByProgram(program.Id);

            DisplayContent Outlinecontent;
            // A null outline list adds no outline row, so row 0 is then a scene. An empty list
            // adds a blank placeholder with Value null, which keeps row 0 reserved for the
            // outline.
            if (Outlines != null)
            {
                if (Outlines.Count <= 0)
                {
                    Outlinecontent = new DisplayContent { ScriptName = "", ScriptContent = "", ScriptId = (0).ToString(), PlayContentNum = "剧情简介", PlayIndex = -2, Value = null };
                    contents.Add(Outlinecontent);
                }
                else
                {
                    foreach (Outline thisone in Outlines)
                    {
                        Outlinecontent = new DisplayContent { ScriptName = thisone.ProgramName, ScriptContent = thisone.ContentText, ScriptId = thisone.Program.ToString(), PlayContentNum = "剧情简介", PlayIndex = -2, Value = thisone };
                        contents.Add(Outlinecontent);
                    }
                }
            }

            int index = 1;
            // With no scripts the rows so far are returned without touching the preview.
            if (scripts == null)
            {
                return contents;
            }
            foreach (Script script in scripts)
            {
                DisplayContent screen = new DisplayContent { ScriptName = script.ProgramName, ScriptContent = script.ContentText, ScriptId = script.Program.ToString(), PlayContentNum = "第" + index + "幕", PlayIndex = index, Value = script };
                contents.Add(screen);
                index++;
            }
            // Reads the grid as it is at this moment, not the new rows. OnSelectedIndexChange
            // binds an empty list just before calling here, so RowCount is 0 on that path and the
            // preview is cleared. Column 2 is the content column.
            if (scriptGrid.RowCount > 1)
            {
                BindPictrue(this.scriptGrid.Rows[0].Cells[2].Value.ToString());
            }
            else
            {
                BindPictrue("");
            }
            return contents;
        }

        /// <summary>
        /// Locks the given program on the selected screen: LockType 0, the program id carried in
        /// the body's ProgramName, and a send and reply mode of 0. The status bar shows the action
        /// followed by the text that StatusMessage maps the reply's error code to.
        /// </summary>
        private void LockProgram(String programId, String programName)
        {
            statusLabel.Text = "";
            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            secondaryHeader.SendMode = 0x00;
            secondaryHeader.ReplyMode = 0x00;
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            ProgramLockMessage body = new ProgramLockMessage();
            body.LockType = 0x00;
            body.ProgramName = programId;
            DeviceRemoter remoter;
            // The remoter is looked up by screen id, then opened for this one command and closed
            // right after.
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
            remoter.Open();
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, secondaryHeader, body);
            remoter.Close();
            statusLabel.Text = "锁定节目" + programName + StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Same exchange as LockProgram, but with LockType 1 to release the lock. OnLock calls it
        /// before locking another program.
        /// </summary>
        private void UnLockProgram(String programId, String programName)
        {
            statusLabel.Text = "";

            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            secondaryHeader.SendMode = 0x00;
            secondaryHeader.ReplyMode = 0x00;
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            ProgramLockMessage body = new ProgramLockMessage();
            body.LockType = 0x01;
            body.ProgramName = programId;

            DeviceRemoter remoter;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
            remoter.Open();
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, secondaryHeader, body);
            remoter.Close();
            statusLabel.Text = "解锁节目" + programName + StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Asks the selected screen to stay on page pageNum of programId. The status text repeats
        /// the id, name and page number together with the reply's result.
        /// </summary>
        private void LockPage(String programId, String programName, int pageNum)
        {
            statusLabel.Text = "";

            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            secondaryHeader.SendMode = 0x00;
            secondaryHeader.ReplyMode = 0x00;
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            PageLockMessage body = new PageLockMessage();
            body.ProgramLock = programId;
            body.PageLock = pageNum;
            DeviceRemoter remoter;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
            remoter.Open();
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, secondaryHeader, body);
            remoter.Close();
            statusLabel.Text = "锁定节目" + programId + "(" + programName + ")" + "第" + pageNum + "页" + StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Sends a page step with direction value 0 to the selected screen. The reply is not
        /// inspected, so the status text is the same whatever the device answers.
        /// </summary>
        private void PageUp()
        {
            statusLabel.Text = "";

            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            DeviceRemoter remoter;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
            remoter.Open();
            secondaryHeader.SendMode = 0x00;
            PageUpDownMessage body = new PageUpDownMessage();
            body.PageUpDown = 0x00;
            // The screen id only has to be set before Send, so setting it after Open is enough.
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            remoter.Send<Boolean>(header, secondaryHeader, body);
            remoter.Close();
            statusLabel.Text = "翻页命令完成!";
        }

        /// <summary>
        /// Same as PageUp but with direction value 1.
        /// </summary>
        private void PageDown()
        {
            statusLabel.Text = "";

            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            secondaryHeader.SendMode = 0x00;
            PageUpDownMessage body = new PageUpDownMessage();
            body.PageUpDown = 0x01;
            DeviceRemoter remoter;
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remoter);
            remoter.Open();
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            remoter.Send<Boolean>(header, secondaryHeader, body);
            remoter.Close();
            statusLabel.Text = "翻页命令完成!";
        }

        /// <summary>
        /// Sends the on/off command with value 0 through a remoter the caller has already opened.
        /// No screen id is set on the header, and OnTurnOn handles opening and closing.
        /// </summary>
        private void TurnOn(DeviceRemoter remoter)
        {
            statusLabel.Text = "";
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            TurnOnOffSysMessage body = new TurnOnOffSysMessage();
            body.TurnOnOff = 0x00;
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, secondaryHeader, body);
            statusLabel.Text = StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Same as TurnOn with value 1, called from OnTurnOff inside its own Open/Close pair.
        /// </summary>
        private void TurnOff(DeviceRemoter remoter)
        {
            statusLabel.Text = "";
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            TurnOnOffSysMessage body = new TurnOnOffSysMessage();
            body.TurnOnOff = 0x01;
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, secondaryHeader, body);
            statusLabel.Text = StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Edits the focused row through EditPageDialog. Row 0 is treated as the outline with a
        /// 512-character limit, and any other row as a scene with a 32-character limit. Callers
        /// make sure a row is selected, because the dialog is seeded from Cells[2] of the selected
        /// row.
        /// </summary>
        private void EditProgram()
        {
            EditPageDialog frm = new EditPageDialog();
            int FocusIndex = FocusDisplayContentIndex;
            DisplayContent FocusContent = FocusDisplayContent;
            if (FocusIndex == 0)
            {
                frm.Text = "编辑剧情简介(≤ 512个汉字)";
                frm.messageText.MaxLength = 512;
            }
            else
            {
                frm.Text = "修改当前幕(≤ 32个汉字)";
                frm.messageText.MaxLength = 32;
            }
            frm.StarUp(scriptGrid.SelectedRows[0].Cells[2].Value.ToString().Trim());
            // The program is read before the dialog opens, so the edit applies to the program that
            // was highlighted when editing began.
            Program program = SelectedScriptInfo;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (program != null)
                {
                    if (FocusIndex == 0)
                    {
                        IList<Outline> Outlines = programHelper.SearchOutlineByProgram(program.Id);
                        string programName = program.ProgramName;
                        Outline oldOutLine = (Outline)FocusContent.Value;
                        Outline newOutLine = new Outline();
                        newOutLine.Program = program.Id;
                        newOutLine.ProgramName = programName;
                        newOutLine.PlayIndex = 1;
                        newOutLine.ContentType = "txt";
                        newOutLine.ContentText = frm.NewContent;
                        newOutLine.ContentImage = null;
                        // With no stored outline a new one is inserted. Otherwise empty text
                        // deletes the existing outline and leaves the row's Value null, and
                        // non-empty text updates the outline object held by the row.
                        if (Outlines == null || Outlines.Count <= 0)
                        {
                            programHelper.InsertOutline(newOutLine);
                        }
                        else
                        {
                            if (String.IsNullOrEmpty(frm.NewContent))
                            {
                                programHelper.DeleteOutline(oldOutLine);
                                newOutLine = null;

                            }
                            else if (oldOutLine != null)
                            {
                                oldOutLine.ContentText = frm.NewContent;
                                programHelper.UpdateOutline(oldOutLine);
                                newOutLine = oldOutLine;
                            }
                        }
                        dis[FocusIndex].Value = newOutLine;
                    }
                    else
                    {
                        // A scene row's Value is its Script, so the update goes straight to the
                        // database and the preview is redrawn with the new text.
                        Script updateContent = (Script)FocusContent.Value;
                        updateContent.ContentText = frm.NewContent;
                        programHelper.UpdateScript(updateContent);
                        BindPictrue(frm.NewContent);
                        dis[FocusIndex].Value = updateContent;
                    }


                    // Keeps the grid's content column in step with what was saved.
                    this.dis[FocusIndex].ScriptContent = frm.NewContent;

                    // Binding a throwaway list and then dis again makes the grid rebuild its rows
                    // from dis, so the changed text shows up.
                    scriptGrid.DataSource = new List<DisplayContent>();
                    scriptGrid.DataSource = dis;
                }
            }

        }

        /// <summary>
        /// Called from the download thread and from UI handlers. Off the UI thread it re-invokes
        /// itself through Invoke, with the value capped at 100 on that path only. Example: 130 from
        /// the worker arrives as 100. Direct UI-thread callers must therefore pass 0 to 100, the
        /// bar's range.
        /// </summary>
        public void ReportProgress(int progress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<int>(ReportProgress), Math.Min(100, progress));
            }
            else
            {
                sendStatusLabel.Text = StatusMessage.Message;
                statusProgressBar.Value = progress;
                // Completion path: hides the bar, disables the stop button and rereads the
                // controller's file list. The label is written before LoadProgramList, which
                // clears StatusMessage.Message, so the final message stays visible.
                if (progress >= 100)
                {
                    sendStatusLabel.Text = "";
                    statusProgressBar.Visible = false;
                    sendStatusLabel.Text = StatusMessage.Message;
                    LoadProgramList();
                    statusProgressBar.Value = 0;
                    endThisSendBtn.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Validates and starts a download of every checked program to the screen. Each failure
        /// path shows a message, resets the progress bar and stop button that OnSendScript turned
        /// on, and returns. On success the download continues on its own thread.
        /// </summary>
        private void SendScripts(Screen screen)
        {
            DeviceRemoter remote;
            if (screen == null)
            {
                MessageBox.Show("请添加通电主控制卡");
                return;
            }
            TorleTecDomain.TryGetRemoter(screen.ScreenId, out remote);
            // A missing remoter means the controller could not be reached. ReportProgress(100)
            // then runs the normal completion path, which hides the bar and reloads the file list.
            if (remote == null)
            {
                statusProgressBar.Visible = false;
                endThisSendBtn.Enabled = false;
                statusLabel.Text = "";
                StatusMessage.Message = null;
                MessageBox.Show(null, "发送剧本失败,请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning); //控制卡通讯异常，可能没有插无线发射模块
                ReportProgress(100);
                StatusMessage.Message = "发送剧本失败,请检查无线发射模块是否正确安装!";
                return;
            }
            writer = new ProgramWriter();
            // Prepares the writer for this screen with the current script font and colour. A COM
            // port problem found here stops the send before any program is added.
            writer.SetupMainScreen(screen, SCRIPT_FONT, SCRIPT_COLOR);
            if (writer.ComPortError)
            {
                MessageBox.Show(null, "发送剧本失败,请检查无线发射模块是否正确安装!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning); //控制卡通讯异常，可能没有插无线发射模块
                return;
            }
            IList<Program> programs = new List<Program>();
            // Walks the checked programs, not the highlighted one. One checked program with no
            // scripts aborts the whole send, and nothing is downloaded.
            foreach (Program program in this.programList.CheckedItems)
            {
                IList<Script> scripts = programHelper.SearchScriptByProgram(program.Id);
                if (scripts == null || scripts.Count <= 0)
                {
                    statusProgressBar.Visible = false;
                    endThisSendBtn.Enabled = false;
                    statusLabel.Text = "";
                    MessageBox.Show(this, "无效剧本，请重新选择下载剧本。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TorleTecDomain.GetDefaultRemoter().Close();
                    return;
                }
                programs.Add(program);
            }
            writer.AddPrograms(programs);
            // Zero total or zero available bytes after AddPrograms is treated as a failed exchange
            // with the controller.
            if (writer.DownloadTotalBytes == 0 || writer.ScreenSizeAvailable == 0)
            {
                MessageBox.Show(this, "通讯失败,发送剧本失败!", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                statusLabel.Text = "通讯失败,发送剧本失败!";
                statusProgressBar.Visible = false;
                endThisSendBtn.Enabled = false;
                TorleTecDomain.GetDefaultRemoter().Close();
                return;
            }

            if (writer.OutofSpace)
            {
                // Sizes are shown in kilobytes by dividing by 1024. Example: 2048 bytes is shown
                // as 2.
                var totalKBytes = writer.DownloadTotalBytes / 1024;
                var availableKBytes = writer.ScreenSizeAvailable / 1024;
                MessageBox.Show(this, "预发送剧本信息容量(" + totalKBytes + " KBytes)大于控制器当前可用的存储容量(" + availableKBytes + " KBytes)!", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                statusLabel.Text = StatusMessage.Message;
                statusProgressBar.Visible = false;
                endThisSendBtn.Enabled = false;
                TorleTecDomain.GetDefaultRemoter().Close();
                return;
            }
            // Overwrite stays true unless the writer reports that the program already exists on
            // the screen and the user declines.
            bool overwrite = true;
            if (writer.Duplciate)
            {
                overwrite = MessageBox.Show(this
                    , "显示屏中该剧本信息已经存在，是否要覆盖该剧本？"
                    , "覆盖确认"
                    , MessageBoxButtons.YesNo
                    , MessageBoxIcon.Asterisk) == DialogResult.Yes;
            }
            // The handler is attached to this send's new writer only, so each download reports
            // progress once per event.
            writer.ProgressChanged += OnDownloadProgressChanged;
            // Download runs on a plain thread, so progress events arrive off the UI thread. That
            // is why ReportProgress marshals through Invoke.
            new System.Threading.Thread(() => { writer.Download(overwrite); }).Start(); //发送执行
        }

        /// <summary>
        /// Receives the writer's progress on the download thread. The parameter named writer hides
        /// the field, so this.writer is needed to drop the field's reference. At 100% the default
        /// remoter is closed, and with code 0 the writer is released.
        /// </summary>
        private void OnDownloadProgressChanged(Object writer, ZmFileWriterEventArgs args)
        {
            if (args.Percent >= 100)
            {
                TorleTecDomain.GetDefaultRemoter().Close();
                if (args.Code == 0)
                {
                    this.writer = null;
                    GC.Collect();
                }
            }
            // Code 0 with an alias reports "sending <alias>, data N%" and moves the bar to N.
            // Example: alias A at 40 shows 40% with the bar at 40. Code 0 without an alias is
            // reported as failure at 100, and any other code as failure at the current percent.
            if (args.Code == 0)
            {
                if (String.IsNullOrEmpty(args.AliasName))
                {
                    StatusMessage.Message = "发送剧本失败";
                    ReportProgress(100);
                }
                else
                {
                    StatusMessage.Message = "发送'" + args.AliasName + "'剧本,数据" + args.Percent + "%";
                    ReportProgress(args.Percent);
                }
            }
            else
            {
                StatusMessage.Message = "发送'" + args.AliasName + "'剧本失败";
                ReportProgress(args.Percent);
            }
        }

        /// <summary>
        /// Reads the stored file list from the selected screen into existProgramList. Selecting the
        /// first entry fires OnExistSelectedChange, which can highlight a matching local program
        /// and so reload the grid. Any exception, including one from Send, is shown as "没有找到通电屏幕",
        /// and the default remoter is closed.
        /// </summary>
        private void LoadProgramList()
        {
            statusLabel.Text = "";
            StatusMessage.Message = "";
            // The list is rebuilt from scratch on every call, so ExistProgram objects, including
            // their IsLock flags, are new after each reload.
            existProgramList.Items.Clear();
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader secondaryHeader = new SecondaryHeader();
            Screen screen = SelectedScreen;
            secondaryHeader.SendMode = 0x00;

            // Without a configured screen the method stops before any device access and asks for a
            // powered controller card.
            if (screen == null)
            {
                statusLabel.Text = "请添加通电主控制卡!";
                return;
            }
            secondaryHeader.ScreenId = (byte)screen.ScreenId;
            secondaryHeader.ReplyMode = 0x01;
            // The two-byte directory offset starts the listing at zero.
            ReadFileListMessage content = new ReadFileListMessage()
            {
                DirOffset = new byte[] { 0x00, 0x00 }
            };
            try
            {
                if (TorleTecDomain.GetDefaultRemoter() == null)
                {
                    statusLabel.Text = "读取屏幕已存剧本列表失败,请检查无线发射模块是否正确安装!";
                    return;
                }
                DeviceRemoter remote;
                TorleTecDomain.TryGetRemoter(screen.ScreenId, out remote);
                if (remote == null)
                {
                    statusLabel.Text = "读取屏幕已存剧本列表失败,请检查无线发射模块是否正确安装!";
                    return;
                }
                remote.Open();
                var result = remote.Send<ReadFileListInfo>(header, secondaryHeader, content);
                var listInfo = result.Value;
                // No reply value means the controller did not answer, so the remoter is closed and
                // the list stays empty.
                if (listInfo == null)
                {
                    statusLabel.Text = "读取屏幕已存剧本列表无回复，通讯结束";
                    remote.Close();
                    return;
                }
                foreach (ReadFileListInfo.FileInfo file in listInfo.Files)
                {
                    // Entries with id "P001" are not listed.
                    if (file.ID.Equals(("P001")))
                    {
                        continue;
                    }
                    else
                    {
                        // File names arrive as bytes and are decoded with the screen's LibEncoding
                        // and trimmed. Each becomes an unlocked entry.
                        ExistProgram ep = new ExistProgram { ProgramID = file.ID, ProgramName = Encoding.GetEncoding(screen.LibEncoding).GetString(file.Name).Trim(), IsLock = false };
                        existProgramList.Items.Add(ep);
                        existProgram.Add((ep.ProgramName));
                    }
                }
                remote.Close();
                statusLabel.Text = "读取剧本文件列表" + StatusMessage.ResultMessage(result.CmdError);
                // Selects the first entry when any exist. lockItem is then enabled only when the
                // list has entries.
                this.existProgramList.SelectedIndex = this.existProgramList.Items.Count > 0 ? 0 : -1;
                if (existProgramList.Items.Count <= 0)
                {
                    lockItem.Enabled = false;
                }
                else
                {
                    lockItem.Enabled = true;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from Send, is shown as "没有找到通电屏幕", and the
                // screen's remoter, the default one, is closed.
                statusLabel.Text = "没有找到通电屏幕";
                if (TorleTecDomain.GetDefaultRemoter() != null) TorleTecDomain.GetDefaultRemoter().Close();
            }
        }

        /// <summary>
        /// Reloads programList from the database. Setting the selection to 0 fires
        /// OnSelectedIndexChange, which fills the grid, and EditProgramBtn updates the page
        /// buttons.
        /// </summary>
        private void LoadPrograms()
        {
            this.programList.Items.Clear();
            scriptDisplayInfo.Clear();
            foreach (Program program in Programs())
            {
                this.programList.Items.Add(program);
            }
            this.programList.SelectedIndex = this.programList.Items.Count > 0 ? 0 : -1;
            EditProgramBtn();
        }

        /// <summary>
        /// The insert, edit and delete page buttons are enabled exactly when programList has items.
        /// The two tests cover every count, so each call leaves the buttons in a known state.
        /// </summary>
        private void EditProgramBtn()
        {
            if (this.programList.Items.Count == 0)
            {
                this.insertPageBtn.Enabled = false;
                this.editPageBtn.Enabled = false;
                this.deletePageBtn.Enabled = false;
            }
            if (this.programList.Items.Count > 0)
            {
                this.insertPageBtn.Enabled = true;
                this.editPageBtn.Enabled = true;
                this.deletePageBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Calls BindingScreen first so each view matches the current screen parameters. It then
        /// draws the text on each configured orientation with that screen's font style, font width
        /// and SCRIPT_COLOR. Callers pass an empty string for the outline row or when nothing is
        /// selected.
        /// </summary>
        private void BindPictrue(string pagetex)
        {
            BindingScreen();
            Screen horizontalScreen = ScreenParameter.HORIZONTAL_SCREEN_INFO;
            Screen verticalScreen = ScreenParameter.VERTICAL_SCREEN_INFO;
            if (horizontalScreen != null)
            {
                horizontalScreenDisplayContent.DisplayContent(pagetex, horizontalScreen.LibFontStyle, SCRIPT_COLOR, horizontalScreen.LibFontWidth);
            }
            if (verticalScreen != null)
            {
                verticalScreenDisplayContent.DisplayContent(pagetex, verticalScreen.LibFontStyle, SCRIPT_COLOR, verticalScreen.LibFontWidth);
            }
        }

        /// <summary>
        /// Rereads the screen parameters on every call. A configured orientation gets its view
        /// shown and sized to the screen's width and height, with true for the horizontal view and
        /// false for the vertical one. A missing one gets its view hidden.
        /// </summary>
        private void BindingScreen()
        {
            ScreenParameter.Parameter();
            Screen horizontalScreen = ScreenParameter.HORIZONTAL_SCREEN_INFO;
            Screen verticalScreen = ScreenParameter.VERTICAL_SCREEN_INFO;
            if (horizontalScreen != null)
            {
                horizontalScreenDisplayContent.Visible = true;
                horizontalScreenDisplayContent.ConfigDisplayArea(horizontalScreen.Width, horizontalScreen.Height, true, 2);
            }
            else
            {
                if (horizontalScreenDisplayContent != null)
                {
                    horizontalScreenDisplayContent.Visible = false;
                }
            }
            if (verticalScreen != null)
            {
                verticalScreenDisplayContent.Visible = true;
                verticalScreenDisplayContent.ConfigDisplayArea(verticalScreen.Width, verticalScreen.Height, false, 2);
            }
            else
            {
                if (verticalScreenDisplayContent != null)
                {
                    verticalScreenDisplayContent.Visible = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds the send drop-down with one entry per known screen. The Screen is kept in Tag
        /// for OnSendScript. Called from OnLoad and again after the screen parameters change.
        /// </summary>
        private void AddScreenMenuItem()
        {
            sendSreenDropDownBtn.DropDownItems.Clear();
            if (ExistScreens != null)
            {
                foreach (Screen screen in ExistScreens)
                {
                    ToolStripMenuItem menu = new ToolStripMenuItem(screen.Name);
                    menu.Name = screen.Name + "Btn";
                    menu.Tag = screen;
                    menu.Click += OnSendScript;
                    sendSreenDropDownBtn.DropDownItems.Add(menu);
                }
            }
        }

        /// <summary>
        /// Relabels rows after an insert or delete. The first row always becomes the outline label
        /// and keeps its PlayIndex, and the rest are numbered from 1. Example: deleting the second
        /// scene from [outline, 1, 2, 3] leaves outline, 1, 2.
        /// </summary>
        private void RebuildIndex()
        {
            int index = 1;
            int temp = 1;
            foreach (DisplayContent content in dis)
            {
                if (temp == 1)
                {
                    content.PlayContentNum = "剧情简介";
                    temp = temp + 1;
                }
                else
                {
                    content.PlayContentNum = "第" + index + "幕";
                    content.PlayIndex = index;
                    index = index + 1;
                }
            }

        }

        /// <summary>
        /// Recursively copies a folder tree. The target folder is created when missing, subfolders
        /// are handled first, then files, and existing files are overwritten.
        /// </summary>
        private void CopyFolder(string from, String to)
        {
            if (!Directory.Exists(to))
            {
                Directory.CreateDirectory(to);
            }
            string[] folders = Directory.GetDirectories(from);
            foreach (string folder in folders)
            {
                CopyFolder(folder + "\\", to + "\\" + Path.GetFileName(folder) + "\\");
            }
            string[] files = Directory.GetFiles(from);
            foreach (string file in files)
            {
                File.Copy(file, to + "\\" + Path.GetFileName(file), true);
            }
        }
        #region UI响应事件

        /// <summary>
        /// 界面装入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, EventArgs e)
        {
            // The Remoter.DelayTime app setting must exist and be an integer, or int.Parse throws
            // and the form fails to load.
            string delaystr = ConfigurationManager.AppSettings["Remoter.DelayTime"];
            delayTime = int.Parse(delaystr);
            INSTANCE = this;
            // The stored temporary message with key 1, written by OnSendInterrupt, is put back in
            // the text box.
            Interrupt interrupt = interruptHelper.SearchByPK(1);
            if (interrupt != null)
            {
                contentText.Text = interrupt.InterruptContent;
            }
            AddScreenMenuItem();
        }

        /// <summary>
        /// 剧本列表响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedIndexChange(object sender, EventArgs e)
        {
            // Wired to SelectedValueChanged. It returns early only when the previous and current
            // index are both -1, so reselecting a program always rebuilds its rows.
            int selectedindex = programList.SelectedIndex;
            if (selectedProgram == selectedindex && selectedindex == -1)
            {
                return;
            }
            selectedProgram = programList.SelectedIndex;
            // Binding an empty list first removes the old program's rows, and it also means
            // SearchDisplayContents sees no rows and clears the preview.
            dis = new BindingList<DisplayContent>();
            scriptGrid.DataSource = dis;
            string outLine;
            Program program = SelectedScriptInfo;
            if (program != null)
            {
                dis = SearchDisplayContents(program, out outLine);
                // Edit and delete are enabled only when the program produced at least one row,
                // either an outline or a scene.
                if (dis.Count == 0)
                {
                    deletePageBtn.Enabled = false;
                    editPageBtn.Enabled = false;
                }
                else
                {
                    deletePageBtn.Enabled = true;
                    editPageBtn.Enabled = true;
                }
                scriptGrid.DataSource = dis;
            }
        }

        /// <summary>
        /// 屏幕已存剧本响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnExistSelectedChange(object sender, EventArgs e)
        {
            // Enables the context menu items, labels the lock item from the entry's lock state,
            // and highlights the first local program whose name equals the stored name exactly.
            // That highlight triggers OnSelectedIndexChange.
            if (this.existProgramList.SelectedIndex < 0)
            {
                return;
            }
            lockItem.Enabled = true;
            deleteItem.Enabled = true;
            ExistProgram ep = (ExistProgram)this.existProgramList.SelectedItem;
            if (ep.IsLock)
            {
                lockItem.Text = ("解锁剧本");
            }
            else
            {
                lockItem.Text = ("锁定剧本");
            }
            foreach (Program p in this.programList.Items)
            {
                if (p.ProgramName == ep.ProgramName)
                {
                    this.programList.SelectedItem = p;
                    break;
                }
            }

        }

        /// <summary>
        /// 脚本数据网格选中响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScriptSelectionChanged(object sender, EventArgs e)
        {
            // Row 0 (the outline) or an empty list blanks the preview, and any later row draws its
            // content. With rows present but no selection (index -1) the preview is left as it
            // was.
            DisplayContent FocusContent = FocusDisplayContent;
            int FocusIndex = FocusDisplayContentIndex;
            if (dis.Count <= 0 || FocusIndex == 0)
            {
                BindPictrue("");
            }
            if (FocusIndex > 0)
            {
                if (FocusContent != null)
                {
                    BindPictrue(FocusContent.ScriptContent);
                }
            }
        }
        /// <summary>
        /// Keeps displaySync equal to the check box, for OnKeyDown.
        /// </summary>
        private void OnCheckChange(object sender, EventArgs e)
        {
            if (displaySyncCheck.Checked)
                displaySync = true;
            else
                displaySync = false;
        }

        /// <summary>
        /// 响应按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Up and Down go through to the grid for normal row navigation. Every other key is
            // swallowed, and only Enter and Space advance.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                return;
            }
            e.SuppressKeyPress = true;
            if (e.KeyCode != Keys.Return && e.KeyCode != Keys.Space)
            {
                return;
            }
            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            // With no row selected there is nothing to send.
            if (FocusDisplayContent == null)
            {
                return;
            }
            // index is the focused row and content is the focused row's text, both captured before
            // the selection moves.
            int index = FocusDisplayContentIndex;
            string content = FocusDisplayContent.ScriptContent;
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
            {
                // While the previous interrupt send is still running, the key press is ignored
                // entirely and the selection does not move.
                if (interruptWriter.Sending)
                {
                    return;
                }
                index++;
                // In sync mode the next row is selected first and its text is read again, so the
                // newly shown row is sent. Example: on scene 2 the press selects scene 3 and sends
                // scene 3. When the move lands on row 1, index becomes 0, and the outline-style
                // send below is not used.
                if (displaySync)
                {
                    if (index < this.dis.Count) this.scriptGrid.Rows[index].Selected = true;
                    content = FocusDisplayContent.ScriptContent;
                    // Past the last row the current row is sent once more with effect and speed 0,
                    // and the user is told it was the last one.
                    if (index >= this.dis.Count)
                    {
                        interruptWriter.DownloadAsync(screen, content, 0, 0, delayTime);
                        statusLabel.Text = interruptWriter.Message;
                        MessageBox.Show("已经是最后一条数据了");
                        return;
                    }
                    if (index == 1)
                    {
                        index--;
                    }
                }
                else
                {
                    // Without sync the selection moves to the next row, but the text captured
                    // before the move is sent. Example: on row 0 the press selects row 1 and sends
                    // the outline text.
                    if (index >= this.dis.Count)
                    {
                        interruptWriter.DownloadAsync(screen, content, 0, 0, delayTime);
                        statusLabel.Text = interruptWriter.Message;
                        MessageBox.Show("已经是最后一条数据了");
                        return;
                    }
                    this.scriptGrid.Rows[index].Selected = true; 
                }
            }

            // Keeps the selected row inside a 21-row window. Above the window it scrolls back 21
            // rows (never below 0), and at or beyond its end the row becomes the first one shown.
            // Example: window starting at 0 and index 21 scrolls to 21.
            if (index < scriptGrid.FirstDisplayedScrollingRowIndex)
            {
                scriptGrid.FirstDisplayedScrollingRowIndex = Math.Max(0, scriptGrid.FirstDisplayedScrollingRowIndex - 21);
            }
            else if (index >= scriptGrid.FirstDisplayedScrollingRowIndex + 21)
            {
                scriptGrid.FirstDisplayedScrollingRowIndex = index;
            }
            // Empty text is not sent, although the selection has already moved.
            if (String.IsNullOrEmpty(content))
            {
                return;
            }
            // When index is 1, that is when the outline row was sent without sync, effect 4 and
            // speed 3 are used, the same indexes the constructor selects in the effect and speed
            // boxes. All other rows go with 0 and 0.
            if (index - 1 == 0)
            {
                interruptWriter.DownloadAsync(screen, content, 4, 3, delayTime);
            }
            else
            {
                interruptWriter.DownloadAsync(screen, content, 0, 0, delayTime);
            }
            statusLabel.Text = interruptWriter.Message;
        }

        private void OnBeginSendInterrupt(object sender, DoWorkEventArgs e)
        {

        }

        /// <summary>
        /// 发送临时信息响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSendInterrupt(object sender, EventArgs e)
        {
            // Empty text or no configured screen returns without sending.
            if (String.IsNullOrEmpty(contentText.Text))
            {
                return;
            }
            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            try
            {
                // The effect code is the effect box's index. The speed text is looked up in
                // MoveSpeed.MOVE_SPEED_CODES and parsed, so a missing key leaves null and
                // int.Parse throws into the catch. The delay here is a fixed 500, not delayTime.
                byte stunttype = (byte)stuntTypeCmb.SelectedIndex;
                string timeValue;
                MoveSpeed.MOVE_SPEED_CODES.TryGetValue(moveSpeedCmb.SelectedItem.ToString(), out timeValue);
                interruptWriter.DownloadAsync(screen, contentText.Text, stunttype, (byte)int.Parse(timeValue), 500);
                StatusMessage.Message = "发送临时信息" + interruptWriter.Message;

                // The sent text is saved as the single stored message with key 1, inserted the
                // first time and updated after that, so OnLoad can restore it.
                Interrupt checkKid = interruptHelper.SearchByPK(1);
                if (checkKid == null)
                {
                    Interrupt interrupt = new Interrupt();
                    interrupt.InterruptContent = contentText.Text;
                    interruptHelper.Insert(interrupt);
                }
                else
                {
                    checkKid.InterruptContent = contentText.Text;
                    interruptHelper.Update(checkKid);
                }
                statusLabel.Text = StatusMessage.Message;
            }
            catch (Exception)
            {
                statusLabel.Text = "发送临时信息失败";
            }


        }

        /// <summary>
        /// 设置主卡响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetMainCard(object sender, EventArgs e)
        {
            // After the main-card dialog closes, the stored file list is reread from the possibly
            // changed main screen.
            SetMainCardDialog mainCardSetDialog = new SetMainCardDialog();
            mainCardSetDialog.ShowDialog();
            this.LoadProgramList();
        }

        /// <summary>
        /// 设置欢迎词响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetLogo(object sender, EventArgs e)
        {
            // The logo dialog gets the current script font and colour, and the status bar shows
            // whatever message it left behind.
            LogoMessageDialog dialog = new LogoMessageDialog(SCRIPT_FONT, SCRIPT_COLOR);
            dialog.ShowDialog();
            statusLabel.Text = StatusMessage.Message;
        }

        /// <summary>
        /// 剧本设置响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetFont(object sender, EventArgs e)
        {
            // The settings change only when the dialog returns OK. Cancel keeps the old values.
            ContentFontColorDialog fontSetDialog = new ContentFontColorDialog();
            fontSetDialog.ShowDialog();
            if (fontSetDialog.DialogResult == DialogResult.OK)
            {
                SCRIPT_FONT = fontSetDialog.MegFont;
                SCRIPT_COLOR = fontSetDialog.MegColor;
                SCRIPT_AUTO_FIX = fontSetDialog.MegAutoFix;
                SCRIPT_ALIGNMENT = fontSetDialog.MegAlignment;

            }
        }

        /// <summary>
        /// 设置参数响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSetScreenParam(object sender, EventArgs e)
        {
            // The connection dialog must return OK before the parameter dialog opens, and its
            // connection setting is passed on to it.
            ConnModel connModel = new ConnModel();
            if (DialogResult.OK == connModel.ShowDialog())
            {
                // 设置屏参
                SetScreenParameterDialog setScreenParameterDialog = new SetScreenParameterDialog();
                setScreenParameterDialog.ConnModelSuper = connModel.ConnModelSuper;
                setScreenParameterDialog.ShowDialog();
                // Parameters are reread even when setting them failed, so SelectedScreen and the
                // previews always follow what is stored. The file list is reloaded only on
                // success.
                ScreenParameter.Parameter();
                if (setScreenParameterDialog.SetPrameterResult)
                {
                    this.LoadProgramList();
                }
                // The preview is redrawn with the focused text, or blank, so it uses the new
                // screen sizes.
                DisplayContent FocusContent = FocusDisplayContent;
                BindPictrue(FocusContent != null ? FocusContent.ScriptContent : "");
            }
            if (programList.Items.Count > 0)
            {
                // Reassigns the program selection (first to 0, then back to the old index) so the
                // program list is selected again with the new parameters.
                int old = programList.SelectedIndex;
                int index = dis.Count == 0 || scriptGrid.SelectedRows.Count == 0 ? -1 : scriptGrid.SelectedRows[0].Index;
                programList.SelectedIndex = 0;
                programList.SelectedIndex = old;
            }
            // The screen list may have changed, so the send menu is rebuilt.
            AddScreenMenuItem();
            statusLabel.Text = StatusMessage.Message;
        }

        /// <summary>
        /// 亮度设置响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBrightness(object sender, EventArgs e)
        {
            // Brightness is set entirely inside the dialog. Only its status message is copied to
            // the status bar.
            BrightnessDialog dialog = new BrightnessDialog();
            dialog.ShowDialog();
            statusLabel.Text = StatusMessage.Message;
        }

        /// <summary>
        /// 系统校时响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckSysTime(object sender, EventArgs e)
        {
            // Sends the PC's current local time to the default remoter's device, opening and
            // closing the remoter around the command.
            statusLabel.Text = "";
            DeviceRemoter remoter = TorleTecDomain.GetDefaultRemoter();
            remoter.Open();
            PrimaryHeader header = new PrimaryHeader();
            SecondaryHeader Secondaryheader = new SecondaryHeader();
            CorrectSysTimeMessage content = new CorrectSysTimeMessage();
            content.SystemTime = DateTime.Now;
            ReplyResult<Boolean> result = remoter.Send<Boolean>(header, Secondaryheader, content);
            remoter.Close();
            statusLabel.Text = "发送系统校时命令" + StatusMessage.ResultMessage(result.CmdError);
        }

        /// <summary>
        /// Clicking a screen's menu entry makes that screen the main card, saves it, reloads the
        /// screen list and rereads the parameters, so SelectedScreen and SendScripts target it. If
        /// the sender is not a menu item, screen stays null and SendScripts reports the missing
        /// controller card.
        /// </summary>
        private void OnSendScript(object sender, EventArgs e)
        {
            Screen screen = null;
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if (menu != null)
            {
                screen = (Screen)menu.Tag;
                screen.IsMainCard = true;
                screenHelper.SetMainCard(screen);
                TorleTecDomain.SCREEN_INFOS = screenHelper.SearchAll();
                ScreenParameter.Parameter();
            }
            // More than one checked program asks one confirmation for all of them, exactly one
            // asks with its name, and none asks the user to choose.
            if (this.programList.CheckedItems.Count > 1)
            {
                if (MessageBox.Show("本次选中了多个剧本，确定要全部下发?", "发送剧本", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return;
                }
            }
            if (this.programList.CheckedItems.Count > 0)
            {
                if (this.programList.CheckedItems.Count == 1)
                {
                    if (MessageBox.Show("本次选中剧本'" + this.programList.CheckedItems[0].ToString() + "'，确定下发?", "发送剧本", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        return;
                    }
                }
                statusLabel.Text = "";
                // The bar and stop button are turned on before SendScripts, which turns them off
                // again on each of its failure paths.
                statusProgressBar.Visible = true;
                endThisSendBtn.Enabled = true;
                SendScripts(screen);
            }
            else
            {
                MessageBox.Show("请选择剧本");
                return;
            }
        }

        /// <summary>
        /// 停止发送响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCloseSend(object sender, EventArgs e)
        {
            // Cancels the running download and closes the default remoter. The stop button is
            // enabled only after a send starts, which is when writer has been set.
            writer.Cancel();
            TorleTecDomain.GetDefaultRemoter().Close();
        }

        /// <summary>
        /// 读取屏幕剧本响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReaderScreenProgram(object sender, EventArgs e)
        {
            // Rereads the controller's stored file list on demand.
            this.LoadProgramList();
        }

        /// <summary>
        /// 锁定剧本响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLock(object sender, EventArgs e)
        {
            // Toggles the lock of the highlighted stored program. The IsLock flag and menu text
            // change before the device command, whatever the reply. Locking a new program first
            // unlocks the one in thisLockProgram.
            ExistProgram ep = this.SelectedExistProgram;
            if (ep == null)
            {
                return;
            }
            if (ep.IsLock)
            {
                ep.IsLock = false;
                this.UnLockProgram(ep.ProgramID, ep.ProgramName);
                thisLockProgram = null;
                lockItem.Text = ("选定剧本");
            }
            else
            {
                ep.IsLock = true;
                if (thisLockProgram != null)
                {
                    thisLockProgram.IsLock = false;
                    this.UnLockProgram(thisLockProgram.ProgramID, thisLockProgram.ProgramName);
                }
                this.LockProgram(ep.ProgramID, ep.ProgramName);
                thisLockProgram = ep;
                lockItem.Text = ("解锁剧本");
            }
        }

        /// <summary>
        /// 删除已存剧本响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeleteWriteMessage(object sender, EventArgs e)
        {

            // Deletes the selected program file from the controller by its id, using the default
            // remoter with the selected screen's id. The result is shown and the list reloaded.
            if (existProgramList.SelectedItem == null)
            {
                MessageBox.Show("请选择要删除的剧本");
                return;
            }
            Screen screen = SelectedScreen;
            if (screen == null)
            {
                return;
            }
            ExistProgram epr = (ExistProgram)existProgramList.SelectedItem;
            if (MessageBox.Show("确定要删除吗？", "删除提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                DeleteFileMessage content = new DeleteFileMessage();
                content.Files.Add(epr.ProgramID);
                DeviceRemoter remote = TorleTecDomain.GetDefaultRemoter();
                remote.Open();
                PrimaryHeader header = new PrimaryHeader();
                SecondaryHeader secondaryHeader = new SecondaryHeader
                {
                    SendMode = 0x00
                };
                secondaryHeader.ScreenId = (byte)screen.ScreenId;
                ReplyResult<Boolean> result = remote.Send<Boolean>(header, secondaryHeader, content);
                remote.Close();
                MessageBox.Show("删除" + StatusMessage.ResultMessage(result.CmdError));
                LoadProgramList();
            }
        }

        /// <summary>
        /// Creates a program from the text dialog. SearchByProgramName returns an object whose Id 0
        /// and null name mean "not found". Anything else aborts as a duplicate.
        /// </summary>
        private void OnInsertProgram(object sender, EventArgs e)
        {
            TextEditDialog frm = new TextEditDialog();
            frm.Text = " 新建剧本";
            if (DialogResult.OK == frm.ShowDialog())
            {
                Program program = programHelper.SearchByProgramName(frm.AliName);
                if (program.Id != 0 && program.ProgramName != null)
                {
                    MessageBox.Show("该剧本已经存在");
                    this.statusLabel.Text = "该剧本已经存在";
                    return;
                }
                String fileType = frm.FILE_TYPE;
                // The scripts below use program.Id as it stands after InsertProgram.
                program = new Program { ProgramName = frm.AliName };
                programHelper.InsertProgram(program);

                int index = 1;

                IList<Script> scripts = new List<Script>();
                foreach (string content in frm.ScreenContents)
                {
                    // Each entry is cut to its first 32 characters, then split for display by
                    // ProgramCotent.Cotents using the screen width and font height, or 256 and 32
                    // when no screen is set. Every piece becomes a script, and PlayIndex runs on
                    // from 1 across all pieces.
                    string Contentstring = content.Length > 32 ? content.Substring(0, 32) : content;
                    IList<string> listStr = new List<string>();
                    if (SelectedScreen != null)
                    {
                        listStr = ProgramCotent.Cotents(Contentstring, SelectedScreen.Width, SelectedScreen.LibFontHeight);
                    }
                    else
                    {
                        listStr = ProgramCotent.Cotents(Contentstring, 256, 32);
                    }
                    foreach (string str in listStr)
                    {
                        Script script = new Script();
                        script.Program = program.Id;
                        script.ProgramName = frm.AliName;
                        script.PlayIndex = index;
                        script.ContentType = fileType;
                        script.ContentText = str.Trim();
                        script.ContentImage = null;
                        scripts.Add(script);
                        index++;
                    }
                }
                programHelper.InsertScripts(scripts);
                // Outline lines are joined, each with a leading space and a trailing CRLF.
                // ContentText starts null, which concatenates as empty. Example: lines A and B
                // give " A\r\n B\r\n".
                if (frm.OutliensContents.Count > 0)
                {
                    Outline Outlines = new Outline();
                    Outlines.Program = program.Id;
                    Outlines.ProgramName = frm.AliName;
                    Outlines.PlayIndex = 1;
                    Outlines.ContentType = fileType;
                    Outlines.ContentImage = null;
                    foreach (string str in frm.OutliensContents)
                    {
                        Outlines.ContentText = Outlines.ContentText + " " + str + "\r\n";
                    }
                    programHelper.InsertOutline(Outlines);
                }
                MessageBox.Show("新建剧本成功");
                // The new program is appended and selected, which fires OnSelectedIndexChange and
                // loads its rows.
                this.programList.Items.Add(program);
                EditProgramBtn();
                this.programList.SelectedIndex = this.programList.Items.Count - 1;
            }
        }

        /// <summary>
        /// Removes the highlighted program from the list and the database, then selects its
        /// neighbour. Example: deleting index 3 selects 2, deleting index 0 selects the new first
        /// item, and deleting the only item leaves -1.
        /// </summary>
        private void OnDeleteProgram(object sender, EventArgs e)
        {
            Program program = SelectedScriptInfo;
            if (program == null)
            {
                MessageBox.Show("请选择要删除的剧本");
            }
            else
            {
                if (MessageBox.Show("确定要删除吗？", "删除提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    int index = programList.SelectedIndex;
                    Program checkProgram = (Program)programList.Items[index];
                    programList.Items.Remove(checkProgram);
                    programHelper.DeleteProgram(checkProgram);
                    EditProgramBtn();
                    if (index == 0 && programList.Items.Count > 0)
                    {
                        programList.SelectedIndex = 0;
                    }
                    else
                    {
                        programList.SelectedIndex = index - 1;
                    }

                    MessageBox.Show("删除剧本成功");
                }
            }
        }

        /// <summary>
        /// Inserts a new scene at the focused row. The scripts before and after it are passed to
        /// InsertScript so the database can place it between them.
        /// </summary>
        private void OnInsertScript(object sender, EventArgs e)
        {
            Program program = SelectedScriptInfo;
            if (program == null)
            {
                MessageBox.Show("插入操作不允许!");
                return;
            }
            EditPageDialog frm = new EditPageDialog();

            frm.StarUp("");
            frm.Text = ("插入一幕(≤ 32个汉字)");
            if (DialogResult.OK == frm.ShowDialog())
            {
                Script preContent = null;
                Script afterContent = null;
                // With an empty grid nothing is inserted, even after the dialog returns OK.
                if (scriptGrid.RowCount > 0)
                {
                    int FocusIndex = scriptGrid.SelectedRows[0].Index;
                    int PreIndex = FocusIndex - 1;
                    // When the focus is on the outline row or the first scene, the scene goes in
                    // at position 1, right after the outline, with no previous script. Example:
                    // with only the outline row, FocusIndex becomes 1, which equals RowCount, so
                    // the next script is null and the scene is appended.
                    if (PreIndex <= 0)
                    {
                        FocusIndex = 1;
                    }
                    // Example: rows [outline, s1, s2] with s2 focused give previous s1 and next
                    // s2. The new row takes index 2, and the order becomes outline, s1, new, s2.
                    preContent = PreIndex <= 0 ? null : (Script)dis[PreIndex].Value;
                    afterContent = FocusIndex >= scriptGrid.RowCount ? null : (Script)dis[FocusIndex].Value;
                    Script script = new Script();
                    script.Program = program.Id;
                    script.ProgramName = program.ProgramName;
                    script.ContentType = "txt";
                    script.ContentText = frm.NewContent;
                    script.ContentImage = "";
                    programHelper.InsertScript(script, preContent, afterContent);
                    DisplayContent screen = new DisplayContent { ScriptId = program.ProgramName, ScriptName = program.ProgramName, ScriptContent = frm.NewContent, Value = script };
                    dis.Insert(FocusIndex, screen);
                    // RebuildIndex gives the new row its scene label and PlayIndex and renumbers
                    // the rows after it.
                    RebuildIndex();
                    BindPictrue(scriptGrid.SelectedRows[0].Index == 0 ? "" : frm.NewContent);
                    programList.SelectedItem = program;
                    // Automatic column generation is switched off so the rebind keeps the laid-out
                    // columns. The throwaway list and then dis force the rows to be rebuilt, and
                    // the inserted row is selected again.
                    scriptGrid.AutoGenerateColumns = false;
                    scriptGrid.DataSource = new BindingList<DisplayContent>();
                    scriptGrid.DataSource = dis;
                    if (FocusIndex != -1)
                    {
                        scriptGrid.Rows[FocusIndex].Selected = true;
                    }
                }
            }

        }

        /// <summary>
        /// Double-clicking with no row selected does nothing. Otherwise the focused row is edited.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (this.FocusDisplayContentIndex < 0)
            {
                return;
            }
            this.EditProgram();
        }

        /// <summary>
        /// Toolbar edit button, which needs a selected row because EditProgram reads it.
        /// </summary>
        private void OnEditScript(object sender, EventArgs e)
        {
            if (scriptGrid.SelectedRows.Count <= 0)
            {
                return;
            }
            this.EditProgram();
        }

        /// <summary>
        /// Deletes the focused scene. Row 0, the outline position, cannot be deleted.
        /// </summary>
        private void OnDeleteScript(object sender, EventArgs e)
        {
            DisplayContent FocusContent = FocusDisplayContent;
            if (FocusContent == null)
            {
                MessageBox.Show("请选择剧本");
                return;
            }
            if (scriptGrid.SelectedRows[0].Index == 0)
            {
                MessageBox.Show("删除操作不允许!");
                return;
            }
            if (scriptGrid.SelectedRows.Count <= 0)
            {
                MessageBox.Show("请选择要删除的屏");
                return;
            }
            int FocusIndex = FocusDisplayContentIndex;
            if (MessageBox.Show("确定要删除吗？", "删除提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
            {
                // The previous script is taken only when PreIndex is at least 1, so the outline
                // row's object is never passed as a script. The next script is taken when a row
                // follows.
                int PreIndex = FocusIndex - 1;
                int AfterIndex = FocusIndex + 1;
                Script preContent = null;
                if (PreIndex >= 1)
                {
                    preContent = PreIndex < 0 ? null : (Script)dis[PreIndex].Value;
                }

                Script afterContent = AfterIndex >= dis.Count ? null : (Script)dis[AfterIndex].Value;
                Script script = (Script)FocusContent.Value;
                programHelper.DeleteScript(script, preContent, afterContent);
                // PreIndex + 1 is the focused row itself.
                dis.RemoveAt(PreIndex + 1);
                RebuildIndex();
                scriptGrid.DataSource = new List<DisplayContent>();
                scriptGrid.DataSource = dis;
                // After the rebind the preview shows the new selection, or stays blank for an
                // empty list or the outline row.
                if (dis.Count == 0)
                {
                    BindPictrue("");
                }
                else
                {
                    BindPictrue(scriptGrid.SelectedRows[0].Index == 0 ? "" : FocusDisplayContent.ScriptContent);
                }
            }
        }
        private void OnFirmware(object sender, EventArgs e)
        {
            // Firmware maintenance opens only after the connection dialog returns OK.
            ConnModel connModel = new ConnModel();
            if (DialogResult.OK == connModel.ShowDialog())
            {
                FirmwareDialog fimwareSetDialog = new FirmwareDialog();
                fimwareSetDialog.ShowDialog();
                statusLabel.Text = StatusMessage.Message;
            }
        }


        private void OnLib(object sender, EventArgs e)
        {
            // The font-library dialog opens only after the connection dialog returns OK, and its
            // chosen encoding replaces TEXT_ENCODING.
            ConnModel connModel = new ConnModel();
            if (DialogResult.OK == connModel.ShowDialog())
            {
                FontStyleDialog libSetDialog = new FontStyleDialog();
                libSetDialog.ShowDialog();
                TEXT_ENCODING = libSetDialog.TextEncoding;
                statusLabel.Text = StatusMessage.Message;
            }
        }


        private void OnAbout(object sender, EventArgs e)
        {
            // Shows the about box modally.
            AboutZM aboutDialog = new AboutZM();
            aboutDialog.ShowDialog();
        }


        private void OnExit(object sender, EventArgs e)
        {
            // Close goes through OnClosing, so exiting from the menu or toolbar also asks for
            // confirmation.
            this.Close();
        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel sets e.Cancel, which keeps the window open.
            if (MessageBox.Show("确定退出系统？", "退出系统", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }

        }

        #endregion

        #region 菜单事件转移
        /// <summary>
        /// 打开剧本菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpenProgram(object sender, EventArgs e)
        {
            // Imports a text or RTF script file as a new program named after the file. The dialog
            // starts in the last used folder, and that folder is recorded again as the full path
            // minus the file name.
            openFileDialog.InitialDirectory = String.IsNullOrEmpty(programPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : programPath;
            openFileDialog.Filter = "剧本文件 (*.txt,*.rtf)|*.txt;*.rtf";
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                programPath = openFileDialog.FileName.Replace(openFileDialog.SafeFileName, "");
                string doublecheckFileType = Path.GetExtension(openFileDialog.FileName);
                // The extension and name come from splitting on dots. Example: "act.1.txt" gives
                // type "txt" and program name "act".
                string fileType = doublecheckFileType.Split('.')[1];
                string checkProgramName = openFileDialog.SafeFileName.Split('.')[0].Trim();

                Program program = programHelper.SearchByProgramName(checkProgramName);
                // Only a name that is not already stored is imported. A duplicate only sets the
                // status text.
                if (program.Id == 0 && program.ProgramName == null)
                {
                    // A null encoding means the file's encoding was not recognised, and nothing
                    // has been written yet at this point.
                    Encoding encoding = EncodingType.GetType(openFileDialog.FileName);
                    if (encoding == null)
                    {
                        MessageBox.Show("控制卡不支持此字库文件类型");
                        return;
                    }
                    program = new Program();
                    program.ProgramName = checkProgramName;
                    programHelper.InsertProgram(program);
                    StreamReader file = new StreamReader(openFileDialog.FileName, encoding);
                    string FileContent = file.ReadToEnd();
                    file.Close();
                    // Splitting on CR and LF separately turns CRLF into an empty entry, and the
                    // trimmed empty check below drops it.
                    IList<string> read = FileContent.Split('\r', '\n');
                    int index = 1;
                    IList<Script> scripts = new List<Script>();


                    foreach (string readLine in read)
                    {
                        string line = readLine.Trim();
                        if (String.IsNullOrEmpty(line))
                        {
                            continue;
                        }

                        // Each trimmed line is cut to 32 characters, then split by
                        // ProgramCotent.Cotents using the screen width and font width, or 256 and
                        // 32 without a screen. PlayIndex runs on across all pieces.
                        string Contentstring = line.Length > 32 ? line.Substring(0, 32) : line;
                        IList<string> listStr = new List<string>();
                        if (SelectedScreen != null)
                        {
                            listStr = ProgramCotent.Cotents(Contentstring, SelectedScreen.Width, SelectedScreen.LibFontWidth);
                        }
                        else
                        {
                            listStr = ProgramCotent.Cotents(Contentstring, 256, 32);
                        }
                        foreach (string str in listStr)
                        {
                            Script script = new Script();
                            script.Program = program.Id;
                            script.ProgramName = checkProgramName;
                            script.PlayIndex = index;
                            script.ContentType = fileType;
                            script.ContentText = str;
                            script.ContentImage = null;
                            scripts.Add(script);
                            index++;
                        }

                    }
                    // A file with no text lines adds nothing to the list, so the program row
                    // inserted above is deleted again.
                    if (scripts.Count <= 0)
                    {
                        programHelper.DeleteProgram(program);
                        this.programList.SelectedIndex = this.programList.Items.Count - 1;
                        return;
                    }
                    // The new program is added last and selected, which loads its rows into the
                    // grid. No outline is created here.
                    programHelper.InsertScripts(scripts);
                    programList.Items.Add(program);
                    EditProgramBtn();
                    programList.SelectedIndex = programList.Items.Count - 1;
                }
                else
                {
                    this.statusLabel.Text = "该剧本已经存在";
                }
            }
        }

        /// <summary>
        /// 添加剧情简介
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddOutlines(object sender, EventArgs e)
        {
            // Replaces the highlighted program's outline with the text of a chosen file. The
            // outline folder is remembered separately from the script folder.
            Program program = SelectedScriptInfo;
            if (program == null)
            {
                MessageBox.Show("请选择要添加剧情简介的剧本!");
                return;
            }
            openFileDialog.InitialDirectory = String.IsNullOrEmpty(outlinePath) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : outlinePath;
            openFileDialog.Filter = "剧情简介文件 (*.txt,*.rtf)|*.txt;*.rtf";
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                outlinePath = openFileDialog.FileName.Replace(openFileDialog.SafeFileName, "");
                int oldIndex = programList.SelectedIndex;
                // The program and row positions are saved because LoadPrograms resets the
                // selection. They are restored after each reload below.
                int currentindex = FocusDisplayContentIndex;

                string doublecheckFileType = Path.GetExtension(openFileDialog.FileName);

                string fileType = doublecheckFileType.Split('.')[1];
                string checkProgramName = program.ProgramName;
                IList<Outline> Outlines = programHelper.SearchOutlineByProgram(program.Id);
                Encoding encoding = EncodingType.GetType(openFileDialog.FileName);
                if (encoding == null)
                {
                    MessageBox.Show("控制卡不支持此字库文件类型");
                    return;
                }

                StreamReader file = new StreamReader(openFileDialog.FileName, encoding);
                string FileContent = file.ReadToEnd();
                file.Close();
                IList<string> read = FileContent.Split('\r', '\n');
                Outline script = new Outline();
                script.Program = program.Id;
                script.ProgramName = checkProgramName;
                script.PlayIndex = 1;
                script.ContentType = fileType;
                script.ContentImage = null;
                // Non-empty entries are joined with a trailing space each. Lines holding only
                // spaces are kept, since they are not trimmed.
                foreach (string readLine in read)
                {
                    if (String.IsNullOrEmpty(readLine))
                    {
                        continue;
                    }
                    script.ContentText = script.ContentText + readLine + " ";
                }
                // A file without text deletes every stored outline of the program.
                if (script.ContentText == null)
                {
                    foreach (Outline thisone in Outlines ?? new List<Outline>())
                    {
                        Outline tempOut = thisone;
                        programHelper.DeleteOutline(tempOut);
                    }
                    this.LoadPrograms();
                    programList.SelectedIndex = oldIndex;
                    if (currentindex != -1)
                    {
                        scriptGrid.Rows[currentindex].Selected = true;
                    }
                    sendInterruptBtn.Enabled = false;
                }
                else
                {
                    // Text longer than 100 characters keeps its first 99. Example: 150 characters
                    // become 99.
                    if (script.ContentText.Length > 100)
                    {
                        script.ContentText = script.ContentText.Substring(0, 99);
                    }
                    // A null outline list means there is nothing to remove, so the new outline is
                    // simply inserted. Otherwise every old outline is deleted before the insert,
                    // leaving exactly one.
                    if (Outlines == null)
                    {
                        programHelper.InsertOutline(script);
                        this.LoadPrograms();
                        programList.SelectedIndex = oldIndex;
                        if (currentindex != -1)
                        {
                            scriptGrid.Rows[currentindex].Selected = true;
                        }
                    }
                    else
                    {
                        foreach (Outline thisone in Outlines)
                        {
                            Outline tempOut = thisone;
                            programHelper.DeleteOutline(tempOut);
                        }
                        programHelper.InsertOutline(script);
                        this.LoadPrograms();
                        programList.SelectedIndex = oldIndex;
                        if (currentindex != -1)
                        {
                            scriptGrid.Rows[currentindex].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 另存为响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveAsProgram(object sender, EventArgs e)
        {
            // Writes the highlighted program's scripts, one per line in GB2312, to
            // Scripts\<name>.<type of the first script> under the chosen folder, replacing any
            // file of that name. Outlines go to Scripts\Outlines with the same file name.
            Program program = SelectedScriptInfo;
            if (program == null)
            {
                MessageBox.Show("请选择要另存的剧本");
                return;
            }
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                IList<Script> scripts = programHelper.SearchScriptByProgram(program.Id);
                IList<Outline> Outlines = programHelper.SearchOutlineByProgram(program.Id);
                // A program without scripts is not saved at all, so its outline is not written
                // either.
                if (scripts == null || scripts.Count <= 0)
                {
                    MessageBox.Show(program.ProgramName + "为无效剧本，没有剧本内容，无法另存该剧本");
                    return;
                }
                string path = folderBrowserDialog.SelectedPath + "\\Scripts";
                Directory.CreateDirectory(path);
                using (StreamWriter file = new StreamWriter(path + "\\" + program.ProgramName + "." + scripts[0].ContentType, false, System.Text.Encoding.GetEncoding("GB2312")))
                {
                    foreach (Script script in scripts)
                    {
                        file.WriteLine(script.ContentText);
                        file.Flush();
                    }
                }
                if (Outlines != null)
                {
                    string outpath = path + "\\Outlines";
                    Directory.CreateDirectory(outpath);
                    using (StreamWriter file = new StreamWriter(outpath + "\\" + program.ProgramName + "." + scripts[0].ContentType, false, System.Text.Encoding.GetEncoding("GB2312")))
                    {
                        foreach (Outline Outline in Outlines)
                        {
                            file.WriteLine(Outline.ContentText);
                            file.Flush();
                        }
                    }
                }
                System.Windows.Forms.MessageBox.Show("另存剧本成功");
            }

        }
        private void OnImportProject(object sender, EventArgs e)
        {
            // After confirmation, copies the database files from the chosen folder into the
            // application folder, overwriting them, and reloads the program list. Any exception is
            // reported as a failed import.
            if (MessageBox.Show("该操作会覆盖当前所有的节目文件,确定要导入吗?", "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                folderBrowserDialog.ShowNewFolderButton = false;
                folderBrowserDialog.Description = "请选择导入文件夹";
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        string directory = folderBrowserDialog.SelectedPath;
                        CopyFiles(folderBrowserDialog.SelectedPath, Application.StartupPath, true, false);
                        LoadPrograms();
                        MessageBox.Show("导入成功!");
                    }
                    catch
                    {
                        MessageBox.Show("导入失败!");
                    }

                }
            }

        }
        /// <summary>
        /// Creates the folder when it does not exist. An existing folder is left as it is.
        /// </summary>
        public static void CreateDirectory(string targetDir)
        {
            DirectoryInfo targetfiles = new DirectoryInfo(targetDir);
            if (!targetfiles.Exists)
            {
                targetfiles.Create();
            }
        }
        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourceDir">源文件夹</param>
        /// <param name="targetDir">目标文件夹</param>
        /// <param name="overWrite">是否覆盖</param>
        /// <param name="copySubDir">是否递归拷贝子文件夹</param>
        public static void CopyFiles(string sourceDir, string targetDir, bool overWrite, bool copySubDir)
        {
            // Only files whose full path contains "sqlite" are copied. With overWrite, an existing
            // target has its attributes reset to Normal (clearing read-only) before being
            // replaced. Without it, existing targets are skipped.
            string[] files = Directory.GetFiles(sourceDir);
            foreach (string file in files)
            {
                if (!file.Contains("sqlite"))
                {
                    continue;
                }
                string tarFile = Path.Combine(targetDir, Path.GetFileName(file));
                if (File.Exists(tarFile))
                {
                    if (overWrite)
                    {
                        File.SetAttributes(tarFile, FileAttributes.Normal);
                        File.Copy(file, tarFile, overWrite);
                    }
                }
                else
                {
                    File.Copy(file, tarFile, overWrite);
                }
            }
            // Subfolders are copied recursively only when copySubDir is set, each into a
            // same-named folder created under the target.
            if (copySubDir)
            {
                string[] _directories = Directory.GetDirectories(sourceDir);
                foreach (string subDir in _directories)
                {
                    string mulSourceDir = subDir;
                    string mulTargetDir = Path.Combine(targetDir, subDir.Substring(subDir.LastIndexOf("\\") + 1));
                    if (!Directory.Exists(mulTargetDir)) Directory.CreateDirectory(mulTargetDir);
                    CopyFiles(mulSourceDir, mulTargetDir, overWrite, true);
                }
            }
        }

        /// <summary>
        /// Copies the application's database files to the chosen folder, overwriting existing ones,
        /// without subfolders.
        /// </summary>
        private void OnExprotProject(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "请选择导出路径";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                CopyFiles(Application.StartupPath, folderBrowserDialog.SelectedPath, true, false);
                MessageBox.Show("导出成功!");
            }
        }

        /// <summary>
        /// Opens the default remoter, sends the off command through TurnOff and closes it again.
        /// </summary>
        private void OnTurnOff(object sender, EventArgs e)
        {
            DeviceRemoter remoter = TorleTecDomain.GetDefaultRemoter();
            remoter.Open();
            TurnOff(remoter);
            remoter.Close();
        }
        /// <summary>
        /// Opens the default remoter, sends the on command through TurnOn and closes it again.
        /// </summary>
        private void OnTurnOn(object sender, EventArgs e)
        {
            DeviceRemoter remoter = TorleTecDomain.GetDefaultRemoter();
            remoter.Open();
            TurnOn(remoter);
            remoter.Close();
        }
        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container, which owns the context menu, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the events that drive this form: grid selection, double
        /// click and keys, program list value change, stored-list index change, Load and
        /// FormClosing. The grid column order matters: the content column is index 2, which code
        /// reads through Cells[2].
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowZMApp));
            this.scriptGrid = new System.Windows.Forms.DataGridView();
            this.screenNumColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.programColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.playIndexColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.programList = new System.Windows.Forms.CheckedListBox();
            this.toolMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inserScriptItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importScriptItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportScriptItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.importItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.exitItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scriptParamItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logoItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.brightnessItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sysmTimeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fontItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.fontManagerItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwareItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.resetSysmItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helperItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.newScriptBtn = new System.Windows.Forms.ToolStripButton();
            this.openBtn = new System.Windows.Forms.ToolStripButton();
            this.deleteBtn = new System.Windows.Forms.ToolStripButton();
            this.setMainCardBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.sendSreenDropDownBtn = new System.Windows.Forms.ToolStripDropDownButton();
            this.endThisSendBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.brightnessBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitBtn = new System.Windows.Forms.ToolStripButton();
            this.deletePageBtn = new System.Windows.Forms.Button();
            this.insertPageBtn = new System.Windows.Forms.Button();
            this.editPageBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.sendStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.sysTimeLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.existProgramList = new System.Windows.Forms.ListBox();
            this.existProgramContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lockItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horizontalGroup = new System.Windows.Forms.GroupBox();
            this.horizontalScreenDisplayContent = new ScreenDisplayView();
            this.verticalGroup = new System.Windows.Forms.GroupBox();
            this.verticalScreenDisplayContent = new ScreenDisplayView();
            this.readerScreenProgramBtn = new System.Windows.Forms.Button();
            this.sendInterruptBtn = new System.Windows.Forms.Button();
            this.contentText = new System.Windows.Forms.TextBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label5 = new System.Windows.Forms.Label();
            this.stuntTypeCmb = new System.Windows.Forms.ComboBox();
            this.movFateLabel = new System.Windows.Forms.Label();
            this.moveSpeedCmb = new System.Windows.Forms.ComboBox();
            this.displaySyncCheck = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.scriptGrid)).BeginInit();
            this.toolMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.existProgramContextMenu.SuspendLayout();
            this.horizontalGroup.SuspendLayout();
            this.verticalGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // scriptGrid
            // 
            this.scriptGrid.AllowUserToAddRows = false;
            this.scriptGrid.AllowUserToDeleteRows = false;
            this.scriptGrid.AllowUserToResizeColumns = false;
            this.scriptGrid.AllowUserToResizeRows = false;
            this.scriptGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scriptGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.scriptGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.scriptGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.scriptGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.screenNumColumn,
            this.programColumn,
            this.contentColumn,
            this.numColumn,
            this.playIndexColumn,
            this.Value});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.scriptGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.scriptGrid.Location = new System.Drawing.Point(173, 200);
            this.scriptGrid.MultiSelect = false;
            this.scriptGrid.Name = "scriptGrid";
            this.scriptGrid.ReadOnly = true;
            this.scriptGrid.RowHeadersVisible = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("SimSun", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.scriptGrid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.scriptGrid.RowTemplate.Height = 23;
            this.scriptGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.scriptGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.scriptGrid.Size = new System.Drawing.Size(549, 441);
            this.scriptGrid.TabIndex = 8;
            this.scriptGrid.SelectionChanged += new System.EventHandler(this.OnScriptSelectionChanged);
            this.scriptGrid.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.scriptGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // screenNumColumn
            // 
            this.screenNumColumn.DataPropertyName = "PlayContentNum";
            this.screenNumColumn.Frozen = true;
            this.screenNumColumn.HeaderText = "  幕号";
            this.screenNumColumn.Name = "screenNumColumn";
            this.screenNumColumn.ReadOnly = true;
            // 
            // programColumn
            // 
            this.programColumn.DataPropertyName = "ScriptName";
            this.programColumn.Frozen = true;
            this.programColumn.HeaderText = "剧本名";
            this.programColumn.Name = "programColumn";
            this.programColumn.ReadOnly = true;
            this.programColumn.Visible = false;
            // 
            // contentColumn
            // 
            this.contentColumn.DataPropertyName = "ScriptContent";
            this.contentColumn.Frozen = true;
            this.contentColumn.HeaderText = "内容";
            this.contentColumn.Name = "contentColumn";
            this.contentColumn.ReadOnly = true;
            this.contentColumn.Width = 448;
            // 
            // numColumn
            // 
            this.numColumn.DataPropertyName = "ScriptId";
            this.numColumn.Frozen = true;
            this.numColumn.HeaderText = "编号";
            this.numColumn.Name = "numColumn";
            this.numColumn.ReadOnly = true;
            this.numColumn.Visible = false;
            this.numColumn.Width = 5;
            // 
            // playIndexColumn
            // 
            this.playIndexColumn.DataPropertyName = "PlayIndex";
            this.playIndexColumn.Frozen = true;
            this.playIndexColumn.HeaderText = "播放ID";
            this.playIndexColumn.Name = "playIndexColumn";
            this.playIndexColumn.ReadOnly = true;
            this.playIndexColumn.Visible = false;
            this.playIndexColumn.Width = 5;
            // 
            // Value
            // 
            this.Value.Frozen = true;
            this.Value.HeaderText = "";
            this.Value.Name = "Value";
            this.Value.ReadOnly = true;
            this.Value.Visible = false;
            // 
            // programList
            // 
            this.programList.CheckOnClick = true;
            this.programList.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.programList.FormattingEnabled = true;
            this.programList.HorizontalScrollbar = true;
            this.programList.Location = new System.Drawing.Point(10, 80);
            this.programList.Name = "programList";
            this.programList.Size = new System.Drawing.Size(157, 292);
            this.programList.TabIndex = 13;
            this.programList.ThreeDCheckBoxes = true;
            this.programList.SelectedValueChanged += new System.EventHandler(this.OnSelectedIndexChange);
            // 
            // toolMenuStrip
            // 
            this.toolMenuStrip.BackColor = System.Drawing.Color.Transparent;
            this.toolMenuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileItem,
            this.setItem,
            this.helperItem});
            this.toolMenuStrip.Location = new System.Drawing.Point(2, 0);
            this.toolMenuStrip.Name = "toolMenuStrip";
            this.toolMenuStrip.Size = new System.Drawing.Size(131, 24);
            this.toolMenuStrip.TabIndex = 4;
            this.toolMenuStrip.Text = "Tool Menu Strip";
            // 
            // fileItem
            // 
            this.fileItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inserScriptItem,
            this.importScriptItem,
            this.exportScriptItem,
            this.toolStripSeparator11,
            this.importItem,
            this.exportItem,
            this.toolStripSeparator12,
            this.exitItem});
            this.fileItem.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.fileItem.Name = "fileItem";
            this.fileItem.Size = new System.Drawing.Size(41, 20);
            this.fileItem.Text = "文件";
            // 
            // inserScriptItem
            // 
            this.inserScriptItem.Image = global::TorleTec.Properties.Resources.add_script;
            this.inserScriptItem.Name = "inserScriptItem";
            this.inserScriptItem.Size = new System.Drawing.Size(142, 22);
            this.inserScriptItem.Text = "新建剧本";
            this.inserScriptItem.Click += new System.EventHandler(this.OnInsertProgram);
            // 
            // importScriptItem
            // 
            this.importScriptItem.Image = global::TorleTec.Properties.Resources.open_script;
            this.importScriptItem.Name = "importScriptItem";
            this.importScriptItem.Size = new System.Drawing.Size(142, 22);
            this.importScriptItem.Text = "添加剧本";
            this.importScriptItem.Click += new System.EventHandler(this.OnOpenProgram);
            // 
            // exportScriptItem
            // 
            this.exportScriptItem.Image = global::TorleTec.Properties.Resources.saveAs_script;
            this.exportScriptItem.Name = "exportScriptItem";
            this.exportScriptItem.Size = new System.Drawing.Size(142, 22);
            this.exportScriptItem.Text = "另存剧本";
            this.exportScriptItem.Click += new System.EventHandler(this.OnSaveAsProgram);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(139, 6);
            // 
            // importItem
            // 
            this.importItem.Image = global::TorleTec.Properties.Resources.import_play;
            this.importItem.Name = "importItem";
            this.importItem.Size = new System.Drawing.Size(142, 22);
            this.importItem.Text = "导入工程文件";
            this.importItem.Click += new System.EventHandler(this.OnImportProject);
            // 
            // exportItem
            // 
            this.exportItem.Image = global::TorleTec.Properties.Resources.export_play;
            this.exportItem.Name = "exportItem";
            this.exportItem.Size = new System.Drawing.Size(142, 22);
            this.exportItem.Text = "导出工程文件";
            this.exportItem.Click += new System.EventHandler(this.OnExprotProject);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(139, 6);
            // 
            // exitItem
            // 
            this.exitItem.Image = global::TorleTec.Properties.Resources.exit;
            this.exitItem.Name = "exitItem";
            this.exitItem.Size = new System.Drawing.Size(142, 22);
            this.exitItem.Text = "退出";
            this.exitItem.Click += new System.EventHandler(this.OnExit);
            // 
            // setItem
            // 
            this.setItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scriptParamItem,
            this.logoItem,
            this.toolStripSeparator1,
            this.brightnessItem,
            this.sysmTimeItem,
            this.fontItem,
            this.toolStripSeparator2,
            this.fontManagerItem,
            this.firmwareItem,
            this.toolStripSeparator3,
            this.resetSysmItem});
            this.setItem.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.setItem.Name = "setItem";
            this.setItem.Size = new System.Drawing.Size(41, 20);
            this.setItem.Text = "设置";
            // 
            // scriptParamItem
            // 
            this.scriptParamItem.Name = "scriptParamItem";
            this.scriptParamItem.Size = new System.Drawing.Size(154, 22);
            this.scriptParamItem.Text = "设置屏参";
            this.scriptParamItem.Click += new System.EventHandler(this.OnSetScreenParam);
            // 
            // logoItem
            // 
            this.logoItem.Name = "logoItem";
            this.logoItem.Size = new System.Drawing.Size(154, 22);
            this.logoItem.Text = "设置欢迎词";
            this.logoItem.Click += new System.EventHandler(this.OnSetLogo);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(151, 6);
            // 
            // brightnessItem
            // 
            this.brightnessItem.Name = "brightnessItem";
            this.brightnessItem.Size = new System.Drawing.Size(154, 22);
            this.brightnessItem.Text = "亮度调节";
            this.brightnessItem.Click += new System.EventHandler(this.OnBrightness);
            // 
            // sysmTimeItem
            // 
            this.sysmTimeItem.Enabled = false;
            this.sysmTimeItem.Name = "sysmTimeItem";
            this.sysmTimeItem.Size = new System.Drawing.Size(154, 22);
            this.sysmTimeItem.Text = "系统校时";
            this.sysmTimeItem.Visible = false;
            this.sysmTimeItem.Click += new System.EventHandler(this.OnCheckSysTime);
            // 
            // fontItem
            // 
            this.fontItem.Name = "fontItem";
            this.fontItem.Size = new System.Drawing.Size(154, 22);
            this.fontItem.Text = "字体设置";
            this.fontItem.Visible = false;
            this.fontItem.Click += new System.EventHandler(this.OnSetFont);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(151, 6);
            // 
            // fontManagerItem
            // 
            this.fontManagerItem.Name = "fontManagerItem";
            this.fontManagerItem.Size = new System.Drawing.Size(154, 22);
            this.fontManagerItem.Text = "字库维护";
            this.fontManagerItem.Click += new System.EventHandler(this.OnLib);
            // 
            // firmwareItem
            // 
            this.firmwareItem.Name = "firmwareItem";
            this.firmwareItem.Size = new System.Drawing.Size(154, 22);
            this.firmwareItem.Text = "控制器程序维护";
            this.firmwareItem.Click += new System.EventHandler(this.OnFirmware);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(151, 6);
            // 
            // resetSysmItem
            // 
            this.resetSysmItem.Enabled = false;
            this.resetSysmItem.Name = "resetSysmItem";
            this.resetSysmItem.Size = new System.Drawing.Size(154, 22);
            this.resetSysmItem.Text = "系统复位";
            // 
            // helperItem
            // 
            this.helperItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutItem});
            this.helperItem.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.helperItem.Name = "helperItem";
            this.helperItem.Size = new System.Drawing.Size(41, 20);
            this.helperItem.Text = "帮助";
            // 
            // aboutItem
            // 
            this.aboutItem.Image = global::TorleTec.Properties.Resources.about;
            this.aboutItem.Name = "aboutItem";
            this.aboutItem.Size = new System.Drawing.Size(94, 22);
            this.aboutItem.Text = "关于";
            this.aboutItem.Click += new System.EventHandler(this.OnAbout);
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newScriptBtn,
            this.openBtn,
            this.deleteBtn,
            this.setMainCardBtn,
            this.toolStripSeparator8,
            this.sendSreenDropDownBtn,
            this.endThisSendBtn,
            this.toolStripSeparator9,
            this.brightnessBtn,
            this.toolStripSeparator4,
            this.exitBtn});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new System.Drawing.Point(0, 26);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(403, 35);
            this.toolStrip.TabIndex = 5;
            this.toolStrip.Text = "toolStrip";
            // 
            // newScriptBtn
            // 
            this.newScriptBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.newScriptBtn.Image = global::TorleTec.Properties.Resources.add_script;
            this.newScriptBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newScriptBtn.Name = "newScriptBtn";
            this.newScriptBtn.Size = new System.Drawing.Size(57, 32);
            this.newScriptBtn.Text = "新建剧本";
            this.newScriptBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.newScriptBtn.Click += new System.EventHandler(this.OnInsertProgram);
            // 
            // openBtn
            // 
            this.openBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.openBtn.Image = global::TorleTec.Properties.Resources.open_script;
            this.openBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openBtn.Name = "openBtn";
            this.openBtn.Size = new System.Drawing.Size(57, 32);
            this.openBtn.Text = "添加剧本";
            this.openBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.openBtn.Click += new System.EventHandler(this.OnOpenProgram);
            // 
            // deleteBtn
            // 
            this.deleteBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.deleteBtn.Image = global::TorleTec.Properties.Resources.delete_script;
            this.deleteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteBtn.Name = "deleteBtn";
            this.deleteBtn.Size = new System.Drawing.Size(57, 32);
            this.deleteBtn.Text = "删除剧本";
            this.deleteBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.deleteBtn.Click += new System.EventHandler(this.OnDeleteProgram);
            // 
            // setMainCardBtn
            // 
            this.setMainCardBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.setMainCardBtn.Image = global::TorleTec.Properties.Resources.main_card;
            this.setMainCardBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.setMainCardBtn.Name = "setMainCardBtn";
            this.setMainCardBtn.Size = new System.Drawing.Size(57, 32);
            this.setMainCardBtn.Text = "设置主卡";
            this.setMainCardBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.setMainCardBtn.Visible = false;
            this.setMainCardBtn.Click += new System.EventHandler(this.OnSetMainCard);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.MergeIndex = 1;
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 23);
            // 
            // sendSreenDropDownBtn
            // 
            this.sendSreenDropDownBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sendSreenDropDownBtn.Image = global::TorleTec.Properties.Resources.send_script;
            this.sendSreenDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sendSreenDropDownBtn.Name = "sendSreenDropDownBtn";
            this.sendSreenDropDownBtn.Size = new System.Drawing.Size(90, 32);
            this.sendSreenDropDownBtn.Text = "发送选中剧本";
            this.sendSreenDropDownBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // endThisSendBtn
            // 
            this.endThisSendBtn.Enabled = false;
            this.endThisSendBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.endThisSendBtn.Image = global::TorleTec.Properties.Resources.end_send_script;
            this.endThisSendBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.endThisSendBtn.Name = "endThisSendBtn";
            this.endThisSendBtn.Size = new System.Drawing.Size(57, 32);
            this.endThisSendBtn.Text = "停止发送";
            this.endThisSendBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.endThisSendBtn.Click += new System.EventHandler(this.OnCloseSend);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(6, 23);
            // 
            // brightnessBtn
            // 
            this.brightnessBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.brightnessBtn.Image = global::TorleTec.Properties.Resources.brightness_icon;
            this.brightnessBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.brightnessBtn.Name = "brightnessBtn";
            this.brightnessBtn.Size = new System.Drawing.Size(33, 32);
            this.brightnessBtn.Text = "调亮";
            this.brightnessBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.brightnessBtn.ToolTipText = "调节亮度";
            this.brightnessBtn.Click += new System.EventHandler(this.OnBrightness);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
            // 
            // exitBtn
            // 
            this.exitBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.exitBtn.Image = global::TorleTec.Properties.Resources.exit;
            this.exitBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(33, 32);
            this.exitBtn.Text = "退出";
            this.exitBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.exitBtn.ToolTipText = "退出软件";
            this.exitBtn.Click += new System.EventHandler(this.OnExit);
            // 
            // deletePageBtn
            // 
            this.deletePageBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.deletePageBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.deletePageBtn.Location = new System.Drawing.Point(610, 647);
            this.deletePageBtn.Name = "deletePageBtn";
            this.deletePageBtn.Size = new System.Drawing.Size(112, 23);
            this.deletePageBtn.TabIndex = 31;
            this.deletePageBtn.Text = "删除当前幕";
            this.deletePageBtn.UseVisualStyleBackColor = true;
            this.deletePageBtn.Click += new System.EventHandler(this.OnDeleteScript);
            // 
            // insertPageBtn
            // 
            this.insertPageBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.insertPageBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.insertPageBtn.Location = new System.Drawing.Point(169, 647);
            this.insertPageBtn.Name = "insertPageBtn";
            this.insertPageBtn.Size = new System.Drawing.Size(112, 23);
            this.insertPageBtn.TabIndex = 30;
            this.insertPageBtn.Text = "插入一幕";
            this.insertPageBtn.UseVisualStyleBackColor = true;
            this.insertPageBtn.Click += new System.EventHandler(this.OnInsertScript);
            // 
            // editPageBtn
            // 
            this.editPageBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.editPageBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.editPageBtn.Location = new System.Drawing.Point(391, 647);
            this.editPageBtn.Name = "editPageBtn";
            this.editPageBtn.Size = new System.Drawing.Size(112, 23);
            this.editPageBtn.TabIndex = 29;
            this.editPageBtn.Text = "修改当前幕";
            this.editPageBtn.UseVisualStyleBackColor = true;
            this.editPageBtn.Click += new System.EventHandler(this.OnEditScript);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(173, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 12);
            this.label1.TabIndex = 32;
            this.label1.Text = "临时信息(≤ 512个汉字)";
            // 
            // statusStrip
            // 
            this.statusStrip.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.statusProgressBar,
            this.sendStatusLabel,
            this.statusLabel,
            this.sysTimeLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 673);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(836, 22);
            this.statusStrip.TabIndex = 34;
            this.statusStrip.Text = "statusStrip";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(119, 17);
            this.toolStripStatusLabel1.Text = "[Space/Enter(翻页)]";
            this.toolStripStatusLabel1.ToolTipText = "[Space/Enter(翻页)]";
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new System.Drawing.Size(129, 17);
            this.statusProgressBar.Tag = "";
            this.statusProgressBar.Visible = false;
            // 
            // sendStatusLabel
            // 
            this.sendStatusLabel.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sendStatusLabel.Name = "sendStatusLabel";
            this.sendStatusLabel.Size = new System.Drawing.Size(351, 17);
            this.sendStatusLabel.Spring = true;
            this.sendStatusLabel.ToolTipText = "发送状态";
            // 
            // statusLabel
            // 
            this.statusLabel.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.statusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(351, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.statusLabel.ToolTipText = "通讯状态";
            // 
            // sysTimeLabel
            // 
            this.sysTimeLabel.Name = "sysTimeLabel";
            this.sysTimeLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Open Program";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(12, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 36;
            this.label2.Text = "剧本列表";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(8, 382);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 37;
            this.label3.Text = "屏幕已存剧本";
            // 
            // existProgramList
            // 
            this.existProgramList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.existProgramList.ContextMenuStrip = this.existProgramContextMenu;
            this.existProgramList.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.existProgramList.FormattingEnabled = true;
            this.existProgramList.HorizontalScrollbar = true;
            this.existProgramList.ItemHeight = 12;
            this.existProgramList.Location = new System.Drawing.Point(10, 397);
            this.existProgramList.Name = "existProgramList";
            this.existProgramList.Size = new System.Drawing.Size(157, 244);
            this.existProgramList.TabIndex = 38;
            this.existProgramList.SelectedIndexChanged += new System.EventHandler(this.OnExistSelectedChange);
            // 
            // existProgramContextMenu
            // 
            this.existProgramContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockItem,
            this.toolStripSeparator5,
            this.deleteItem});
            this.existProgramContextMenu.Name = "existProgramContextMenu";
            this.existProgramContextMenu.Size = new System.Drawing.Size(125, 54);
            // 
            // lockItem
            // 
            this.lockItem.Enabled = false;
            this.lockItem.Name = "lockItem";
            this.lockItem.Size = new System.Drawing.Size(124, 22);
            this.lockItem.Text = "选定剧本";
            this.lockItem.Visible = false;
            this.lockItem.Click += new System.EventHandler(this.OnLock);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(121, 6);
            this.toolStripSeparator5.Visible = false;
            // 
            // deleteItem
            // 
            this.deleteItem.Enabled = false;
            this.deleteItem.Name = "deleteItem";
            this.deleteItem.Size = new System.Drawing.Size(124, 22);
            this.deleteItem.Text = "删除剧本";
            this.deleteItem.Click += new System.EventHandler(this.OnDeleteWriteMessage);
            // 
            // horizontalGroup
            // 
            this.horizontalGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.horizontalGroup.Controls.Add(this.horizontalScreenDisplayContent);
            this.horizontalGroup.Location = new System.Drawing.Point(175, 65);
            this.horizontalGroup.Name = "horizontalGroup";
            this.horizontalGroup.Size = new System.Drawing.Size(650, 90);
            this.horizontalGroup.TabIndex = 43;
            this.horizontalGroup.TabStop = false;
            // 
            // horizontalScreenDisplayContent
            // 
            this.horizontalScreenDisplayContent.Location = new System.Drawing.Point(6, 15);
            this.horizontalScreenDisplayContent.Name = "horizontalScreenDisplayContent";
            this.horizontalScreenDisplayContent.Size = new System.Drawing.Size(642, 69);
            this.horizontalScreenDisplayContent.TabIndex = 0;
            // 
            // verticalGroup
            // 
            this.verticalGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.verticalGroup.Controls.Add(this.verticalScreenDisplayContent);
            this.verticalGroup.Location = new System.Drawing.Point(728, 196);
            this.verticalGroup.Name = "verticalGroup";
            this.verticalGroup.Size = new System.Drawing.Size(98, 445);
            this.verticalGroup.TabIndex = 44;
            this.verticalGroup.TabStop = false;
            // 
            // verticalScreenDisplayContent
            // 
            this.verticalScreenDisplayContent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.verticalScreenDisplayContent.Location = new System.Drawing.Point(5, 11);
            this.verticalScreenDisplayContent.Name = "verticalScreenDisplayContent";
            this.verticalScreenDisplayContent.Size = new System.Drawing.Size(86, 428);
            this.verticalScreenDisplayContent.TabIndex = 0;
            // 
            // readerScreenProgramBtn
            // 
            this.readerScreenProgramBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.readerScreenProgramBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.readerScreenProgramBtn.Location = new System.Drawing.Point(10, 647);
            this.readerScreenProgramBtn.Name = "readerScreenProgramBtn";
            this.readerScreenProgramBtn.Size = new System.Drawing.Size(95, 23);
            this.readerScreenProgramBtn.TabIndex = 45;
            this.readerScreenProgramBtn.Text = "读取屏幕剧本";
            this.readerScreenProgramBtn.UseVisualStyleBackColor = true;
            this.readerScreenProgramBtn.Click += new System.EventHandler(this.OnReaderScreenProgram);
            // 
            // sendInterruptBtn
            // 
            this.sendInterruptBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sendInterruptBtn.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.sendInterruptBtn.Location = new System.Drawing.Point(622, 171);
            this.sendInterruptBtn.Name = "sendInterruptBtn";
            this.sendInterruptBtn.Size = new System.Drawing.Size(96, 23);
            this.sendInterruptBtn.TabIndex = 49;
            this.sendInterruptBtn.Text = "发送临时信息";
            this.sendInterruptBtn.UseVisualStyleBackColor = true;
            this.sendInterruptBtn.Click += new System.EventHandler(this.OnSendInterrupt);
            // 
            // contentText
            // 
            this.contentText.Location = new System.Drawing.Point(173, 173);
            this.contentText.MaxLength = 512;
            this.contentText.Name = "contentText";
            this.contentText.Size = new System.Drawing.Size(211, 21);
            this.contentText.TabIndex = 50;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(505, 158);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 54;
            this.label5.Text = "显示方式";
            // 
            // stuntTypeCmb
            // 
            this.stuntTypeCmb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.stuntTypeCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stuntTypeCmb.Enabled = false;
            this.stuntTypeCmb.FormattingEnabled = true;
            this.stuntTypeCmb.Items.AddRange(new object[] {
            "静止显示",
            "快速打出",
            "向上移动",
            "向下移动",
            "连续移动",
            "向右移动"});
            this.stuntTypeCmb.Location = new System.Drawing.Point(507, 173);
            this.stuntTypeCmb.Name = "stuntTypeCmb";
            this.stuntTypeCmb.Size = new System.Drawing.Size(111, 20);
            this.stuntTypeCmb.TabIndex = 51;
            // 
            // movFateLabel
            // 
            this.movFateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.movFateLabel.AutoSize = true;
            this.movFateLabel.Location = new System.Drawing.Point(388, 158);
            this.movFateLabel.Name = "movFateLabel";
            this.movFateLabel.Size = new System.Drawing.Size(101, 12);
            this.movFateLabel.TabIndex = 52;
            this.movFateLabel.Text = "移动速度 (点/秒)";
            // 
            // moveSpeedCmb
            // 
            this.moveSpeedCmb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.moveSpeedCmb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            this.moveSpeedCmb.Location = new System.Drawing.Point(390, 173);
            this.moveSpeedCmb.Name = "moveSpeedCmb";
            this.moveSpeedCmb.Size = new System.Drawing.Size(111, 20);
            this.moveSpeedCmb.TabIndex = 55;
            // 
            // displaySyncCheck
            // 
            this.displaySyncCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.displaySyncCheck.AutoSize = true;
            this.displaySyncCheck.Location = new System.Drawing.Point(728, 175);
            this.displaySyncCheck.Name = "displaySyncCheck";
            this.displaySyncCheck.Size = new System.Drawing.Size(96, 16);
            this.displaySyncCheck.TabIndex = 56;
            this.displaySyncCheck.Text = "唱词同步显示";
            this.displaySyncCheck.UseVisualStyleBackColor = true;
            this.displaySyncCheck.CheckedChanged += new System.EventHandler(this.OnCheckChange);
            // 
            // ShowZMApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(836, 695);
            this.Controls.Add(this.displaySyncCheck);
            this.Controls.Add(this.moveSpeedCmb);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.stuntTypeCmb);
            this.Controls.Add(this.movFateLabel);
            this.Controls.Add(this.contentText);
            this.Controls.Add(this.sendInterruptBtn);
            this.Controls.Add(this.verticalGroup);
            this.Controls.Add(this.horizontalGroup);
            this.Controls.Add(this.readerScreenProgramBtn);
            this.Controls.Add(this.existProgramList);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.deletePageBtn);
            this.Controls.Add(this.insertPageBtn);
            this.Controls.Add(this.editPageBtn);
            this.Controls.Add(this.toolMenuStrip);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.scriptGrid);
            this.Controls.Add(this.programList);
            this.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ShowZMApp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TorleTec 2013舞台字幕编辑软件";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.scriptGrid)).EndInit();
            this.toolMenuStrip.ResumeLayout(false);
            this.toolMenuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.existProgramContextMenu.ResumeLayout(false);
            this.horizontalGroup.ResumeLayout(false);
            this.verticalGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Read-only, full-row selection with one row at most, bound to dis through each column's
        /// data property name.
        /// </summary>
        private System.Windows.Forms.DataGridView scriptGrid;
        /// <summary>
        /// Check-on-click list: the checked programs are the ones sent, and the highlighted one is
        /// the one shown in the grid.
        /// </summary>
        private System.Windows.Forms.CheckedListBox programList;
        private System.Windows.Forms.MenuStrip toolMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileItem;
        private System.Windows.Forms.ToolStripMenuItem inserScriptItem;
        private System.Windows.Forms.ToolStripMenuItem importScriptItem;
        private System.Windows.Forms.ToolStripMenuItem exportScriptItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem importItem;
        private System.Windows.Forms.ToolStripMenuItem exportItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem exitItem;
        private System.Windows.Forms.ToolStripMenuItem setItem;
        private System.Windows.Forms.ToolStripMenuItem scriptParamItem;
        private System.Windows.Forms.ToolStripMenuItem logoItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem brightnessItem;
        private System.Windows.Forms.ToolStripMenuItem sysmTimeItem;
        private System.Windows.Forms.ToolStripMenuItem fontItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem firmwareItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem resetSysmItem;
        private System.Windows.Forms.ToolStripMenuItem helperItem;
        private System.Windows.Forms.ToolStripMenuItem aboutItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton newScriptBtn;
        private System.Windows.Forms.ToolStripButton openBtn;
        private System.Windows.Forms.ToolStripButton deleteBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton exitBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.Button deletePageBtn;
        private System.Windows.Forms.Button insertPageBtn;
        private System.Windows.Forms.Button editPageBtn;
        private System.Windows.Forms.ToolStripButton brightnessBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.StatusStrip statusStrip;
        /// <summary>
        /// Shows the result of each device command, while sendStatusLabel shows download progress.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel sysTimeLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Entries are ExistProgram objects rebuilt by LoadProgramList, and their context menu
        /// holds the lock and delete items.
        /// </summary>
        private System.Windows.Forms.ListBox existProgramList;
        /// <summary>
        /// Uses the default 0 to 100 range, which ReportProgress writes into. It is visible only
        /// while a send runs.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar statusProgressBar;
        private System.Windows.Forms.ContextMenuStrip existProgramContextMenu;
        /// <summary>
        /// Hidden in the layout, but its Enabled state and text are still kept up to date by the
        /// stored-list handlers and OnLock.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem lockItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem deleteItem;
        private System.Windows.Forms.GroupBox horizontalGroup;
        private System.Windows.Forms.GroupBox verticalGroup;
        /// <summary>
        /// Disabled until OnSendScript starts a send, and disabled again on failure or completion.
        /// </summary>
        private System.Windows.Forms.ToolStripButton endThisSendBtn;
        private System.Windows.Forms.Button readerScreenProgramBtn;
        private System.Windows.Forms.ToolStripStatusLabel sendStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem fontManagerItem;
        private System.Windows.Forms.Button sendInterruptBtn;
        /// <summary>
        /// Limited to 512 characters. Its text is both sent and stored as the temporary message.
        /// </summary>
        private System.Windows.Forms.TextBox contentText;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Preview views sized by BindingScreen and drawn by BindPictrue, one per screen
        /// orientation.
        /// </summary>
        private ScreenDisplayView verticalScreenDisplayContent;
        private ScreenDisplayView horizontalScreenDisplayContent;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Disabled in the layout, so its index stays at the value the constructor set, and
        /// OnSendInterrupt sends that index as the effect code.
        /// </summary>
        private System.Windows.Forms.ComboBox stuntTypeCmb;
        private System.Windows.Forms.Label movFateLabel;
        /// <summary>
        /// Its entries are built at run time by AddScreenMenuItem, one per known screen.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton sendSreenDropDownBtn;
        private System.Windows.Forms.ToolStripButton setMainCardBtn;
        private System.Windows.Forms.DataGridViewTextBoxColumn screenNumColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn programColumn;
        /// <summary>
        /// Bound to ScriptContent. Its position, index 2, is what EditProgram and
        /// SearchDisplayContents read.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn contentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn playIndexColumn;
        /// <summary>
        /// Hidden column with no data property.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        /// <summary>
        /// Its displayed strings are the keys looked up in MoveSpeed.MOVE_SPEED_CODES.
        /// </summary>
        private System.Windows.Forms.ComboBox moveSpeedCmb;
        /// <summary>
        /// Changes to it are copied into displaySync by OnCheckChange.
        /// </summary>
        private System.Windows.Forms.CheckBox displaySyncCheck;

        #endregion

    }
}
