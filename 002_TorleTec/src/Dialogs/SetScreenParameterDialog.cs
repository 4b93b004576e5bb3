/*
 * Keeps a table of screens, each with a name, byte screen id, size, direction, a scan setting from
 * the LSC library and a remembered serial port, and exchanges parameters with a controller. The
 * constructor loads the library grouped by scan mode, fills the lists and shows default parameters
 * before binding stored screens; selecting a screen fills the fields. Add, update and delete write
 * through ScreenHelper, then rebuild the list. Send and read run on a worker thread while
 * SetSending locks the buttons and OnClose refuses to close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.Message;
using TorleTec.Message.Files;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Dialogs
{
    /// <summary>
    /// Creates, changes and deletes the stored screens, sends a screen's parameters to its
    /// controller as C001 with its scan setting as S001, and reads C001 back. SCREEN_INFOS and
    /// SCREEN_COM are kept current for the rest of the program.
    /// </summary>
    public class SetScreenParameterDialog : Form
    {
        /// <summary>
        /// The LSC library, beside the executable.
        /// </summary>
        public const string LSC_FILE = "Lsc\\ZM.lsc";

        private HelperCenter domain = TorleTecDomain.GetHelperCenter();
        private ScreenHelper screenHelper;
        /// <summary>
        /// Library entries keyed by scan mode; scanModes lists the same keys in one fixed order, so
        /// scanModeCmb index i stands for scanModes[i].
        /// </summary>
        private IDictionary<byte, List<LscFile>> lscGroups;
        private IList<byte> scanModes;
        /// <summary>
        /// True from the start of a send or read until the worker's Invoke calls SetSending(false).
        /// </summary>
        private bool sending;

        public SetScreenParameterDialog()
        {
            this.InitializeComponent();
            this.screenHelper = this.domain.CreateScreenHelper();
            var lscHelper = new LscFileHelper();
            this.lscGroups = lscHelper.GroupByScanType(lscHelper.ReadLrcFiles(LSC_FILE));
            // Copying the keys fixes their order for the life of the dialog, keeping combo indexes
            // valid.
            this.scanModes = this.lscGroups.Keys.ToList();
            foreach (var mode in this.scanModes)
            {
                this.scanModeCmb.Items.Add("1/" + mode + "扫");
            }
            // This fires OnScanModeChange, which fills lscCmb; the library must yield at least one
            // mode, as index 0 of an empty list throws.
            this.scanModeCmb.SelectedIndex = 0;
            this.portCmb.Items.AddRange(SerialPort.GetPortNames());
            // With no remembered port FirstOrDefault gives null and no port is selected.
            this.portCmb.SelectedItem = TorleTecDomain.SCREEN_COM.Values.FirstOrDefault();
            // Defaults go in before BindScreens, so a selected stored screen replaces only name,
            // id, size, direction, scan setting and port, while color, baud rate, OE, DA, row
            // order and frequency keep the defaults.
            this.ShowParameter(new ControlParameterFile());
            this.BindScreens(null);
        }

        /// <summary>
        /// True for the direct connection: the controller is then addressed as screen id 0.
        /// </summary>
        public bool ConnModelSuper { get; set; }

        /// <summary>
        /// True once parameters were sent.
        /// </summary>
        public bool SetPrameterResult { get; private set; }

        private Screen SelectedScreen
        {
            get { return (Screen)this.screenList.SelectedItem; }
        }

        private LscFile SelectedLscFile
        {
            get { return (LscFile)this.lscCmb.SelectedItem; }
        }

        /// <summary>
        /// The stored screen's size, direction and id in a parameter file with the default
        /// settings.
        /// </summary>
        public static ControlParameterFile CreateParameterFile(Screen screen)
        {
            // Horizontal 0 in the record becomes true, matching direction index 0; ScreenId is cut
            // to a byte, so 300 would become 44.
            return new ControlParameterFile
            {
                ScreenWith = screen.Width,
                ScreenHeight = screen.Height,
                Horizontal = screen.Horizontal == 0,
                ScreenID = (byte)screen.ScreenId
            };
        }

        /// <summary>
        /// DecodeMode 0 becomes Decoder true, and ConTableLength is the table's length cast to
        /// byte, so 260 entries would be recorded as 4.
        /// </summary>
        public static ScanningFile CreateScanningFile(LscFile lsc)
        {
            return new ScanningFile
            {
                ScanMode = lsc.ScanMode,
                RowsPerChannel = lsc.RowsPerChannel,
                Decoder = lsc.DecodeMode == 0,
                UMode = lsc.UMode,
                ColFloadMode = lsc.ColFloadMode,
                UnitWidth = lsc.UnitWidth,
                UnitHeight = lsc.UnitHeight,
                Reverse = lsc.Reverse,
                ConTableLength = (byte)lsc.ConTableData.Length,
                ConTableData = lsc.ConTableData
            };
        }

        /// <summary>
        /// Uses one open connection for both files; &amp;&amp; sends the scanning file only after
        /// the parameter download reports success, so the result is true only when both did.
        /// </summary>
        public static bool SendParameter(DeviceRemoter remoter, byte screenId, ControlParameterFile parameter, ScanningFile scanning, ZmFileWriterEventHandler progress)
        {
            remoter.Open();
            var writer = new ZmFileWriter(remoter);
            writer.ReportProgress += progress;
            var ok = writer.Download(screenId, parameter, true) && writer.Download(screenId, scanning, true);
            remoter.Close();
            return ok;
        }

        /// <summary>
        /// Rebuilds the list from the table, refreshes SCREEN_INFOS and selects the screen with
        /// the given row id, or the first one.
        /// </summary>
        private void BindScreens(int? id)
        {
            // Re-reading every row keeps the shared SCREEN_INFOS in step with the store after each
            // change.
            TorleTecDomain.SCREEN_INFOS = this.screenHelper.SearchAll();
            this.screenList.Items.Clear();
            foreach (var screen in TorleTecDomain.SCREEN_INFOS)
            {
                this.screenList.Items.Add(screen);
                // id is the row id, not the screen id; a null id never equals an int, so
                // BindScreens(null) falls back to the first row.
                if (screen.Id == id)
                    this.screenList.SelectedItem = screen;
            }
            // Selecting raises OnScreenChange, which fills the fields and the id list.
            if (this.screenList.SelectedIndex < 0 && this.screenList.Items.Count > 0)
                this.screenList.SelectedIndex = 0;
            if (this.screenList.Items.Count == 0)
                this.BindScreenIds(null);
        }

        /// <summary>
        /// Replaces the id choices with what AvailableIds returns and selects the first; an empty
        /// result makes index 0 throw.
        /// </summary>
        private void BindScreenIds(byte? selected)
        {
            this.screenIdCmb.Items.Clear();
            foreach (var id in this.screenHelper.AvailableIds(10, selected))
            {
                this.screenIdCmb.Items.Add(id);
            }
            this.screenIdCmb.SelectedIndex = 0;
        }

        private void OnScreenChange(object sender, EventArgs e)
        {
            var screen = this.SelectedScreen;
            if (screen == null)
                return;
            this.nameText.Text = screen.Name;
            this.BindScreenIds((byte)screen.ScreenId);
            // Value throws outside the 8 to 4096 range set in InitializeComponent.
            this.widthNumeric.Value = screen.Width;
            this.heightNumeric.Value = screen.Height;
            this.directionCmb.SelectedIndex = screen.Horizontal == 0 ? 0 : 1;
            var lsc = this.screenHelper.SearchLscByScreenId(screen.ScreenId);
            // The stored scan setting is restored only when the library still has its mode;
            // otherwise both combos keep their choice.
            if (lsc != null && this.scanModes.Contains((byte)lsc.ScnaModeNum))
            {
                // Changing the mode first lets OnScanModeChange refill lscCmb with that group
                // before the matching entry is selected; if no entry has the stored key, the
                // selection is cleared.
                this.scanModeCmb.SelectedIndex = this.scanModes.IndexOf((byte)lsc.ScnaModeNum);
                this.lscCmb.SelectedItem = this.lscGroups[(byte)lsc.ScnaModeNum].FirstOrDefault(f => f.Key == lsc.LscKey);
            }
            string port;
            if (TorleTecDomain.SCREEN_COM.TryGetValue(screen.ScreenId, out port))
                this.portCmb.SelectedItem = port;
        }

        private void OnScanModeChange(object sender, EventArgs e)
        {
            this.lscCmb.Items.Clear();
            foreach (var lsc in this.lscGroups[this.scanModes[this.scanModeCmb.SelectedIndex]])
            {
                this.lscCmb.Items.Add(lsc);
            }
            this.lscCmb.SelectedIndex = 0;
        }

        /// <summary>
        /// Shows a parameter file's values: the defaults at start, the controller's after a read.
        /// </summary>
        private void ShowParameter(ControlParameterFile parameter)
        {
            this.widthNumeric.Value = parameter.ScreenWith;
            this.heightNumeric.Value = parameter.ScreenHeight;
            this.directionCmb.SelectedIndex = parameter.Horizontal ? 0 : 1;
            // A read may return an id the helper did not offer, so it is appended; Contains
            // compares boxed bytes by value.
            if (!this.screenIdCmb.Items.Contains(parameter.ScreenID))
                this.screenIdCmb.Items.Add(parameter.ScreenID);
            this.screenIdCmb.SelectedItem = parameter.ScreenID;
            // Color is a bit value: 1, 2 and 4 select indexes 0, 1 and 2, the inverse of 1 <<
            // index in OnSend.
            this.colorCmb.SelectedIndex = parameter.Color == 4 ? 2 : parameter.Color - 1;
            // Baudrate counts from 1 over 1200, 9600, 57600 and 115200, so 3 selects 57600; OnSend
            // adds the 1 back.
            this.baudrateCmb.SelectedIndex = parameter.Baudrate - 1;
            // OE, DA, RowOrder and FreqPar are list indexes as they stand, and OnSend writes
            // indexes back unchanged; a value beyond a list's length throws.
            this.oeCmb.SelectedIndex = parameter.OE;
            this.daCmb.SelectedIndex = parameter.DA;
            this.rowOrderCmb.SelectedIndex = parameter.RowOrder;
            this.freqCmb.SelectedIndex = parameter.FreqPar;
        }

        /// <summary>
        /// Takes the form's values into the screen record; false when the name is missing.
        /// </summary>
        private bool FillScreen(Screen screen)
        {
            if (string.IsNullOrEmpty(this.nameText.Text.Trim()))
            {
                MessageBox.Show(this, "请输入屏幕名称!", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            screen.Name = this.nameText.Text.Trim();
            // Every item in screenIdCmb must be a boxed byte, since this unboxing cast throws on
            // any other type.
            screen.ScreenId = (byte)this.screenIdCmb.SelectedItem;
            screen.Width = (int)this.widthNumeric.Value;
            screen.Height = (int)this.heightNumeric.Value;
            screen.Horizontal = this.directionCmb.SelectedIndex;
            return true;
        }

        /// <summary>
        /// Stores the scan setting chosen for the screen, replacing the one kept under its old id.
        /// </summary>
        private void SaveLsc(Screen screen, int oldScreenId)
        {
            var lscFile = this.SelectedLscFile;
            // Looked up by the old id because an update may change the screen id: if a screen
            // moves from 3 to 5, the row stored under 3 is rewritten with ScreenId 5.
            var lsc = this.screenHelper.SearchLscByScreenId(oldScreenId);
            var insert = lsc == null;
            lsc = lsc ?? new Lsc();
            lsc.ScreenId = screen.ScreenId;
            // ScnaMode keeps the shown text, such as "1/16扫", and ScnaModeNum the number
            // OnScreenChange looks up in scanModes.
            lsc.ScnaMode = this.scanModeCmb.Text;
            lsc.ScnaModeNum = lscFile.ScanMode;
            lsc.LscKey = lscFile.Key;
            lsc.LscDescription = lscFile.Description;
            if (insert)
                this.screenHelper.InsertLsc(lsc);
            else
                this.screenHelper.UpdateLsc(lsc);
            // The port follows the id: the entry under the old id is dropped and, only when a port
            // is chosen, stored under the new one.
            TorleTecDomain.SCREEN_COM.Remove(oldScreenId);
            if (this.portCmb.SelectedItem != null)
                TorleTecDomain.SCREEN_COM[screen.ScreenId] = (string)this.portCmb.SelectedItem;
        }

        private void OnAdd(object sender, EventArgs e)
        {
            var screen = new Screen { LibEncoding = "GB2312", LibFontWidth = 16, LibFontHeight = 16, LibFontStyle = "宋体" };
            if (!this.FillScreen(screen))
                return;
            if (this.screenHelper.SearchAll().Any(s => s.ScreenId == screen.ScreenId))
            {
                MessageBox.Show(this, "屏号" + screen.ScreenId + "已被使用!", "错误消息", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.screenHelper.Insert(screen);
            // The new id doubles as the old one, so a scan setting already stored under that id is
            // updated rather than a second inserted.
            this.SaveLsc(screen, screen.ScreenId);
            this.BindScreens(screen.Id);
            StatusMessage.Message = "新增屏幕" + screen.Name + "成功";
            this.statusLabel.Text = StatusMessage.Message;
        }

        private void OnUpdate(object sender, EventArgs e)
        {
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            // Captured before FillScreen writes the form into this same object, so SaveLsc can
            // still find the row under the old id.
            var oldScreenId = screen.ScreenId;
            if (!this.FillScreen(screen))
                return;
            this.screenHelper.Update(screen);
            this.SaveLsc(screen, oldScreenId);
            this.BindScreens(screen.Id);
            StatusMessage.Message = "修改屏幕" + screen.Name + "成功";
            this.statusLabel.Text = StatusMessage.Message;
        }

        private void OnDelete(object sender, EventArgs e)
        {
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            if (MessageBox.Show("确定要删除屏幕(" + screen.Name + ")?", "删除屏幕", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;
            var lsc = this.screenHelper.SearchLscByScreenId(screen.ScreenId);
            if (lsc != null)
                this.screenHelper.DeleteLsc(lsc);
            this.screenHelper.Delete(screen);
            TorleTecDomain.SCREEN_COM.Remove(screen.ScreenId);
            this.BindScreens(null);
            StatusMessage.Message = "删除屏幕" + screen.Name + "成功";
            this.statusLabel.Text = StatusMessage.Message;
        }

        /// <summary>
        /// Opens the chosen port as the default remoter; null when it cannot be used.
        /// </summary>
        private DeviceRemoter ConfigureRemoter()
        {
            if (this.portCmb.SelectedItem == null)
            {
                MessageBox.Show("请选择串口");
                return null;
            }
            // The chosen port goes to Configure before the default remoter is requested; a null
            // remoter is reported and returned so callers stop.
            TorleTecDomain.Configure((string)this.portCmb.SelectedItem);
            var remoter = TorleTecDomain.GetDefaultRemoter();
            if (remoter == null)
                MessageBox.Show("连接控制器失败, 请检查串口是否正确!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return remoter;
        }

        private void OnSend(object sender, EventArgs e)
        {
            var screen = this.SelectedScreen;
            if (screen == null)
            {
                MessageBox.Show("请选择屏幕");
                return;
            }
            var parameter = CreateParameterFile(screen);
            parameter.Color = (byte)(1 << this.colorCmb.SelectedIndex);
            parameter.Baudrate = (byte)(this.baudrateCmb.SelectedIndex + 1);
            parameter.OE = (byte)this.oeCmb.SelectedIndex;
            parameter.DA = (byte)this.daCmb.SelectedIndex;
            parameter.RowOrder = (byte)this.rowOrderCmb.SelectedIndex;
            parameter.FreqPar = (byte)this.freqCmb.SelectedIndex;
            // Everything the worker needs is read from the controls here, on the UI thread, before
            // it starts.
            var scanning = CreateScanningFile(this.SelectedLscFile);
            var remoter = this.ConfigureRemoter();
            if (remoter == null)
                return;
            TorleTecDomain.SCREEN_COM[screen.ScreenId] = (string)this.portCmb.SelectedItem;
            var screenId = this.ConnModelSuper ? (byte)0 : (byte)screen.ScreenId;
            this.SetSending(true);
            this.statusLabel.Text = "正在发送屏参，请稍候...";
            // Controls may only be touched from the UI thread, so the worker reports progress and
            // its end through Invoke.
            new Thread(() =>
            {
                var ok = SendParameter(remoter, screenId, parameter, scanning, this.OnProgressChanged);
                StatusMessage.Message = ok ? "发送屏参成功" : "发送屏参失败";
                // |= keeps the result true once any send in the dialog's life has succeeded, even
                // if a later one fails.
                this.SetPrameterResult |= ok;
                // Invoke waits until SetSending(false) has re-enabled the buttons and shown the
                // final message.
                this.Invoke(new Action<bool>(this.SetSending), false);
            }).Start();
        }

        private void OnRead(object sender, EventArgs e)
        {
            var remoter = this.ConfigureRemoter();
            if (remoter == null)
                return;
            var screenId = this.ConnModelSuper || this.SelectedScreen == null ? (byte)0 : (byte)this.SelectedScreen.ScreenId;
            this.SetSending(true);
            this.statusLabel.Text = "正在读取屏参，请稍候...";
            new Thread(() =>
            {
                remoter.Open();
                var parameter = new ZmFileReader(remoter).ReadControlParamterFile(screenId, "C001");
                StatusMessage.Message = parameter != null ? "读取屏参成功" : "读取屏参失败";
                this.Invoke(new Action(() =>
                {
                    if (parameter != null)
                        this.ShowParameter(parameter);
                    this.SetSending(false);
                }));
            }).Start();
        }

        /// <summary>
        /// Called by the writer for each progress step; Percent must stay within the bar's 0 to 100
        /// range, and Percent 40 ends the message in " 40%".
        /// </summary>
        private void OnProgressChanged(object writer, ZmFileWriterEventArgs args)
        {
            StatusMessage.Message = "发送" + args.Id + " " + args.Percent + "%";
            this.Invoke(new Action(() =>
            {
                this.statusLabel.Text = StatusMessage.Message;
                this.statusProgressBar.Value = args.Percent;
            }));
        }

        /// <summary>
        /// Must run on the UI thread; true locks add, update, delete, send and read and shows an
        /// emptied bar, false unlocks them and shows StatusMessage.Message. The close button stays
        /// enabled; OnClose guards it.
        /// </summary>
        private void SetSending(bool value)
        {
            this.sending = value;
            foreach (var button in new[] { this.addBtn, this.updateBtn, this.deleteBtn, this.sendBtn, this.readBtn })
                button.Enabled = !value;
            this.statusProgressBar.Visible = value;
            this.statusProgressBar.Value = 0;
            if (!value)
                this.statusLabel.Text = StatusMessage.Message;
        }

        private void OnClose(object sender, FormClosingEventArgs e)
        {
            if (this.sending)
            {
                MessageBox.Show("屏参发送未完成不能关闭窗口", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Cancelling keeps the form alive while a worker will still Invoke back into it.
                e.Cancel = true;
            }
        }

        private GroupBox groupBox1;
        private ListBox screenList;
        private GroupBox paramGroup;
        private TextBox nameText;
        private ComboBox screenIdCmb;
        private NumericUpDown widthNumeric;
        private NumericUpDown heightNumeric;
        private ComboBox directionCmb;
        private ComboBox colorCmb;
        private ComboBox baudrateCmb;
        private ComboBox oeCmb;
        private ComboBox daCmb;
        private ComboBox rowOrderCmb;
        private ComboBox freqCmb;
        private ComboBox scanModeCmb;
        private ComboBox lscCmb;
        private ComboBox portCmb;
        private Button addBtn;
        private Button updateBtn;
        private Button deleteBtn;
        private Button sendBtn;
        private Button readBtn;
        private Button closeBtn;
        private StatusStrip statusStrip;
        private ToolStripProgressBar statusProgressBar;
        private ToolStripStatusLabel statusLabel;

        /// <summary>
        /// Places a label and its input in the parameter group, two columns of rows.
        /// </summary>
        private void AddField(string text, Control input, int row, int column)
        {
            var label = new Label();
            label.AutoSize = true;
            label.Location = new Point(8 + column * 210, 24 + row * 30);
            label.Text = text;
            input.Location = new Point(78 + column * 210, 20 + row * 30);
            input.Size = new Size(120, 21);
            input.TabIndex = row * 2 + column;
            this.paramGroup.Controls.Add(label);
            this.paramGroup.Controls.Add(input);
        }

        /// <summary>
        /// DropDownList allows only the listed items, and their order fixes the indexes
        /// ShowParameter and OnSend translate.
        /// </summary>
        private ComboBox CreateCombo(string name, params object[] items)
        {
            var combo = new ComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Name = name;
            combo.Items.AddRange(items);
            return combo;
        }

        private Button CreateButton(string name, string text, int x, EventHandler handler)
        {
            var button = new Button();
            button.Location = new Point(x, 300);
            button.Name = name;
            button.Size = new Size(80, 25);
            button.Text = text;
            button.Click += handler;
            this.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// OnScreenChange and OnScanModeChange are attached here, before the constructor makes its
        /// first selections, so those selections already fill the dependent fields.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.screenList = new ListBox();
            this.paramGroup = new GroupBox();
            this.nameText = new TextBox();
            this.screenIdCmb = this.CreateCombo("screenIdCmb");
            this.widthNumeric = new NumericUpDown();
            this.heightNumeric = new NumericUpDown();
            this.directionCmb = this.CreateCombo("directionCmb", "横屏", "竖屏");
            this.colorCmb = this.CreateCombo("colorCmb", "单色", "双色", "全彩");
            this.baudrateCmb = this.CreateCombo("baudrateCmb", "1200", "9600", "57600", "115200");
            this.oeCmb = this.CreateCombo("oeCmb", "低有效", "高有效");
            this.daCmb = this.CreateCombo("daCmb", "DA2~DA0", "DA0~DA2");
            this.rowOrderCmb = this.CreateCombo("rowOrderCmb", "左右", "右左");
            this.freqCmb = this.CreateCombo("freqCmb", "高", "次高", "中", "低");
            this.scanModeCmb = this.CreateCombo("scanModeCmb");
            this.lscCmb = this.CreateCombo("lscCmb");
            this.portCmb = this.CreateCombo("portCmb");
            this.statusStrip = new StatusStrip();
            this.statusProgressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.groupBox1.SuspendLayout();
            this.paramGroup.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            this.groupBox1.Controls.Add(this.screenList);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(134, 278);
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "显示屏列表";
            this.screenList.Location = new Point(3, 18);
            this.screenList.Name = "screenList";
            this.screenList.Size = new Size(128, 251);
            this.screenList.SelectedIndexChanged += new EventHandler(this.OnScreenChange);
            this.paramGroup.Location = new Point(152, 12);
            this.paramGroup.Name = "paramGroup";
            this.paramGroup.Size = new Size(420, 278);
            this.paramGroup.TabStop = false;
            this.paramGroup.Text = "屏幕参数";
            this.nameText.Name = "nameText";
            this.widthNumeric.Name = "widthNumeric";
            this.widthNumeric.Maximum = 4096;
            this.widthNumeric.Minimum = 8;
            this.widthNumeric.Increment = 8;
            this.heightNumeric.Name = "heightNumeric";
            this.heightNumeric.Maximum = 4096;
            this.heightNumeric.Minimum = 8;
            this.heightNumeric.Increment = 8;
            this.lscCmb.DisplayMember = "Description";
            this.lscCmb.DropDownWidth = 220;
            this.scanModeCmb.SelectedIndexChanged += new EventHandler(this.OnScanModeChange);
            this.AddField("屏幕名称", this.nameText, 0, 0);
            this.AddField("屏号", this.screenIdCmb, 0, 1);
            this.AddField("宽度(点)", this.widthNumeric, 1, 0);
            this.AddField("高度(点)", this.heightNumeric, 1, 1);
            this.AddField("显示方向", this.directionCmb, 2, 0);
            this.AddField("颜色", this.colorCmb, 2, 1);
            this.AddField("波特率", this.baudrateCmb, 3, 0);
            this.AddField("时钟频率", this.freqCmb, 3, 1);
            this.AddField("OE极性", this.oeCmb, 4, 0);
            this.AddField("数据极性", this.daCmb, 4, 1);
            this.AddField("行顺序", this.rowOrderCmb, 5, 0);
            this.AddField("串口", this.portCmb, 5, 1);
            this.AddField("扫描方式", this.scanModeCmb, 6, 0);
            this.AddField("走线", this.lscCmb, 6, 1);
            this.addBtn = this.CreateButton("addBtn", "新增", 12, this.OnAdd);
            this.updateBtn = this.CreateButton("updateBtn", "修改", 98, this.OnUpdate);
            this.deleteBtn = this.CreateButton("deleteBtn", "删除", 184, this.OnDelete);
            this.sendBtn = this.CreateButton("sendBtn", "发送屏参", 296, this.OnSend);
            this.readBtn = this.CreateButton("readBtn", "读取屏参", 382, this.OnRead);
            this.closeBtn = this.CreateButton("closeBtn", "关闭", 492, null);
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.statusProgressBar, this.statusLabel });
            this.statusStrip.Name = "statusStrip";
            this.statusProgressBar.Name = "statusProgressBar";
            this.statusProgressBar.Size = new Size(150, 16);
            this.statusProgressBar.Visible = false;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.CancelButton = this.closeBtn;
            this.ClientSize = new Size(584, 360);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.paramGroup);
            this.Controls.Add(this.statusStrip);
            this.Font = new Font("SimSun", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetScreenParameterDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设置屏参";
            this.FormClosing += new FormClosingEventHandler(this.OnClose);
            this.groupBox1.ResumeLayout(false);
            this.paramGroup.ResumeLayout(false);
            this.paramGroup.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
