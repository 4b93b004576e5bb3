/*
 * Unit tests that pin the behaviour of the Dratarex.Utils helpers: BCD and little-endian integer
 * conversion, byte-array padding and comparison, string encoding and hex parsing, text
 * classification, the two-way BioDictionary, SeqList neighbour callbacks, the NumberPool
 * allocator, the name-driven CollectionUtils queries over the nested Item type and the shared
 * Items list, and the TextFile console printers. The TextFile test alone touches global state: it
 * redirects Console.Out and restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Dratarex.Utils;
using Dratarex.Utils.Collections;
using Xunit;

namespace TorleTec.Tests
{
    public class DratarexUtilsTests
    {
        [Fact]
        public void BcdRoundTrip()
        {
            // BCD keeps one decimal digit per nibble, so 42 becomes 0x42 and 0x42 reads back as
            // 42.
            Assert.Equal(0x42, 42.ToBCD());
            Assert.Equal(42, ByteUtils.ToBCDInt(0x42));
        }

        [Fact]
        public void IntBytesAreLittleEndian()
        {
            // The lowest byte comes first, so 0x12345678 is written 78 56 34 12.
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, IntegerUtils.ToBytes(0x12345678));
            // A two-byte array reads as the low half of the int, giving 0x1234.
            Assert.Equal(0x1234, new byte[] { 0x34, 0x12 }.ToInt());
            // Negative values round-trip through all four bytes: -2 is FE FF FF FF.
            Assert.Equal(-2, IntegerUtils.ToBytes(-2).ToInt());
            // only the first four bytes count
            Assert.Equal(0x04030201, new byte[] { 1, 2, 3, 4, 5 }.ToInt());
            // An empty array has no first byte, so reading it fails with IndexOutOfRangeException
            // instead of giving zero.
            Assert.Throws<IndexOutOfRangeException>(() => new byte[0].ToInt());
        }

        [Fact]
        public void ByteArrayHelpers()
        {
            byte[] data = { 1, 2, 3 };
            // Copy(2, 4) starts at index 2 and fills past the end of the source with zeros, so
            // only the 3 comes from data.
            Assert.Equal(new byte[] { 3, 0, 0, 0 }, data.Copy(2, 4));
            // SubBytes pads a short array with 0x20 up to the length, and the next line shows it
            // truncating a longer one.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x20, 0x20 }, new byte[] { 0x41, 0x42 }.SubBytes(4));
            Assert.Equal(new byte[] { 1, 2 }, data.SubBytes(2));
            Assert.Equal(new byte[] { 7, 7, 7 }, ByteUtils.Expand(7, 3));
            Assert.Equal(data, new List<byte>(data).ToByteArray());
            // Each byte becomes two uppercase hex digits, joined by commas with no trailing comma.
            Assert.Equal("0A,FF", ByteUtils.ToHexString(new byte[] { 0x0A, 0xFF }));
            Assert.Equal("", ByteUtils.ToHexString(new byte[0]));
            // EqualsTo compares element by element across an array and a list; a differing byte or
            // length gives false, and so do two nulls.
            Assert.True(ByteUtils.EqualsTo(data, new List<byte> { 1, 2, 3 }));
            Assert.False(ByteUtils.EqualsTo(data, new byte[] { 1, 2, 4 }));
            Assert.False(ByteUtils.EqualsTo(data, new byte[] { 1, 2 }));
            Assert.False(ByteUtils.EqualsTo(null, null));
        }

        [Fact]
        public void StringConversions()
        {
            // The sized overload pads with spaces: "AB" in four bytes is 41 42 20 20.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x20, 0x20 }, "AB".ToBytes(4));
            // With no encoding given the text is written as UTF-8, three bytes for this character.
            Assert.Equal(new byte[] { 0xE4, 0xB8, 0xAD }, "中".ToBytes());
            Assert.Equal("中文", Encoding.GetEncoding("GB2312").GetBytes("中文").ToCharString());
            // An explicit encoding is honoured, and in GBK the same character takes two bytes.
            Assert.Equal(new byte[] { 0xD6, 0xD0 }, "中".ToBytes(Encoding.GetEncoding("GBK")));
            // Tokens carry a 0x prefix and are split on commas by default; the second argument
            // changes the separator.
            Assert.Equal(new byte[] { 0x1F, 0x20 }, StringUtils.ToHexBytes("0x1F,0x20"));
            Assert.Equal(new byte[] { 0xAB, 0x01 }, StringUtils.ToHexBytes("0xAB 0x01", ' '));
            // Empty and null input both give null, not an empty array.
            Assert.Null(StringUtils.ToHexBytes(""));
            Assert.Null(StringUtils.ToHexBytes(null));
        }

        [Fact]
        public void TextClassification()
        {
            // The two checks draw different lines: IsNonEnglishChar counts the accented letter,
            // while ContainsNonEnglish below does not; digits and spaces count for neither.
            Assert.True(StringUtils.IsNonEnglishChar("abcé"));
            Assert.False(StringUtils.IsNonEnglishChar("abc 123"));
            Assert.True(StringUtils.ContainsNonEnglish("ab中"));
            Assert.False(StringUtils.ContainsNonEnglish("abcé"));
            // The expectations fix which run English returns: the leading "Hello " run, the run
            // after the leading digits, and an all-digit string unchanged.
            Assert.Equal("Hello ", StringUtils.English("Hello 世界"));
            Assert.Equal("世界", StringUtils.English("12世界ab"));
            Assert.Equal("123", StringUtils.English("123"));
        }

        [Fact]
        public void BioDictionaryMapsBothWays()
        {
            // The indexer setter adds a pair just as Add does, and both directions answer at once:
            // Value looks up by key, Key by value.
            var d = new BioDictionary<int, string>();
            d.Add(1, "a");
            d[2] = "b";
            Assert.Equal("a", d.Value(1));
            Assert.Equal(2, d.Key("b"));
            Assert.True(d.ContainsValue("b"));
            Assert.Equal(2, d.Count);
        }

        [Fact]
        public void BioDictionaryKeepsPairsOneToOne()
        {
            var d = new BioDictionary<int, string>();
            d.Add(1, "a");
            d.Add(1, "a"); // same pair again: nothing happens
            d.Add(1, "c"); // key keeps, value replaced, old reverse entry gone
            Assert.Equal("c", d[1]);
            Assert.False(d.ContainsValue("a"));
            Assert.Single(d);
            // A value already paired with another key is refused, and the message names the
            // existing pair.
            var ex = Assert.Throws<ArgumentException>(() => d.Add(2, "c"));
            Assert.Contains("[1,c] is paired", ex.Message);

            d.AddValue("c", 3); // value keeps, moves to the new key
            Assert.False(d.ContainsKey(1));
            Assert.Equal(3, d.Key("c"));
            d.Add(4, "x");
            // AddValue is refused the same way when the key already holds another value, here 4
            // holding x.
            Assert.Throws<ArgumentException>(() => d.AddValue("y", 4));

            // A pair is removed only when key and value both match; 3 is paired with c, not x.
            Assert.False(d.Remove(new KeyValuePair<int, string>(3, "x")));
            Assert.True(d.Remove(new KeyValuePair<int, string>(3, "c")));
            Assert.False(d.ContainsValue("c"));
            // RemoveValue drops the pair from both sides, so key 4 goes too and a later Remove(4)
            // finds nothing.
            Assert.True(d.RemoveValue("x"));
            Assert.False(d.ContainsKey(4));
            Assert.False(d.Remove(4));
            Assert.Empty(d);
        }

        [Fact]
        public void SeqListReportsNeighbours()
        {
            var seq = new SeqList<string>();
            var calls = new List<string>();
            // The handler gets the item, then its previous and next neighbours at the time of the
            // change; an absent neighbour adds nothing, so the first add logs "a::".
            SeqList<string>.Handle h = (c, p, n) => calls.Add(c + ":" + p + ":" + n);
            seq.Add("a", h);
            seq.Add("c", h);
            seq.Add("b", 1, h);
            seq.Add("d", 9, h); // out of range appends
            seq.Remove("c", h);
            seq.Remove("zz", h); // absent: no call
            // Trace: a alone; c after a; b inserted at 1 between a and c; d appended after c;
            // removing c reports its neighbours then, b and d.
            Assert.Equal(new[] { "a::", "c:a:", "b:a:c", "d:c:", "c:b:d" }, calls);
            Assert.Equal(new[] { "a", "b", "d" }, seq.Result);
        }

        [Fact]
        public void NumberPoolGivesSmallestFreePositive()
        {
            // Next hands out the smallest positive number not taken and marks it taken, so after 3
            // the next gap is 5.
            var pool = new NumberPool(new List<int> { 1, 2, 4 });
            Assert.Equal(3, pool.Next());
            Assert.Equal(5, pool.Next());
            // Numbers are counted per occurrence, so 6 added twice stays taken after one Remove
            // and Next moves on to 7.
            pool.Add(6);
            pool.Add(6);
            pool.Remove(6); // one of two occurrences: still taken
            Assert.Equal(7, pool.Next());
            // Removing 2 frees it, and as the smallest gap it is the next number handed out.
            pool.Remove(2);
            Assert.Equal(2, pool.Next());
        }

        /// <summary>
        /// Gives CollectionUtils string and int properties and a one-argument method to look up by
        /// name.
        /// </summary>
        public class Item
        {
            public string Name { get; set; }
            public string Kind { get; set; }
            public int Qty { get; set; }
            public int Times(int n) { return Qty * n; }
        }

        /// <summary>
        /// Qty values are 1, 2 and 3, and a and c share Kind x.
        /// </summary>
        private static readonly List<Item> Items = new List<Item>
        {
            new Item { Name = "a", Kind = "x", Qty = 1 },
            new Item { Name = "b", Kind = "y", Qty = 2 },
            new Item { Name = "c", Kind = "x", Qty = 3 },
        };

        [Fact]
        public void CollectionUtilsSelectWhereSumGroup()
        {
            // Select reads the named property of each item in list order; passing true drops
            // repeats and keeps first-seen order.
            Assert.Equal(new[] { "x", "y", "x" }, CollectionUtils.Select<Item, string>(Items, "Kind"));
            Assert.Equal(new[] { "x", "y" }, CollectionUtils.Select<Item, string>(Items, "Kind", true));
            // SelectMethod calls Times(2) on each item, doubling each Qty.
            Assert.Equal(new[] { 2, 4, 6 }, CollectionUtils.SelectMethod<Item, int>(Items, "Times", false, 2));
            // Where filters on Kind equal to "x" and returns each match's Name; the forms without
            // a result name return the items, and passing Items[1] matches only that item here.
            Assert.Equal(new[] { "a", "c" }, CollectionUtils.Where<Item, string>(Items, "Kind", "x", "Name"));
            Assert.Single(CollectionUtils.Where<Item>(Items, "Qty", 2));
            Assert.Single(CollectionUtils.Where(Items, Items[1]));
            Assert.Equal(new[] { "b" }, CollectionUtils.Where<Item, string>(Items, Items[1], "Name"));
            // Summing a property gives a decimal, 1 + 2 + 3 = 6m, while summing a list of int or
            // decimal keeps the element type.
            Assert.Equal(6m, CollectionUtils.Sum(Items, "Qty"));
            Assert.Equal(6, CollectionUtils.Sum(new List<int> { 1, 2, 3 }));
            Assert.Equal(1.5m, CollectionUtils.Sum(new List<decimal> { 1m, 0.5m }));

            // GroupBy keys each item by Kind and keeps list order inside a group; the three-type
            // form stores each Name instead of the item.
            var groups = CollectionUtils.GroupBy<string, Item>(Items, "Kind");
            Assert.Equal(new[] { Items[0], Items[2] }, groups["x"]);
            Assert.Equal(new[] { "b" }, CollectionUtils.GroupBy<string, Item, string>(Items, "Kind", "Name")["y"]);
            // Grouping by Times(0) puts every item under key 0, since each Qty times zero is zero.
            Assert.Equal(3, CollectionUtils.GroupByMethod<int, Item>(Items, "Times", 0)[0].Count);

            // Dictionary forms sum across every list: Qty gives 1 + 3 + 2 = 6, and Times(2) gives
            // 2 + 6 + 4 = 12.
            var byKind = new Dictionary<string, IList<Item>> { { "x", groups["x"] }, { "y", groups["y"] } };
            Assert.Equal(6m, CollectionUtils.Sum(byKind, "Qty"));
            Assert.Equal(12m, CollectionUtils.SumMethod(byKind, "Times", 2));
            // One item per key: Qty gives 1 + 3 = 4, and Times(3) gives 3 + 9 = 12.
            var byName = new Dictionary<string, Item> { { "a", Items[0] }, { "c", Items[2] } };
            Assert.Equal(4m, CollectionUtils.Sum(byName, "Qty"));
            Assert.Equal(12m, CollectionUtils.SumMethod(byName, "Times", 3));
            // Plain dictionaries sum their values, 2 + 3 = 5, in the value type.
            Assert.Equal(5, CollectionUtils.Sum(new Dictionary<int, int> { { 1, 2 }, { 2, 3 } }));
            Assert.Equal(5m, CollectionUtils.Sum(new Dictionary<int, decimal> { { 1, 2m }, { 2, 3m } }));
        }

        [Fact]
        public void CollectionUtilsNameAndTypeRules()
        {
            // unknown names give empty results or 0
            Assert.Empty(CollectionUtils.Select<Item, string>(Items, "Nope"));
            Assert.Empty(CollectionUtils.Where<Item>(Items, "Nope", 1));
            Assert.Empty(CollectionUtils.Where<Item, string>(Items, "Kind", "x", "Nope"));
            Assert.Empty(CollectionUtils.GroupBy<string, Item>(Items, "Nope"));
            Assert.Equal(0m, CollectionUtils.Sum(Items, "Nope"));
            // boxed values must match the property type exactly
            Assert.Empty(CollectionUtils.Where<Item>(Items, "Qty", 2L));
            // Reading the int property as long fails with InvalidCastException, as unboxing an int
            // into a long does.
            Assert.Throws<InvalidCastException>(() => CollectionUtils.Select<Item, long>(Items, "Qty"));
        }

        [Fact]
        public void TextFileReadsAndPrints()
        {
            // GetTempFileName creates the file, and the finally block deletes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            // The printers write to the console, so Console.Out is saved to be restored on both
            // paths.
            TextWriter old = Console.Out;
            try
            {
                File.WriteAllBytes(file, new byte[] { 0x41, 0x42 });
                var sw = new StringWriter();
                // the file is still open for writing elsewhere, as an editor would hold it
                using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    // A two-byte file with no other marks yields Encoding.Default, and reading
                    // must work while another handle keeps the file open for read and write.
                    Assert.Equal(Encoding.Default, TextFile.GetEncoding(file));
                    Console.SetOut(sw);
                    // PrintBinary prints the path, then the bytes as comma-separated hex, and
                    // stops at the end of the file instead of padding to 5.
                    TextFile.PrintBinary(file, 5); // file shorter than n
                }
                // PrintChars runs after the handle closes and still writes into the StringWriter;
                // each of the 3 requested entries is numbered from 1, each file byte is shown with
                // a 00 after it, and the entry past the end shows 00,00.
                TextFile.PrintChars(file, 3);
                // Restored as soon as printing ends; finally repeats this when an exception skips
                // it.
                Console.SetOut(old);
                string nl = Environment.NewLine;
                Assert.Contains(file + nl + "41,42" + nl, sw.ToString());
                Assert.Contains(file + nl + "1=41,00" + nl + "2=42,00" + nl + "3=00,00" + nl, sw.ToString());
            }
            finally
            {
                Console.SetOut(old);
                File.Delete(file);
            }
        }
    }
}
