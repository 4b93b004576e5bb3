/*
 * Tests the helper layer against the shared test database. ProgramHelper keeps each program's
 * scripts as a linked play order, ScreenHelper hands out free screen ids and one main card,
 * LogoWarnHelper stores its own linked list, and LscFileHelper parses a binary file of grouped
 * scan commands. The constructor resets the database and stores one program before each test, and
 * the script calls here all work on that program's id. Failures are checked by reading back what
 * the database still holds after the exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TorleTec.Core;
using TorleTec.Core.Helper;
using TorleTec.DB;
using Xunit;
using Screen = TorleTec.DB.Screen;

namespace TorleTec.Tests
{
    /// <summary>
    /// Shares the db collection with DbTests, so its resets of the one test file never run
    /// alongside theirs.
    /// </summary>
    [Collection("db")]
    public class CoreHelperTests : IDisposable
    {
        private readonly HelperCenter center;
        private readonly ProgramHelper programs;
        private readonly Program program = new Program { ProgramName = "p" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each starts from a rebuilt schema and a
        /// freshly stored program whose id the helpers filter on.
        /// </summary>
        public CoreHelperTests()
        {
            TestDb.Reset();
            center = new HelperCenter();
            programs = center.CreateProgramHelper();
            programs.InsertProgram(program);
        }

        public void Dispose()
        {
            center.Dispose();
        }

        private IList<Script> Played()
        {
            // Returns the program's scripts in linked play order, which the joined-text assertions
            // rely on.
            return programs.SearchScriptByProgram(program.Id);
        }

        private Script At(string text)
        {
            // Single throws when no script or more than one has the text, so every text used
            // within one test must be unique.
            return Played().Single(s => s.ContentText == text);
        }

        private Script New(string text)
        {
            // Builds an unlinked script, with play index 0 and not first, and leaves both links
            // for the helper to set.
            return DbTests.NewScript(program.Id, text, 0, false);
        }

        [Fact]
        public void PlayOrderIsKeptThroughInsertsAndDeletes()
        {
            // InsertScripts links the list in its own order: a, then b, then c.
            programs.InsertScripts(new List<Script> { New("a"), New("b"), New("c") });
            Assert.Equal("a b c", string.Join(" ", Played().Select(s => s.ContentText)));

            // InsertScript takes the new script, the one played before it, then the one after it:
            // x goes between a and b, and h, with no predecessor, becomes the new head.
            programs.InsertScript(New("x"), At("a"), At("b"));
            programs.InsertScript(New("h"), null, At("a"));
            Assert.Equal("h a x b c", string.Join(" ", Played().Select(s => s.ContentText)));

            // InsertScriptNext: next is played before the new script, prev after it.
            programs.InsertScriptNext(New("n"), At("a"), At("h"));
            // t follows c with nothing after it, and z, with nothing before it, goes ahead of h,
            // which gives the eight asserted below.
            programs.InsertScriptNext(New("t"), null, At("c"));
            programs.InsertScriptNext(New("z"), At("h"), null);
            Assert.Equal("z h n a x b c t", string.Join(" ", Played().Select(s => s.ContentText)));

            // DeleteScript takes the script, its predecessor and its successor; a null on either
            // side removes the head (z) or the tail (t).
            programs.DeleteScript(At("z"), null, At("h"));
            programs.DeleteScript(At("x"), At("a"), At("b"));
            programs.DeleteScript(At("t"), At("c"), null);
            var played = Played();
            Assert.Equal("h n a b c", string.Join(" ", played.Select(s => s.ContentText)));
            // After the head and tail are removed, the first flag has moved to h, and c, now last,
            // carries play index -1 to end the chain.
            Assert.Equal(new[] { true, false, false, false, false }, played.Select(s => s.IsFrist));
            Assert.Equal(-1, played.Last().PlayIndex);
            // The view has one row for each remaining script, five here.
            Assert.Equal(5, programs.SearchScriptViewsByProgram(program.Id).Count);
        }

        [Fact]
        public void FailedInsertRollsBackAndDeleteProgramTakesItsRows()
        {
            // Scripts are stored from the last one back; the first has no text, which the schema
            // refuses, so the already stored last one is rolled back too.
            var scripts = new List<Script> { New(null), New("b") };
            Assert.ThrowsAny<Exception>(() => programs.InsertScripts(scripts));
            // The id set on b before the failure stays on the object, but no row with that id
            // remains, which shows a rollback rather than a skipped insert.
            Assert.NotEqual(0, scripts[1].Id);
            Assert.Null(programs.SearchScript(scripts[1].Id));
            Assert.Empty(Played());

            // A fresh pair, linked a then b.
            programs.InsertScripts(new List<Script> { New("a"), New("b") });
            // The caller learns of a failed insert after a line; the lines stay as they were.
            Assert.ThrowsAny<Exception>(() => programs.InsertScriptNext(New(null), null, At("b")));
            Assert.Equal("a b", string.Join(" ", Played().Select(s => s.ContentText)));
            // The outline is added so that DeleteProgram is seen removing outlines as well as
            // scripts and the program row.
            programs.InsertOutline(new Outline { Program = program.Id, ProgramName = "p", PlayIndex = 1, ContentType = "txt", ContentText = "o" });
            programs.DeleteProgram(program);
            Assert.Null(programs.SearchByProgram(program.Id));
            Assert.Empty(Played());
            Assert.Empty(programs.SearchOutlineByProgram(program.Id));
        }

        [Fact]
        public void LogoWarnFailuresReachTheCallerAndLeaveTheStoredList()
        {
            var logos = center.CreateLogoWarnHelper();
            LogoWarn head = new LogoWarn { Program = "P001", ContentType = "txt", ContentText = "a" }, tail = new LogoWarn { Program = "P002", ContentType = "txt", ContentText = "b" };
            // Stored as a linked pair: the head's PlayIndex is set to the tail's id, which the
            // assertion at the end reads back.
            logos.InsertLogoWarns(new List<LogoWarn> { head, tail });

            // The schema refuses a logo without text: a list stored from its tail back keeps none of it.
            Assert.ThrowsAny<Exception>(() => logos.InsertLogoWarns(new List<LogoWarn> { new LogoWarn { Program = "P004", ContentType = "txt" }, new LogoWarn { Program = "P003", ContentType = "txt", ContentText = "c" } }));
            // P003 is the tail of the refused list, so it is the row stored before the failing
            // head, and it must be gone.
            Assert.Null(logos.SearchLogoWarnByProgram("P003"));
            // A single logo without text fails the same way when inserted between head and tail.
            Assert.ThrowsAny<Exception>(() => logos.InsertLogoWarn(new LogoWarn { Program = "P005", ContentType = "txt" }, head, tail));

            // Deleting the tail relinks a head whose text was cleared, which fails, so the tail stays.
            head.ContentText = null;
            Assert.ThrowsAny<Exception>(() => logos.DeleteLogoWarn(tail, head, null));
            // The head's stored link still names the tail's id, so its failed update did not go
            // through.
            Assert.Equal(tail.Id, logos.SearchLogoWarnByProgram("P001").PlayIndex);
            Assert.NotNull(logos.SearchLogoWarnByProgram("P002"));
        }

        [Fact]
        public void ScreenHelperAvailableIdsAndSingleMainCard()
        {
            var screens = center.CreateScreenHelper();
            // a takes screen id 1 and b takes 3, leaving 2, 4 and 5 free.
            Screen a = DbTests.NewScreen(1, 0), b = DbTests.NewScreen(3, 1);
            a.IsMainCard = true;
            screens.Insert(a);
            screens.Insert(b);
            // As asserted, a given second argument (5) comes first and the rest are the lowest
            // free ids: (2, 5) gives 5 then 2, and (3, null) gives 2, 4, 5.
            Assert.Equal(new byte[] { 5, 2 }, screens.AvailableIds(2, 5));
            Assert.Equal(new byte[] { 2, 4, 5 }, screens.AvailableIds(3, null));

            // The helper clears a's flag as it sets b's, so screen 3 is the only main card.
            screens.SetMainCard(b);
            Assert.Equal(new[] { 3 }, screens.SearchAll().Where(s => s.IsMainCard).Select(s => s.ScreenId));
            // MaxId is b's row id, the last one stored.
            Assert.Equal(b.Id, screens.MaxId());
        }
    }

    public class LscFileHelperTests
    {
        private static byte[] Le(int value, int size)
        {
            // Takes the first size bytes of BitConverter's machine-order bytes; on a little-endian
            // machine Le(300, 2) is { 0x2C, 0x01 }.
            return BitConverter.GetBytes(value).Take(size).ToArray();
        }

        private static byte[] Command(byte scanMode, string key, string description)
        {
            // Builds one command record in the layout ReadLrcFiles is expected to parse: a 4-byte
            // length, then scan mode, a 2-byte key length and the GB2312 key, a 2-byte description
            // length and the description, eight fixed bytes whose last is the table length, the
            // table, and five zero bytes. Key k2 with a 6-byte description gives a 29-byte body
            // and a 33-byte record.
            var gb = Encoding.GetEncoding("GB2312");
            var k = gb.GetBytes(key);
            var d = gb.GetBytes(description);
            var table = new byte[] { 9, 8, 7 };
            var lsc = new[] { scanMode }.Concat(Le(k.Length, 2)).Concat(k).Concat(Le(d.Length, 2)).Concat(d)
                .Concat(new byte[] { 4, 1, 0, 0, 16, 16, 0, (byte)table.Length }).Concat(table).Concat(new byte[5]).ToArray();
            return Le(lsc.Length, 4).Concat(lsc).ToArray();
        }

        private static byte[] Group(byte type, params byte[][] commands)
        {
            // A group is a type byte and a 4-byte body length in front of its concatenated
            // commands, a 5-byte header in all.
            var body = commands.SelectMany(c => c).ToArray();
            return new[] { type }.Concat(Le(body.Length, 4)).Concat(body).ToArray();
        }

        [Fact]
        public void ReadsGroupsOfCommandsBesideTheProgram()
        {
            var g1 = Group(1, Command(8, "k1", "八扫"), Command(16, "k2", "十六扫"));
            var g2 = Group(2, Command(8, "k3", "d"));
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, g1.Concat(g2).ToArray());
            try
            {
                var helper = new LscFileHelper();
                // ReadLrcFiles gets the path relative to the application start folder, while Read
                // below takes it as is.
                var files = helper.ReadLrcFiles(TestDb.FromStartup(path));
                Assert.Equal(new[] { "k1", "k2", "k3" }, files.Select(f => f.Key));
                Assert.Equal("十六扫", files[1].Description);
                Assert.Equal(new byte[] { 9, 8, 7 }, files[2].ConTableData);

                // Groups by each command's scan mode byte, not by the group type: k1 and k3 share
                // mode 8 although they sit in groups 1 and 2.
                var groups = helper.GroupByScanType(files);
                Assert.Equal(new[] { "k1", "k3" }, groups[8].Select(f => f.Key));
                Assert.Single(groups[16]);

                // Read yields each group's body without its 5-byte header, one array per group.
                Assert.Equal(new[] { g1.Length - 5, g2.Length - 5 }, helper.Read(path).Select(b => b.Length));
            }
            finally
            {
                // Runs even when an assertion fails, because GetTempFileName has already created
                // the file.
                File.Delete(path);
            }
        }
    }
}
