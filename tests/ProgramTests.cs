/*
 * Runs the main window's jobs through the program's own classes. These include finding the serial
 * port that answers for each stored screen, cutting script text into pieces as wide as the screen,
 * and storing and finding programs. They also cover encoding detection, renumbering grid rows,
 * reply error texts, sending a live page or a whole program to the device on the fixture port, and
 * copying project files. Several tests share static state in TorleTecDomain (SCREEN_INFOS,
 * SCREEN_COM, the default remoter) and the test database, which TestDb.Reset empties where a test
 * needs that. The "maintenance" collection keeps these tests from running in parallel with each
 * other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.Dialogs;
using TorleTec.Helper;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using Xunit;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Tests
{
    /// <summary>
    /// The main window's jobs (002) through the program's own classes, against the stand-in.
    /// </summary>
    [Collection("maintenance")]
    public class ProgramTests
    {
        /// <summary>
        /// Lets the test reach ShowZMApp's private instance field and method through reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        [Fact]
        public void StartMapsEachStoredScreenToThePortThatAnswers()
        {
            // Two stored screens, ids 11 and 12, that the search below must both place on the one
            // port that answers.
            TorleTecDomain.SCREEN_INFOS = new List<Screen> { DbTests.NewScreen(11, 0), DbTests.NewScreen(12, 1) };
            var probed = new List<string>();

            // The callback records each port as it is probed. The port that cannot be opened is
            // listed first, so the search has to move past a failure to reach the fixture port.
            StartZM.SearchScreens(new[] { "/dev/ttyNoSuchPort", ZmDeviceFixture.Port }, probed.Add);

            Assert.Equal(new[] { "/dev/ttyNoSuchPort", ZmDeviceFixture.Port }, probed);
            // Both ids map to the same port, so one port can serve several screens.
            Assert.Equal(new Dictionary<int, string> { { 11, ZmDeviceFixture.Port }, { 12, ZmDeviceFixture.Port } }, TorleTecDomain.SCREEN_COM);
            Assert.NotNull(TorleTecDomain.GetDefaultRemoter());

            // A port that cannot be opened leaves no remoter, not the one found before.
            TorleTecDomain.Configure("/dev/ttyNoSuchPort");
            Assert.Null(TorleTecDomain.GetDefaultRemoter());
        }

        [Fact]
        public void LinesAreCutIntoPiecesThatFitTheScreenWidth()
        {
            // 256 dots at 16: sixteen full-width characters or thirty-two ASCII ones a piece.
            Assert.Equal(new[] { "春江潮水连海平，海上明月共潮生。", "滟滟" },
                ProgramCotent.Cotents("春江潮水连海平，海上明月共潮生。滟滟", 256, 16));
            // Worked case: 256 dots at 16 gives 8 dots per ASCII character, so "abc " uses 32
            // dots. That leaves 224 dots, room for 14 full-width characters, and the fifteenth
            // spills into a second piece.
            Assert.Equal(new[] { "abc 春江潮水连海平，海上明月共潮", "生" },
                ProgramCotent.Cotents("abc 春江潮水连海平，海上明月共潮生", 256, 16));
            // A character wider than the screen still makes a piece of its own; empty text makes none.
            Assert.Equal(new[] { "春", "江" }, ProgramCotent.Cotents("春江", 8, 16));
            // Empty text gives an empty list, not one empty piece.
            Assert.Empty(ProgramCotent.Cotents("", 256, 16));
        }

        [Fact]
        public void NewProgramIsStoredAndASecondOfTheSameNameIsFound()
        {
            // Starts from an empty database so the first search finds nothing.
            TestDb.Reset();
            using (var center = new HelperCenter())
            {
                var helper = center.CreateProgramHelper();
                // A name that is not stored yields a program with Id 0 rather than null.
                Assert.Equal(0, helper.SearchByProgramName("春江花月").Id);
                var program = new Program { ProgramName = "春江花月" };
                helper.InsertProgram(program);
                // Scripts are numbered from 1 in piece order and tied to program.Id, which is read
                // after InsertProgram.
                helper.InsertScripts(ProgramCotent.Cotents("春江潮水连海平，海上明月共潮生。滟滟", 256, 16)
                    .Select((s, i) => DbTests.NewScript(program.Id, s, i + 1, false)).ToList());

                var again = helper.SearchByProgramName("春江花月");
                Assert.True(again.Id != 0 && again.ProgramName != null);
                // The pieces come back in the order they were stored.
                Assert.Equal(new[] { "春江潮水连海平，海上明月共潮生。", "滟滟" },
                    helper.SearchScriptByProgram(program.Id).Select(s => s.ContentText));
            }
        }

        [Fact]
        public void ProgramFileEncodingIsDetected()
        {
            string utf8 = Path.GetTempFileName(), utf16 = Path.GetTempFileName();
            // UTF-8 is written without a byte-order mark, so detection must work from the bytes
            // themselves, across a blank line and an ASCII-only line.
            File.WriteAllText(utf8, "夜宴开场\r\n\r\nEnglish line\r\n", new UTF8Encoding(false));
            // Encoding.Unicode writes a UTF-16 little-endian byte-order mark.
            File.WriteAllText(utf16, "夜宴开场\r\n", Encoding.Unicode);

            Assert.Equal(Encoding.UTF8, EncodingType.GetType(utf8));
            Assert.Equal(Encoding.Unicode, EncodingType.GetType(utf16));
            File.Delete(utf8);
            File.Delete(utf16);
        }

        [Fact]
        public void GridRowsAreRenumberedAfterTheSynopsisWhenALineIsInserted()
        {
            // ShowZMApp.RebuildIndex, as run after an insert or a delete; no window is shown.
            var app = (ShowZMApp)FormatterServices.GetUninitializedObject(typeof(ShowZMApp));
            // The object's constructor never ran, so its finalizer is suppressed to keep it from
            // running on a half-built form.
            GC.SuppressFinalize(app);
            // The synopsis row keeps PlayIndex -2 and its label. The inserted third row has no
            // label or index yet.
            var rows = new BindingList<DisplayContent>
            {
                new DisplayContent { PlayContentNum = "剧情简介", PlayIndex = -2 },
                new DisplayContent { PlayContentNum = "第1幕", PlayIndex = 1 },
                new DisplayContent { ScriptContent = "插入的新一幕" },
                new DisplayContent { PlayContentNum = "第2幕", PlayIndex = 2 }
            };
            // RebuildIndex works on the rows held in the private field dis.
            typeof(ShowZMApp).GetField("dis", Private).SetValue(app, rows);

            typeof(ShowZMApp).GetMethod("RebuildIndex", Private).Invoke(app, null);

            // Rows after the synopsis are renumbered by position. The inserted row takes number 2
            // and the old second row moves to 3.
            Assert.Equal(new[] { "剧情简介", "第1幕", "第2幕", "第3幕" }, rows.Select(r => r.PlayContentNum));
            Assert.Equal(new[] { -2, 1, 2, 3 }, rows.Select(r => r.PlayIndex));
        }

        [Fact]
        public void OutcomeTextsFollowTheReplyErrorCode()
        {
            // Codes 0, 3, 16 and 0xFF each have their own text. Code 17 has none, so it falls back
            // to a text that carries the number.
            Assert.Equal("成功", StatusMessage.ResultMessage(0));
            Assert.Equal("失败(控制器忙)", StatusMessage.ResultMessage(3));
            Assert.Equal("失败(文件块号错误)", StatusMessage.ResultMessage(16));
            Assert.Equal("失败(控制器无应答)", StatusMessage.ResultMessage(0xFF));
            Assert.Equal("失败(错误码17)", StatusMessage.ResultMessage(17));
        }

        [Fact]
        public void LivePageAndTemporaryMessageReachTheScreen()
        {
            var screen = DbTests.NewScreen(21, 0);
            // Only screen 21 is mapped to a port. Screen 22 below is left unmapped on purpose.
            TorleTecDomain.SCREEN_COM = new Dictionary<int, string> { { 21, ZmDeviceFixture.Port } };
            var writer = new InterruptWriter();

            // DownloadAsync returns before the send finishes, which is why Sending is still true
            // right after it.
            writer.DownloadAsync(screen, "春江潮水连海平", 4, 3, 200);
            // The status bar reads Message right after DownloadAsync: it is this send's outcome.
            Assert.Equal("成功", writer.Message);
            Assert.True(writer.Sending);
            // Polls up to 100 times at 50 ms, about five seconds, for the background send to end.
            for (int i = 0; i < 100 && writer.Sending; i++) Thread.Sleep(50);

            Assert.False(writer.Sending);
            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            remoter.Open();
            // A fresh remoter asks the device for screen 21's status directly, without going
            // through the writer.
            var status = remoter.Send(new PrimaryHeader(), new SecondaryHeader { SendMode = 0, ScreenId = 21 }, new QueryStatusMessage());
            remoter.Close();
            Assert.Equal(1, status.Value.FileStatus);

            // A screen that no port answers for is reported, not sent.
            writer.Download(DbTests.NewScreen(22, 0), "临时信息", 4, 3, 0);
            Assert.Equal("失败,请检查无线发射模块是否正确安装!", writer.Message);
        }

        [Fact]
        public void StoppedSendEndsWithAFailureAndLeavesNoProgramOnTheScreen()
        {
            // 600 scripts give the send enough blocks for the cancel after the third progress
            // report to land while blocks are still going out.
            TestDb.Reset();
            var screen = DbTests.NewScreen(23, 0);
            TorleTecDomain.SCREEN_COM = new Dictionary<int, string> { { 23, ZmDeviceFixture.Port } };
            // Uses the domain's shared helper center, so the writer below reads the same database.
            var helper = TorleTecDomain.GetHelperCenter().CreateProgramHelper();
            var program = new Program { ProgramName = "长剧" };
            helper.InsertProgram(program);
            helper.InsertScripts(Enumerable.Range(1, 600).Select(i => DbTests.NewScript(program.Id, "第" + i + "句台词", i, false)).ToList());
            var writer = new ProgramWriter();
            writer.SetupMainScreen(screen, new Font("宋体", 9), Color.Red);
            writer.AddPrograms(new List<Program> { program });
            var aliases = new List<string>();
            // 停止发送 while the blocks go out (ShowZMApp.OnCloseSend calls Cancel).
            writer.ProgressChanged += (w, e) => { aliases.Add(e.AliasName); if (aliases.Count == 3) writer.Cancel(); };

            // Download returns only after the send has ended, so the aliases list is complete when
            // the asserts read it.
            writer.Download(true);

            // The last report names no program, which OnDownloadProgressChanged shows as 发送剧本失败.
            Assert.Equal("长剧", aliases[0]);
            Assert.Equal("", aliases.Last());
            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            remoter.Open();
            // After the cancel, the device lists no files for screen 23, so no partial program
            // remains on it.
            Assert.Empty(new ZmFileReader(remoter).ReadFileList(23));
            remoter.Close();
        }

        [Fact]
        public void ProjectExportAndImportCopyOnlyTheDatabaseFiles()
        {
            // A Guid makes both temp directories unique. The target name is derived by swapping
            // the prefix.
            string from = Path.Combine(Path.GetTempPath(), "zm-from-" + Guid.NewGuid()), to = from.Replace("zm-from-", "zm-to-");
            Directory.CreateDirectory(from);
            Directory.CreateDirectory(to);
            File.WriteAllText(Path.Combine(from, "torletec.sqlite"), "new");
            // A file that is not a database must stay behind.
            File.WriteAllText(Path.Combine(from, "schema.sql"), "x");
            File.WriteAllText(Path.Combine(to, "torletec.sqlite"), "old");

            // With the third argument false, an existing target file keeps its contents. With
            // true, it is overwritten.
            ShowZMApp.CopyFiles(from, to, false, false);
            Assert.Equal("old", File.ReadAllText(Path.Combine(to, "torletec.sqlite")));
            ShowZMApp.CopyFiles(from, to, true, false);
            Assert.Equal("new", File.ReadAllText(Path.Combine(to, "torletec.sqlite")));
            // Only the sqlite file reaches the target directory.
            Assert.Equal(new[] { "torletec.sqlite" }, Directory.GetFiles(to).Select(Path.GetFileName));
            Directory.Delete(from, true);
            Directory.Delete(to, true);
        }
    }
}
