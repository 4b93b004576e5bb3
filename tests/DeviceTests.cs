/*
 * Runs the serial protocol end to end against the device that stubs/zm-device.sh serves on a pty
 * port. ZmDeviceFixture starts that script once for the test class and stops it afterwards. Each
 * test opens DeviceRemoter on the port, usually formatting the screen first, and sends messages
 * directly or through ZmFileWriter, ZmFileReader, ZmFileSimpleWriter and ProgramWriter. The last
 * two find ports through the static TorleTecDomain.SCREEN_COM map, which each such test sets
 * before use, and ProgramWriter also reads programs from the test database. Results are checked
 * from reply values, progress events, the device's file list and frames counted in its log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using TorleTec.Message.Files;
using TorleTec.Message.LedDisplayConf;
using TorleTec.Message.OfsConf;
using Xunit;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Tests
{
    /// <summary>
    /// Starts the controller stand-in (stubs/zm-device.sh) behind ZM_TEST_PORT, default /dev/ttyUSB5,
    /// with a small capacity, and stops it after the tests. The test process itself must run
    /// with LD_PRELOAD=stubs/bin/libptyserial.so so that Mono opens the pty link as a serial port.
    /// </summary>
    public class ZmDeviceFixture : IDisposable
    {
        /// <summary>
        /// ZM_TEST_PORT overrides the default port.
        /// </summary>
        public static readonly string Port = Environment.GetEnvironmentVariable("ZM_TEST_PORT") ?? "/dev/ttyUSB5";
        /// <summary>
        /// The log is named after the port's file name, so /dev/ttyUSB5 logs to zm-test-ttyUSB5.log
        /// in the temp folder, and runs on different ports keep separate logs.
        /// </summary>
        public static readonly string Log = Path.Combine(Path.GetTempPath(), "zm-test-" + Path.GetFileName(Port) + ".log");
        /// <summary>
        /// The free space the device reports after a format; the space tests size their files from
        /// it.
        /// </summary>
        public const int Capacity = 16384;

        /// <summary>
        /// xUnit creates one fixture for DeviceTests before its first test and disposes it after
        /// the last, so the device runs once for the whole class.
        /// </summary>
        public ZmDeviceFixture()
        {
            Script("start " + Port + " --capacity " + Capacity + " --log " + Log);
        }

        /// <summary>How many frames the stand-in has logged so far with this text.</summary>
        public static int Logged(string text)
        {
            // ReadWrite sharing lets the log be read while the device script still holds it open
            // for writing. The count covers every frame since start, so tests compare values taken
            // before and after.
            using (var r = new StreamReader(new FileStream(Log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return r.ReadToEnd().Split('\n').Count(l => l.Contains(text));
        }

        public void Dispose()
        {
            Script("stop " + Port);
        }

        private static void Script(string args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "zm-device.sh"))) dir = Path.GetDirectoryName(dir);
            var p = Process.Start(new ProcessStartInfo("bash", Path.Combine(dir, "stubs", "zm-device.sh") + " " + args) { UseShellExecute = false });
            p.WaitForExit();
            // A nonzero exit fails the fixture, and with it every test in the class.
            if (p.ExitCode != 0) throw new Exception("stubs/zm-device.sh " + args + " failed");
        }
    }

    /// <summary>
    /// In the db collection: TorleTecDomain opens the test database (TestDb) on first use.
    /// </summary>
    [Collection("db")]
    public class DeviceTests : IClassFixture<ZmDeviceFixture>
    {
        /// <summary>
        /// GB2312 is used both to build text files and to decode the names read back.
        /// </summary>
        private static readonly Encoding GB = Encoding.GetEncoding("GB2312");
        private static readonly PrimaryHeader PH = new PrimaryHeader();

        private static SecondaryHeader SH(byte screenId = 1)
        {
            // Send mode 0 to the target screen, which is screen 1 unless a test names another.
            return new SecondaryHeader { SendMode = 0, ScreenId = screenId };
        }

        /// <summary>Opens a remoter on the stand-in and formats the screen, so each test starts empty.</summary>
        private static DeviceRemoter Formatted(byte screenId = 1)
        {
            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            remoter.Open();
            Assert.True(remoter.Send(PH, SH(screenId), new FormatMessage()).IsAck());
            // The remoter stays open, and the caller closes it.
            return remoter;
        }

        private static ProgramTextFile TextFile(string fileName, string proName, int lines)
        {
            var file = new ProgramTextFile(GB) { FileName = fileName, ProName = proName };
            file.LoadData(Enumerable.Range(1, lines).Select(i => "第" + i + "句台词").ToList());
            return file;
        }

        [Fact]
        public void RemoterSendsNoReplyAndReplyMessages()
        {
            DeviceRemoter remoter = Formatted();
            try
            {
                // No reply is awaited: the result echoes the request, the lock shows in the status.
                ReplyResult<bool> locked = remoter.Send(PH, SH(), new ProgramLockMessage { LockType = 1, ProgramName = "P011" });
                Assert.Equal(new byte[] { 0xA3, 0x03, 0x00 }, new[] { locked.CmdGroup, locked.Cmd, locked.CmdError });
                Assert.Empty(locked.Body);
                // The status query does wait for a reply, and its file name shows that the lock
                // just sent took effect.
                Assert.Equal("P011", remoter.Send(PH, SH(), new QueryStatusMessage()).Value.FileName);

                ReplyResult<RemainSpaceInfo> space = remoter.Send(PH, SH(), new CheckRemainSpaceMessage());
                Assert.Equal(0, space.CmdError);
                // Right after the format, the free space equals the capacity the fixture started
                // the device with.
                Assert.Equal(ZmDeviceFixture.Capacity, space.Value.SizeAvailable);
            }
            finally
            {
                remoter.Close();
            }
        }

        [Fact]
        public void DeviceErrorsSurfaceAsCmdError()
        {
            DeviceRemoter remoter = Formatted();
            try
            {
                ReplyResult<ReadFileAddrInfo> read = remoter.Send(PH, SH(), new ReadFileAddrMessage { File = "C009" });
                Assert.True(read.IsNack());
                // ERR_MAP turns the raw error byte into a CmdErrorType.
                Assert.Equal(CmdErrorType.ERR_FILENOTEXIST, ReplyResult<ReadFileAddrInfo>.ERR_MAP[read.CmdError]);
                // When a request is refused, Value is null.
                Assert.Null(read.Value);

                // A file larger than the free space is refused at WriteFileInfo; the writer reports the code.
                var writer = new ZmFileWriter(remoter);
                var codes = new List<int>();
                writer.ReportProgress += (w, e) => codes.Add(e.Code);
                // Capacity / 8 is 2048 lines of at least 10 bytes each with their terminators,
                // over 20480 bytes against 16384 free.
                Assert.False(writer.Download(1, TextFile("P099", "太长", ZmDeviceFixture.Capacity / 8), true));
                // Exactly one progress report arrives, and it carries the device's error code.
                Assert.Equal(new[] { (int)CmdErrorType.ERR_MEMORY_VOLUMN }, codes);
            }
            finally
            {
                remoter.Close();
            }
            // The constructor itself throws for a port that does not exist, before any Open;
            // Assert.Throws requires the type to be exactly Exception.
            Assert.Throws<Exception>(() => new DeviceRemoter("/dev/ttyUSB97"));
        }

        [Fact]
        public void DownloadedFilesAreListedWithNameAndCrc()
        {
            DeviceRemoter remoter = Formatted();
            try
            {
                var writer = new ZmFileWriter(remoter);
                var completed = new List<string>();
                writer.Completed += (w, e) => { if (e.Completed) completed.Add(e.Id); };
                // P011 spans several 372-byte blocks; 17 files need two list pages.
                var files = Enumerable.Range(11, 17).Select(i => TextFile("P0" + i, "剧本" + i, i == 11 ? 100 : 2)).ToList();
                Assert.True(files[0].Length > 2 * 372);
                foreach (ProgramTextFile file in files)
                    Assert.True(writer.Download(1, file, true));
                // Completed fires once per file, with its id, in download order.
                Assert.Equal(files.Select(f => f.FileName), completed);

                IList<ReadFileListInfo.FileInfo> list = new ZmFileReader(remoter).ReadFileList(1);
                // The list keeps download order across both pages.
                Assert.Equal(files.Select(f => f.FileName), list.Select(f => f.ID));
                // Names come back padded, hence the Trim.
                Assert.Equal("剧本11", GB.GetString(list[0].Name).Trim());
                // The device's CRC32 and length match what the file computes locally.
                Assert.Equal(files[0].CRC(), list[0].CRC32);
                Assert.Equal(files[0].Length, list[0].Length);

                // The screen loses the transfer after the first block (it is formatted): the retry
                // sends the file again, and the file completes once.
                bool lost = false;
                // Formats the screen on the first progress report only; once the format is acked,
                // lost stays true and the handler, still subscribed, does nothing more.
                writer.ReportProgress += (w, e) => { if (!lost) lost = remoter.Send(PH, SH(), new FormatMessage()).IsAck(); };
                completed.Clear();
                // Download still succeeds, and Completed reports P011 once, not once per attempt.
                Assert.True(writer.Download(1, files[0], true));
                Assert.Equal(new[] { "P011" }, completed);
            }
            finally
            {
                remoter.Close();
            }
        }

        [Fact]
        public void ControlParameterFileReadsBack()
        {
            DeviceRemoter remoter = Formatted();
            // The file is read back below under the name C001.
            Assert.True(new ZmFileWriter(remoter).Download(1, new ControlParameterFile { ScreenWith = 192, ScreenHeight = 48, ScreenID = 1 }, true));
            var reader = new ZmFileReader(remoter);
            ControlParameterFile back = reader.ReadControlParamterFile(1, "C001");
            Assert.Equal(new[] { 192, 48, 1 }, new[] { back.ScreenWith, back.ScreenHeight, (int)back.ScreenID });
            // A file the device does not hold reads back as null.
            Assert.Null(reader.ReadControlParamterFile(1, "C002"));
        }
        [Fact]
        public void SimpleWriterSendsToEachMappedScreen()
        {
            TestDb.Reset();
            // Both screens are formatted through the same port, each by its own remoter, which is
            // closed at once.
            Formatted(2).Close();
            Formatted(1).Close();
            // Both screen ids map to the same port, and the writer sends to each id given.
            TorleTecDomain.SCREEN_COM = new Dictionary<int, string> { { 1, ZmDeviceFixture.Port }, { 2, ZmDeviceFixture.Port } };
            ProgramTextFile file = TextFile("P031", "广播", 3);
            var reports = new List<ZmFileWriterEventArgs>();
            var writer = new ZmFileSimpleWriter();
            writer.ProgressChanged += (w, e) => reports.Add(e);
            writer.Download(file, new byte[] { 1, 2 });
            int len = file.Length;
            // Current accumulates across screens: for a file of length len it reads 0, then len
            // twice for screen 1, then 2*len twice for screen 2.
            Assert.Equal(new[] { 0, len, len, 2 * len, 2 * len }, reports.Select(e => e.Current));
            Assert.All(reports, e => Assert.Equal(0, e.Code));

            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            var reader = new ZmFileReader(remoter);
            // Each screen holds exactly one file, with the same CRC.
            Assert.Equal(file.CRC(), Assert.Single(reader.ReadFileList(1)).CRC32);
            Assert.Equal(file.CRC(), Assert.Single(reader.ReadFileList(2)).CRC32);
            remoter.Close();

            // A second screen with no room left refuses the file the first took: the last report fails.
            DeviceRemoter full = Formatted(2);
            // A firmware file of Capacity minus len bytes leaves screen 2 without room for the
            // text file.
            Assert.True(new ZmFileWriter(full).Download(2, new FirmwareFile { BinFileDate = new byte[ZmDeviceFixture.Capacity - len] }, true));
            full.Close();
            reports.Clear();
            writer = new ZmFileSimpleWriter();
            writer.ProgressChanged += (w, e) => reports.Add(e);
            writer.Download(file, new byte[] { 1, 2 });
            // The failure shows only as -1 in the code of the final report, not as an exception.
            Assert.Equal(-1, reports.Last().Code);

            // A screen without a port stops the download with code -2.
            reports.Clear();
            writer = new ZmFileSimpleWriter();
            writer.ProgressChanged += (w, e) => reports.Add(e);
            writer.Download(file, new byte[] { 9 });
            // Screen 9 has no entry in SCREEN_COM, so the only report has code -2.
            Assert.Equal(-2, Assert.Single(reports).Code);
        }

        /// <summary>
        /// Stores a program and its lines through the helper, which links them in the given order,
        /// and returns the program with its new id.
        /// </summary>
        private static Program NewProgram(ProgramHelper helper, string name, params string[] lines)
        {
            var program = new Program { ProgramName = name };
            helper.InsertProgram(program);
            helper.InsertScripts(lines.Select(l => new Script { Program = program.Id, ProgramName = name, ContentType = "txt", ContentText = l }).ToList());
            return program;
        }

        [Fact]
        public void ProgramWriterDownloadsFindsDuplicatesAndSpace()
        {
            TestDb.Reset();
            Formatted().Close();
            // Only screen 1 has a port; screen 9 at the end has none.
            TorleTecDomain.SCREEN_COM = new Dictionary<int, string> { { 1, ZmDeviceFixture.Port } };
            ProgramHelper helper = TorleTecDomain.GetHelperCenter().CreateProgramHelper();
            Program first = NewProgram(helper, "第一幕", "甲：你好", "乙：再见");
            Program second = NewProgram(helper, "第二幕", "丙：开始");
            // Both outlines of the first program go into one synopsis file, A011, beside its P
            // file.
            helper.InsertOutline(new Outline { Program = first.Id, ProgramName = "第一幕", PlayIndex = 1, ContentType = "txt", ContentText = "两家" });
            helper.InsertOutline(new Outline { Program = first.Id, ProgramName = "第一幕", PlayIndex = 1, ContentType = "txt", ContentText = "三家" });
            var screen = new Screen { ScreenId = 1, LibEncoding = "GB2312", LibFontWidth = 16, Width = 192, Height = 32 };
            var writer = new ProgramWriter();
            var reports = new List<ZmFileWriterEventArgs>();
            writer.ProgressChanged += (w, e) => reports.Add(e);

            writer.SetupMainScreen(screen, SystemFonts.DefaultFont, Color.Red);
            // ScreenSizeAvailable follows the screen's free space at each setup: the full capacity
            // here, and less after the first download.
            Assert.Equal(ZmDeviceFixture.Capacity, writer.ScreenSizeAvailable);
            writer.AddPrograms(new[] { first, second });
            // Each file (two texts and the first's synopsis of both outlines) is 54 bytes of frame plus its lines, each ended by 0x0A.
            int total = 3 * 54 + GB.GetByteCount("甲：你好乙：再见丙：开始两家三家") + 5;
            Assert.Equal(total, writer.DownloadTotalBytes);
            Assert.False(writer.Duplciate || writer.OutofSpace || writer.ComPortError);
            writer.Download(false);
            // The last report shows the whole total sent.
            Assert.Equal(new[] { total, total }, new[] { reports.Last().Current, reports.Last().Total });

            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            IList<ReadFileListInfo.FileInfo> before = new ZmFileReader(remoter).ReadFileList(1);
            remoter.Close();
            // Ids follow program order from 11, P for the text and A for the synopsis, and each
            // file carries the program's name.
            Assert.Equal(new[] { "P011 第一幕", "A011 第一幕", "P012 第二幕" }, before.Select(f => f.ID + " " + GB.GetString(f.Name).Trim()));

            // The same program name again reuses its file id; the changed text replaces the stored P file, not its synopsis.
            Script line = helper.SearchScriptByProgram(first.Id)[0];
            line.ContentText = "甲：您好";
            helper.UpdateScript(line);
            writer.SetupMainScreen(screen, SystemFonts.DefaultFont, Color.Red);
            // Free space is now 16384 - 199 = 16185.
            Assert.Equal(ZmDeviceFixture.Capacity - total, writer.ScreenSizeAvailable);
            writer.AddPrograms(new[] { first });
            // The program's name is already on the screen, so Duplciate is set before
            // Download(true) sends it again.
            Assert.True(writer.Duplciate);
            writer.Download(true);
            remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            IList<ReadFileListInfo.FileInfo> after = new ZmFileReader(remoter).ReadFileList(1);
            remoter.Close();
            // No new ids appear: still three files, sorted here.
            Assert.Equal(new[] { "A011", "P011", "P012" }, after.Select(f => f.ID).OrderBy(id => id));
            Assert.Equal(before[1].CRC32, after.Single(f => f.ID == "A011").CRC32);
            Assert.NotEqual(before[0].CRC32, after.Single(f => f.ID == "P011").CRC32);

            // Sent again unchanged, the P file is found by its own CRC and not written; its synopsis is.
            int written = ZmDeviceFixture.Logged("write info P011"), synopsis = ZmDeviceFixture.Logged("write info A011");
            writer.SetupMainScreen(screen, SystemFonts.DefaultFont, Color.Red);
            writer.AddPrograms(new[] { first });
            writer.Download(true);
            Assert.Equal(written, ZmDeviceFixture.Logged("write info P011"));
            Assert.True(ZmDeviceFixture.Logged("write info A011") > synopsis);

            // A program larger than the free space is flagged before any download.
            writer.SetupMainScreen(screen, SystemFonts.DefaultFont, Color.Red);
            // 8192 two-byte characters make 16384 bytes of text alone, more than the free space,
            // so OutofSpace is set, while Duplciate stays false for the new name.
            writer.AddPrograms(new[] { NewProgram(helper, "长剧本", new string('长', ZmDeviceFixture.Capacity / 2)) });
            Assert.False(writer.Duplciate);
            Assert.True(writer.OutofSpace);

            // A screen with no port is flagged, and adding programs to it fails no further.
            writer.SetupMainScreen(new Screen { ScreenId = 9, LibEncoding = "GB2312", LibFontWidth = 16, Width = 192, Height = 32 }, SystemFonts.DefaultFont, Color.Red);
            Assert.True(writer.ComPortError);
            writer.AddPrograms(new[] { first });
        }
    }
}
