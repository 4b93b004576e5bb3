/*
 * Sets up the SQLite database that every db test uses and tests each DAO of DaoSession against it.
 * When the test assembly loads, Redirect rewrites db.conn so that DaoSession opens test.sqlite in
 * the test output folder. Reset then drops the schema objects and replays schema.sql, so each test
 * starts with empty tables and ids from 1. Classes that touch the file share the db collection,
 * which is kept from running in parallel. The DAO tests store, update and search rows, most of
 * them also delete, and some count rows over a second connection to see what was committed.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorleTec.DB;
using TorleTec.DB.Dao;
using Xunit;
using Screen = TorleTec.DB.Screen;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The C# compiler matches the module initializer attribute by its full name in any assembly,
    /// so this declaration lets Redirect below carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace TorleTec.Tests
{
    /// <summary>
    /// The database DaoSession opens: Application.StartupPath + "\\" + db.conn. Under `dotnet test`
    /// on Mono Application.StartupPath is the SDK's TestHostNetFramework folder, so db.conn
    /// (test.sqlite in App.config) is rewritten in TorleTec.Tests.dll.config to name test.sqlite in
    /// the test output folder by a path relative to StartupPath. Reset rebuilds the file from the shipped schema.sql.
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// The file beside the test assembly: Reset rebuilds it directly, and Redirect points
        /// db.conn at it.
        /// </summary>
        public static readonly string DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.sqlite");
        /// <summary>
        /// Serializes Reset within the process.
        /// </summary>
        private static readonly object Gate = new object();

        /// <summary>A path that, joined to Application.StartupPath with "\\", names the file at path.</summary>
        public static string FromStartup(string path)
        {
            // Counts the non-empty '/' segments of the start folder and climbs that many levels in
            // front of the absolute path. With StartupPath /opt/sdk/host (3 segments) and path
            // /tmp/a.db the result is ../../../tmp/a.db. Only '/' counts as a separator.
            var depth = Application.StartupPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length;
            return string.Concat(Enumerable.Repeat("../", depth)) + Path.GetFullPath(path).TrimStart('/');
        }

        /// <summary>
        /// Runs when the test assembly loads, before anything reads the app settings, which Mono
        /// keeps once read.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Redirect()
        {
            // Opens the configuration file of the running AppDomain, the one its app settings are
            // read from, rather than App.config itself.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            var setting = config.AppSettings.Settings["db.conn"];
            // Written once: each AppDomain that loads the tests runs this, and a rewrite while
            // another reads the file would leave that one without settings.
            if (setting.Value == FromStartup(DbPath)) return;
            setting.Value = FromStartup(DbPath);
            // Save writes the changed value to that file.
            config.Save();
        }

        public static void Reset()
        {
            lock (Gate)
            {
                // A separate connection straight to DbPath, which does not depend on DaoSession's
                // configured path.
                using (var conn = new SQLiteConnection("Data Source=" + DbPath))
                {
                    conn.Open();
                    var names = new List<string>();
                    var cmd = conn.CreateCommand();
                    // Lists every table, index, view and trigger except SQLite's own sqlite_
                    // objects, such as sqlite_sequence, which SQLite does not let a user drop.
                    // Because LIKE ignores case, any user object whose name starts with sqlite is
                    // kept too.
                    cmd.CommandText = "select type, name from sqlite_master where name not like 'sqlite%'";
                    using (var reader = cmd.ExecuteReader())
                        while (reader.Read())
                            names.Add("drop " + reader.GetString(0) + " " + reader.GetString(1) + ";");
                    cmd = conn.CreateCommand();
                    // The drops and the schema run as one multi-statement command, so the old
                    // objects are gone before schema.sql recreates them; a failure in either
                    // throws out of Reset.
                    cmd.CommandText = string.Concat(names) + File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// xUnit runs the classes in this collection one test at a time and, with
    /// DisableParallelization, not alongside any other collection, so nothing else uses the file
    /// during a Reset.
    /// </summary>
    [CollectionDefinition("db", DisableParallelization = true)]
    public class DbCollection { }

    [Collection("db")]
    public class DbTests : IDisposable
    {
        private readonly DaoSession session;

        /// <summary>
        /// xUnit makes a new instance for each test: the schema is rebuilt before the session
        /// opens, so the session sees empty tables.
        /// </summary>
        public DbTests()
        {
            TestDb.Reset();
            session = new DaoSession();
        }

        public void Dispose()
        {
            session.Close();
        }

        [Fact]
        public void SessionOpensTheDatabaseBesideTheTests()
        {
            session.CreateProgramDao().Insert(new Program { ProgramName = "p" });
            // Counting over a second connection to DbPath shows that the session wrote to this
            // same file and that the row was committed.
            using (var conn = new SQLiteConnection("Data Source=" + TestDb.DbPath))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from program";
                Assert.Equal(1L, cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void AdDaoStoresUpdatesAndDeletes()
        {
            var dao = session.CreateAdDao();
            var ad = new Ad { AdName = "a", AdImage = "a.bmp" };
            dao.Insert(ad);
            var second = new Ad { AdName = "b", AdImage = "b.bmp" };
            dao.Insert(second);
            // Insert sets the ids on the objects, and they start at 1 after Reset.
            Assert.Equal(new[] { 1, 2 }, new[] { ad.Id, second.Id });
            ad.AdImage = "c.bmp";
            dao.Update(ad);
            // SearchByPk looks up by row id.
            Assert.Equal("c.bmp", dao.SearchByPk(1).AdImage);
            dao.Delete(ad);
            Assert.Null(dao.SearchByPk(1));
        }

        [Fact]
        public void FirmwareDaoFindsByNumberAndGivesEmptyWhenMissing()
        {
            var dao = session.CreateFirmwareDao();
            var fw = new Firmware { FirmwareNum = 17, FirmwareName = "v1" };
            dao.Insert(fw);
            fw.FirmwareName = "v2";
            dao.Update(fw);
            // FirmwareDao's SearchByPK looks up by FirmwareNum (17), not by row id.
            Assert.Equal("v2", dao.SearchByPK(17).FirmwareName);
            dao.Delete(fw);
            // A firmware that is not found comes back as an empty object with Id 0 and null fields
            // rather than null, so callers check Id.
            var none = dao.SearchByPK(17);
            Assert.Equal(0, none.Id);
            Assert.Null(none.FirmwareName);
        }

        [Fact]
        public void InterruptDaoStoresAndUpdates()
        {
            var dao = session.CreateInterruptDao();
            var value = new Interrupt { InterruptContent = "暂停" };
            dao.Insert(value);
            value.InterruptContent = "继续";
            dao.Update(value);
            Assert.Equal("继续", dao.SearchByPk(value.Id).InterruptContent);
            // An interrupt that is not found is null, unlike the firmware and program-name
            // lookups.
            Assert.Null(dao.SearchByPk(value.Id + 1));
        }

        [Fact]
        public void LogoWarnDaoKeepsFlagAndNullImage()
        {
            var dao = session.CreateLogoWarnDao();
            // Program is a string code here, the key that SearchByProgram looks up.
            var value = new LogoWarn { Program = "P001", PlayIndex = -1, ContentType = "txt", ContentText = "欢迎", IsFrist = true };
            dao.Insert(value);
            var read = dao.SearchByProgram("P001");
            Assert.True(read.IsFrist);
            // An image that was never set reads back as null.
            Assert.Null(read.ContentImage);
            read.IsFrist = false;
            dao.Update(read);
            Assert.False(dao.SearchByProgram("P001").IsFrist);
            dao.Delete(read);
            Assert.Null(dao.SearchByProgram("P001"));
        }

        [Fact]
        public void LscDaoSearchesByScreenId()
        {
            var dao = session.CreateLscDao();
            var lsc = new Lsc { ScreenId = 3, ScnaMode = "1/16", ScnaModeNum = 16, LscKey = "k", LscDescription = "d" };
            dao.Insert(lsc);
            dao.Insert(new Lsc { ScreenId = 4, ScnaMode = "1/8", ScnaModeNum = 8, LscKey = "k2", LscDescription = "d2" });
            // LscDao's SearchByPK takes a screen id: 3 finds the first row, whose own id is 1, and
            // 6 finds nothing.
            Assert.Equal(lsc.Id, dao.SearchByPK(3).Id);
            Assert.Null(dao.SearchByPK(lsc.Id + 5));
            lsc.ScnaModeNum = 4;
            dao.Update(lsc);
            dao.Delete(dao.SearchByPK(4));
            // The one row left is screen 3's, showing its updated mode number 4, while screen 4's
            // row was deleted.
            Assert.Equal(new[] { 4 }, dao.SearchAll().Select(l => l.ScnaModeNum));
        }

        [Fact]
        public void OutlineDaoBatchProgramAndView()
        {
            var program = new Program { ProgramName = "剧本" };
            session.CreateProgramDao().Insert(program);
            var dao = session.CreateOutlineDao();
            var outlines = new List<Outline>
            {
                new Outline { Program = program.Id, ProgramName = "剧本", PlayIndex = 1, ContentType = "txt", ContentText = "a" },
                new Outline { Program = program.Id, ProgramName = "剧本", PlayIndex = 2, ContentType = "txt", ContentText = "b", ContentImage = "x" }
            };
            // The batch insert sets each outline's id.
            dao.Insert(outlines);
            Assert.Equal(outlines[1].Id, dao.SearchByPlayIndex(2).Id);
            outlines[0].ContentText = "c";
            dao.Update(outlines[0]);
            Assert.Equal(new[] { "c", "b" }, dao.SearchByProgram(program.Id).Select(o => o.ContentText));
            var view = dao.SearchViewByProgram(program.Id);
            // View rows carry the program's id in Id, one row per outline.
            Assert.Equal(new[] { program.Id, program.Id }, view.Select(v => v.Id));
            Assert.Equal("x", view.Single(v => v.PlayIndex == 2).ContentImage);
            dao.Delete(outlines[1]);
            Assert.Null(dao.SearchByPk(outlines[1].Id));
            dao.DeleteByProgram(program.Id);
            Assert.Empty(dao.SearchByProgram(program.Id));

            // a batch that fails part way ends its transaction: what the session stores next is committed
            Assert.ThrowsAny<Exception>(() => dao.Insert(new List<Outline> { outlines[0], new Outline { Program = program.Id, PlayIndex = 3, ContentType = "txt" } }));
            dao.Insert(outlines[1]);
            using (var conn = new SQLiteConnection("Data Source=" + TestDb.DbPath))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = "select count(*) from outline";
                Assert.Equal(1L, cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void ProgramDaoFindsByNameOrGivesEmptyProgram()
        {
            var dao = session.CreateProgramDao();
            var p = new Program { ProgramName = "一" };
            dao.Insert(p);
            dao.Insert(new Program { ProgramName = "二" });
            p.ProgramName = "三";
            dao.Update(p);
            // Lookup is by name: after the rename the old name finds nothing and yields an empty
            // Program with Id 0, while SearchByPK on a deleted id yields null.
            Assert.Equal(p.Id, dao.SearchByProgram("三").Id);
            var none = dao.SearchByProgram("一");
            Assert.Equal(0, none.Id);
            Assert.Null(none.ProgramName);
            dao.Delete(p);
            Assert.Null(dao.SearchByPK(p.Id));
            Assert.Equal(new[] { "二" }, dao.SearchAll().Select(x => x.ProgramName));
        }

        [Fact]
        public void ScreenDaoOrientationMainCardAndMaxId()
        {
            var dao = session.CreateScreenDao();
            // MaxId is 0 on an empty table.
            Assert.Equal(0, dao.MaxId());
            Screen a = NewScreen(1, 0), b = NewScreen(2, 1), c = NewScreen(3, 0);
            a.IsMainCard = true;
            foreach (var s in new[] { a, b, c }) dao.Insert(s);
            Assert.Equal(3, dao.MaxId());
            // SearchByHorizontal(true) returns the screens stored with Horizontal 0 (ids 1 and 3),
            // and false returns the one stored with 1.
            Assert.Equal(new[] { 1, 3 }, dao.SearchByHorizontal(true).Select(s => s.ScreenId));
            Assert.Equal(new[] { 2 }, dao.SearchByHorizontal(false).Select(s => s.ScreenId));
            // At the DAO level, moving the main card takes two calls: clear every flag, then set
            // b's by row id. ScreenHelper.SetMainCard gives the same single flag in one call.
            dao.ResetMainCard();
            dao.SetMainCard(b.Id);
            Assert.Equal(new[] { false, true, false }, dao.SearchAll().Select(s => s.IsMainCard));
            c.LibFontStyle = "黑体";
            dao.Update(c);
            Assert.Equal("黑体", dao.SearchByPK(c.Id).LibFontStyle);
            dao.Delete(c);
            Assert.Null(dao.SearchByPK(c.Id));
        }

        [Fact]
        public void ScriptDaoReadsProgramInLinkedPlayOrder()
        {
            var dao = session.CreateScriptDao();
            var program = new Program { ProgramName = "p" };
            session.CreateProgramDao().Insert(program);
            // Stored as ids 1, 2, 3, played 2 -> 3 -> 1.
            var s1 = NewScript(program.Id, "last", -1, false);
            dao.Insert(s1);
            var s2 = NewScript(program.Id, "first", 0, true);
            dao.Insert(s2);
            var s3 = NewScript(program.Id, "middle", s1.Id, false);
            dao.Insert(s3);
            // s2 is stored before s3 exists, so its link to s3's id (3) is set by a later update;
            // PlayIndex holds the next script's id, and -1 ends the chain.
            s2.PlayIndex = s3.Id;
            dao.Update(s2);
            // A script under another program id, which has no program row, checks that reads and
            // deletes stay within one program.
            dao.Insert(NewScript(program.Id + 1, "other", -1, true));
            // The result is the play order 2 -> 3 -> 1, not the stored order 1, 2, 3.
            Assert.Equal(new[] { "first", "middle", "last" }, dao.SearchByProgram(program.Id).Select(s => s.ContentText));
            // SearchByPlayIndex finds the script whose link points at the given id, here s3's
            // predecessor.
            Assert.Equal(s2.Id, dao.SearchByPlayIndex(s3.Id).Id);
            Assert.True(dao.SearchByPk(s2.Id).IsFrist);
            // View rows carry the program's name, one row per script.
            Assert.Equal(3, dao.SearchViewByProgram(program.Id).Count(v => v.ProgramName == "p"));
            dao.Delete(s3);
            Assert.Null(dao.SearchByPk(s3.Id));
            dao.DeleteByProgram(program.Id);
            Assert.Empty(dao.SearchByProgram(program.Id));
            Assert.Single(dao.SearchByProgram(program.Id + 1));
        }

        internal static Screen NewScreen(int screenId, int horizontal)
        {
            // Fixes every screen column the tests use; only the screen id and Horizontal vary.
            // CoreHelperTests builds its screens here as well.
            return new Screen { ScreenId = screenId, Name = "屏" + screenId, Width = 256, Height = 32, Horizontal = horizontal, LibEncoding = "GB2312", LibFontWidth = 16, LibFontHeight = 16, LibFontStyle = "宋体" };
        }

        internal static Script NewScript(int program, string text, int playIndex, bool first)
        {
            // Makes a script of program p with the given text, link and head flag; CoreHelperTests
            // passes 0 and false and leaves the linking to the helper.
            return new Script { Program = program, ProgramName = "p", PlayIndex = playIndex, ContentType = "txt", ContentText = text, IsFrist = first };
        }
    }
}
