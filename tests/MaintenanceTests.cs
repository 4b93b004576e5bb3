/*
 * Integration tests that drive controller maintenance through the dialogs' static and private
 * non-UI methods, against the device that ZmDeviceFixture serves on its port. They cover screen
 * and scan parameters built from database rows and the shipped LSC library, brightness through the
 * static SCREEN_COM port map, firmware upload and activation, and font library download. Helpers
 * open a DeviceRemoter only around each exchange, format a screen id so it starts empty, and read
 * its file list to check what was stored. The tests run one at a time, because they share that
 * device, the static map and the database that TestDb.Reset clears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using TorleTec.DB.Dao;
using TorleTec.Dialogs;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using TorleTec.Message.Files;
using TorleTec.Message.OfsConf;
using Xunit;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Tests
{
    /// <summary>
    /// One fixture instance serves every test class in the maintenance collection, and parallel
    /// runs are off so exchanges on its port never interleave.
    /// </summary>
    [CollectionDefinition("maintenance", DisableParallelization = true)]
    public class MaintenanceCollection : ICollectionFixture<ZmDeviceFixture> { }

    /// <summary>
    /// The controller maintenance jobs of 002 through the dialogs' non-UI paths, against the stand-in.
    /// </summary>
    [Collection("maintenance")]
    public class MaintenanceTests
    {
        private static readonly PrimaryHeader PH = new PrimaryHeader();

        /// <summary>
        /// Walks up from the test binaries' folder until a 002_TorleTec folder appears, so shipped
        /// files are found wherever the build output sits, as long as that folder is above it.
        /// </summary>
        private static string Shipped(string path)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "002_TorleTec"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "002_TorleTec", path);
        }

        /// <summary>
        /// Formats the screen id so the test starts from an empty file system, asserts the ACK and
        /// returns the remoter closed; callers Open it again before sending.
        /// </summary>
        private static DeviceRemoter Formatted(byte screenId)
        {
            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            remoter.Open();
            Assert.True(remoter.Send(PH, new SecondaryHeader { SendMode = 0, ScreenId = screenId }, new FormatMessage()).IsAck());
            remoter.Close();
            return remoter;
        }

        /// <summary>
        /// Opens and closes around the read, so callers can keep the remoter closed between steps.
        /// </summary>
        private static IList<ReadFileListInfo.FileInfo> FileList(DeviceRemoter remoter, byte screenId)
        {
            remoter.Open();
            var files = new ZmFileReader(remoter).ReadFileList(screenId);
            remoter.Close();
            return files;
        }

        [Fact]
        public void ScreenParametersOfAStoredScreenAndItsLscEntryReadBackEqual()
        {
            TestDb.Reset();
            var session = new DaoSession();
            var helper = new ScreenHelper(session);
            var screen = DbTests.NewScreen(3, 1);
            screen.Width = 96;
            screen.Height = 48;
            helper.Insert(screen);

            // The shipped LSC library, grouped as the dialog offers it.
            var lscHelper = new LscFileHelper();
            var groups = lscHelper.GroupByScanType(lscHelper.ReadLrcFiles(TestDb.FromStartup(Shipped("Lsc/ZM.lsc"))));
            // The groups come back keyed by scan type in library order, 16, 8 then 4, and the
            // second entry of group 4 is chosen.
            Assert.Equal(new byte[] { 16, 8, 4 }, groups.Keys);
            Assert.Equal(new[] { "P10-4S-A", "P10-4S-B" }, groups[4].Select(f => f.Key));
            var chosen = groups[4][1];
            helper.InsertLsc(new Lsc { ScreenId = 3, ScnaMode = "1/4扫", ScnaModeNum = 4, LscKey = chosen.Key, LscDescription = chosen.Description });

            // The screen and its LSC row are read back before the session closes, so the files are
            // built from stored values and not from the inserted objects.
            var stored = helper.SearchById(screen.Id);
            var lsc = helper.SearchLscByScreenId(3);
            session.Close();
            var parameter = SetScreenParameterDialog.CreateParameterFile(stored);
            // The group is found again from the stored ScnaModeNum cast to byte to match the byte
            // keys, and Single requires that the stored key names exactly one entry.
            var scanning = SetScreenParameterDialog.CreateScanningFile(groups[(byte)lsc.ScnaModeNum].Single(f => f.Key == lsc.LscKey));
            Assert.Equal(new byte[] { 3, 2, 1, 0 }, scanning.ConTableData);

            var remoter = Formatted(3);
            Assert.True(SetScreenParameterDialog.SendParameter(remoter, 3, parameter, scanning, null));
            remoter.Open();
            var read = new ZmFileReader(remoter).ReadControlParamterFile(3, "C001");
            // C001 read back must equal the parameter file byte for byte, with width 96 and
            // Horizontal false intact.
            Assert.Equal(parameter.Result(), read.Result());
            Assert.Equal(96, read.ScreenWith);
            Assert.False(read.Horizontal);
            // The scanning file is checked through the file list: S001 has its length, and its
            // first two CRC32 bytes hold the file's two-byte CRC.
            var s001 = FileList(remoter, 3).Single(f => f.ID == "S001");
            Assert.Equal(scanning.Length, s001.Length);
            Assert.Equal(scanning.CRC(), s001.CRC32.Take(2));

            // The direct connection addresses the controller as screen id 0 both ways.
            Formatted(0);
            Assert.True(SetScreenParameterDialog.SendParameter(remoter, 0, parameter, scanning, null));
            remoter.Open();
            Assert.Equal(parameter.Result(), new ZmFileReader(remoter).ReadControlParamterFile(0, "C001").Result());

            // A controller that holds no C001 gives nothing to show.
            Formatted(4);
            remoter.Open();
            Assert.Null(new ZmFileReader(remoter).ReadControlParamterFile(4, "C001"));
        }

        [Fact]
        public void BrightnessReachesEveryScreenThatHasAPort()
        {
            TestDb.Reset();
            var screens = new List<Screen> { DbTests.NewScreen(5, 0), DbTests.NewScreen(6, 0) };
            // SCREEN_COM is static and maps only screen 5 to the device port; screen 6 has no
            // entry.
            TorleTecDomain.SCREEN_COM = new Dictionary<int, string> { { 5, ZmDeviceFixture.Port } };

            var text = BrightnessDialog.SetBrightness(screens, 7);

            // The text reports each screen in list order, success for 5 and failure for 6, each
            // part ending in a space.
            Assert.Equal("屏5设置亮度成功 屏6设置亮度失败, 请检查无线发射模块是否正确安装! ", text);
            var remoter = new DeviceRemoter(ZmDeviceFixture.Port);
            remoter.Open();
            // Querying status on screen 5 shows that brightness 7 was applied, not only
            // acknowledged.
            var status = remoter.Send(PH, new SecondaryHeader { SendMode = 0, ScreenId = 5 }, new QueryStatusMessage());
            remoter.Close();
            Assert.Equal(7, status.Value.Brightness);
        }

        [Fact]
        public void FirmwareIsSentActivatedAndQueried()
        {
            var remoter = Formatted(7);
            var before = FirmwareDialog.QueryFirmware(remoter, 7);
            var percents = new List<int>();
            var file = new FirmwareFile { BinFileDate = Enumerable.Range(0, 1000).Select(i => (byte)i).ToArray() };

            // Progress arrives as percentages, and a finished send ends at 100.
            Assert.True(FirmwareDialog.SendFirmware(remoter, 7, file, (w, a) => percents.Add(a.Percent)));

            Assert.Equal(100, percents.Last());
            var after = FirmwareDialog.QueryFirmware(remoter, 7);
            Assert.Equal(0, after.CmdError);
            Assert.Equal("F001", after.Value.FirmwareName);
            // Activation shows as the queried firmware being F001 with a later time than before
            // the upload.
            Assert.True(after.Value.FirmwareDateTime > before.Value.FirmwareDateTime);
            // The listed F001 length equals FirmwareFile.Length, which is the data plus its
            // checksum.
            Assert.Equal(file.Length, FileList(remoter, 7).Single(f => f.ID == "F001").Length);

            // A file the controller has no room for is refused and not activated.
            var tooBig = new FirmwareFile { BinFileDate = new byte[ZmDeviceFixture.Capacity] };
            // Capacity bytes of data plus the 4-byte sum exceed the room on the device, so
            // SendFirmware returns false; no progress callback is passed.
            Assert.False(FirmwareDialog.SendFirmware(remoter, 7, tooBig, null));
        }

        [Fact]
        public void FontLibrariesGoToTheirSlots()
        {
            var dir = Shipped("LibFiles");
            var names = new[] { "en_16.bin", "gb2312_16.bin", "en_24.bin", "gb2312_24_HeiTi.bin" };
            // FontStyleDialog.DownloadFiles on the folder as GetFiles sorts it; the dialog itself is
            // never constructed, so no window is needed.
            var dialog = (FontStyleDialog)FormatterServices.GetUninitializedObject(typeof(FontStyleDialog));
            // The object never ran its constructor, so its finalizer is suppressed so that it does
            // not run on unset fields.
            GC.SuppressFinalize(dialog);
            var paths = Directory.GetFiles(dir);
            // Sorting case-insensitively fixes the order DownloadFiles sees, and that order
            // decides the slot names.
            Array.Sort(paths, StringComparer.OrdinalIgnoreCase);
            // The private libFilesPath field is set by reflection, and the private DownloadFiles
            // is called the same way.
            typeof(FontStyleDialog).GetField("libFilesPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, paths);
            var files = (IList<FontStyleFile>)typeof(FontStyleDialog).GetMethod("DownloadFiles", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, null);

            // English libraries take E names and the others take O names, each numbered in the
            // order they appear.
            Assert.Equal(new[] { "E000", "O000", "E001", "O001" }, files.Select(f => f.FileName));
            // Each LibData holds the whole library file, so its count equals the file's size on
            // disk.
            Assert.Equal(names.Select(n => (int)new FileInfo(Path.Combine(dir, n)).Length), files.Select(f => f.LibData.Count));
            Assert.Equal(FontStyleFile.EncodeType.ENG, files[0].FontEncode);
            Assert.Equal(FontStyleFile.EncodeType.GB2312, files[1].FontEncode);
            // width x height: each English library is half as wide as the Chinese one it goes with
            Assert.Equal(new[] { "8x16", "16x16", "16x24", "24x24" }, files.Select(f => f.FontWidth + "x" + f.FontHeight));

            // Sent in that order, the last no longer fits the stand-in and reports the error the
            // dialog shows as a failed download.
            Assert.True(files.Sum(f => f.Length) > ZmDeviceFixture.Capacity);
            var remoter = Formatted(8);
            remoter.Open();
            var writer = new ZmFileWriter(remoter);
            var codes = new List<int>();
            // The handler collects result codes, so the code from the failed download can be
            // checked afterwards.
            writer.ReportProgress += (w, a) => codes.Add(a.Code);
            // Download runs per file in order and only the fourth returns false; the file list
            // then shows the first three stored.
            Assert.Equal(new[] { true, true, true, false }, files.Select(f => writer.Download(8, f, true)).ToArray());
            Assert.Equal((int)CmdErrorType.ERR_MEMORY_VOLUMN, codes.Last());
            Assert.Equal(new[] { "E000", "O000", "E001" }, FileList(remoter, 8).Select(f => f.ID));
        }
    }
}
