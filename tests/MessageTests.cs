/*
 * Unit tests for the TorleTec message layer. They cover the CRC helpers, the frame layout and
 * marker escaping of ZmMessageCodec, the body bytes of every request message, and reply parsing
 * including errors and short frames. They also check the byte layout and parse-back of the
 * program, font, control parameter, scanning and firmware files, and how WriteFileMessage.Pack
 * splits a file into pages. Expected bytes are written as spaced hex and compared through H, and
 * replies are built by framing a raw body with the same codec and decoding it, so every reply test
 * passes through both Encode and Decode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CRC;
using TorleTec.Message;
using TorleTec.Message.ControlConf;
using TorleTec.Message.Files;
using TorleTec.Message.LedDisplayConf;
using TorleTec.Message.OfsConf;
using Xunit;

namespace TorleTec.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Formats bytes as two-digit uppercase hex joined by single spaces, the form of every
        /// expected string here.
        /// </summary>
        private static string H(IEnumerable<byte> bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Joins the parts into one byte array: strings as ASCII, byte arrays as they are, anything
        /// else through Convert.ToByte, which throws for values outside 0 to 255.
        /// </summary>
        private static byte[] B(params object[] parts)
        {
            var r = new List<byte>();
            foreach (object p in parts)
            {
                if (p is string) r.AddRange(Encoding.ASCII.GetBytes((string)p));
                else if (p is byte[]) r.AddRange((byte[])p);
                else r.Add(Convert.ToByte(p));
            }
            return r.ToArray();
        }

        private const string Head8 = "A5 A5 A5 A5 A5 A5 A5 A5";

        // A message with a given body, used to frame replies the way a controller sends them.
        private class Raw : AbstractZmMessage<bool>
        {
            /// <summary>
            /// Raw frames a given body: CmdGroup and Cmd read its first two bytes, Result returns
            /// it whole, and it offers no reply parser because it only builds replies.
            /// </summary>
            private readonly byte[] body;
            public Raw(byte[] body) { this.body = body; }
            public override byte CmdGroup { get { return body[0]; } }
            public override byte Cmd { get { return body[1]; } }
            public override IZmReplyMessage<bool> CreateReplyMessage() { return null; }
            public override IList<byte> Result() { return body; }
        }

        /// <summary>
        /// Frames the body with default headers and decodes it with the given parser, so parsing is
        /// tested on whole frames, escaping and CRC included.
        /// </summary>
        private static ReplyResult<T> Reply<T>(IZmReplyMessage<T> parser, params object[] body)
        {
            var frame = ZmMessageCodec.Encode(new PrimaryHeader(), new SecondaryHeader(), new Raw(B(body)));
            return ZmMessageCodec.Decode(parser, frame);
        }

        [Fact]
        public void CrcCheckValues()
        {
            // The nine ASCII digits are the usual CRC check input; 0x4B37 and 0xCBF43926 are the
            // standard CRC-16/MODBUS and CRC-32 check values for it.
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            var c16 = new CRC16();
            c16.Crc(check);
            Assert.Equal(0x4B37, c16.Value);
            var c32 = new Crc32();
            c32.Crc(check);
            Assert.Equal(unchecked((int)0xCBF43926), c32.Value);
            // The codec helpers return the CRC as bytes, low byte first.
            Assert.Equal("37 4B", H(ZmMessageCodec.CRC16(check)));
            Assert.Equal("26 39 F4 CB", H(ZmMessageCodec.CRC32(check)));
        }

        [Fact]
        public void EncodeFrameLayout()
        {
            // send mode 0: reply mode follows HasReply; CRC16 over header, length and body, low byte first
            var sh = new SecondaryHeader { SendMode = 0 };
            // After the eight A5 start bytes come send mode, screen id, 57 00, reply mode 01
            // because ping expects a reply, a zero, body length 2 little-endian, body A2 00, CRC16
            // 4D D4, and the 5A end byte.
            Assert.Equal(Head8 + " 00 00 57 00 01 00 02 00 A2 00 4D D4 5A",
                H(ZmMessageCodec.Encode(new PrimaryHeader(), sh, new PingMessage())));
            var noReply = ZmMessageCodec.Encode(new PrimaryHeader(), sh, new PageUpDownMessage());
            // Byte 12 is the reply mode; page up/down expects no reply, so send mode 0 writes 00
            // there.
            Assert.Equal(0x00, noReply[12]);
            // other send modes keep the reply mode as set
            var sh3 = new SecondaryHeader { ReplyMode = 0x01, ScreenId = 7 };
            // The default send mode is 3, and with it ReplyMode 01 and screen 7 go out as set.
            Assert.Equal(Head8 + " 03 07 57 00 01 00", H(ZmMessageCodec.Encode(new PrimaryHeader(), sh3, new PageUpDownMessage()).Take(14)));
        }

        [Fact]
        public void EncodeEscapesMarkersAndDecodeUndoesIt()
        {
            // iso-8859-1 maps each of the four characters to one byte, putting A5, A6, 5A and 5B
            // in the body.
            var msg = WriteInterruptMessage.Pack("\u00A5\u00A6\u005A\u005B", 0, 0, Encoding.GetEncoding("iso-8859-1"));
            var frame = ZmMessageCodec.Encode(new PrimaryHeader(), new SecondaryHeader(), msg);
            // Escaping replaces each marker with two bytes: A5 becomes A6 02, A6 becomes A6 01, 5A
            // becomes 5B 02 and 5B becomes 5B 01; the length field still counts the 10 unescaped
            // body bytes, and the CRC is the same as without escaping.
            Assert.Equal(Head8 + " 03 00 57 00 00 00 0A 00 A1 09 00 00 04 00 A6 02 A6 01 5B 02 5B 01 62 91 5A", H(frame));
            // Passing false skips escaping and leaves the markers bare.
            var raw = ZmMessageCodec.Encode(new PrimaryHeader(), new SecondaryHeader(), msg, false);
            Assert.Equal(Head8 + " 03 00 57 00 00 00 0A 00 A1 09 00 00 04 00 A5 A6 5A 5B 62 91 5A", H(raw));

            // Decode undoes the escaping; the body it returns still carries the CRC and the end
            // byte.
            var back = ZmMessageCodec.Decode(new AckNackReplyMessage(), frame);
            Assert.Equal("03 00 57 00 00 00 0A 00", H(back.SecondaryHeader));
            Assert.Equal("A1 09 00 00 04 00 A5 A6 5A 5B 62 91 5A", H(back.Body));
        }

        [Fact]
        public void EveryMessageBody()
        {
            // Time bytes are BCD: century and year, month, day, weekday with Tuesday as 02 and
            // Sunday as 07, then hour, minute and second.
            var t = new DateTime(2024, 3, 5, 14, 7, 9); // a Tuesday
            var sunday = new DateTime(2024, 3, 10, 0, 0, 0);
            // DeleteFileMessage writes a two-byte count and cuts each name to four bytes,
            // ReadFileListMessage sends only the first two DirOffset bytes, ReadFileMessage and
            // CheckFileOffsetMessage share A1 07, WriteInterruptMessage.Pack writes its two
            // numbers, a two-byte length and the text with CR LF reduced to LF, and PageLock 0x103
            // goes out low byte first.
            var cases = new Dictionary<string, IList<byte>>
            {
                { "A1 00", new FormatMessage().Result() },
                { "A1 01 02 00 50 30 30 31 4C 4F 4E 47", new DeleteFileMessage { Files = { "P001", "LONGER" } }.Result() },
                { "A1 02 50 30 30 31 1E 00 00 00 01 02 03 04", new WriteFileInfoMessage { FileName = "P001", Length = 30, CRC32 = new byte[] { 1, 2, 3, 4 } }.Result() },
                { "A1 04", new CheckFileListMessage().Result() },
                { "A1 05 01 00", new ReadFileListMessage { DirOffset = new byte[] { 1, 0, 0, 0 } }.Result() },
                { "A1 06", new CheckRemainSpaceMessage().Result() },
                { "A1 07 50 30 30 31", new ReadFileMessage { File = "P001" }.Result() },
                { "A1 07", new CheckFileOffsetMessage().Result() },
                { "A1 08 50 30 30 31 00 01 00 00", new ReadFileAddrMessage { File = "P001", DataAddr = new byte[] { 0, 1, 0, 0 } }.Result() },
                { "A1 09 01 02 03 00 61 0A 62", WriteInterruptMessage.Pack("a\r\nb", 1, 2, Encoding.ASCII).Result() },
                { "A2 00", new PingMessage().Result() },
                { "A2 01", new ResetMessage().Result() },
                { "A2 02", new QueryStatusMessage().Result() },
                { "A2 03 20 24 03 05 02 14 07 09", new CorrectSysTimeMessage { SystemTime = t }.Result() },
                { "A2 03 20 24 03 10 07 00 00 00", new CorrectSysTimeMessage { SystemTime = sunday }.Result() },
                { "A2 04", new QueryFirmwareMessage().Result() },
                { "A2 05 46 30 30 31", new ActiveFirmwareMessage { FirmwareName = "F001" }.Result() },
                { "A3 00 09", new SetBrightnessMessage { BrightnessValue = 9 }.Result() },
                { "A3 01 01", new TurnOnOffSysMessage { TurnOnOff = 1 }.Result() },
                { "A3 02 02", new PageUpDownMessage { PageUpDown = 2 }.Result() },
                { "A3 03 01 50 30 30 31", new ProgramLockMessage { LockType = 1, ProgramName = "P001" }.Result() },
                { "A3 04 50 30 30 31 03 01", new PageLockMessage { ProgramLock = "P001", PageLock = 0x103 }.Result() },
                { "A3 05 01", new WarningMessage { WarnLock = 1 }.Result() },
            };
            foreach (var c in cases)
                Assert.Equal(c.Key, H(c.Value));
        }

        [Fact]
        public void AckNackAndReplyErrors()
        {
            // A0 00 with error 0 is an ACK and A0 01 is a NACK; Value is true only for the ACK.
            var ack = Reply(new AckNackReplyMessage(), 0xA0, 0x00, 0x00);
            Assert.True(ack.IsAck());
            Assert.True(ack.Value);
            var nack = Reply(new AckNackReplyMessage(), 0xA0, 0x01, 0x00);
            Assert.True(nack.IsNack());
            Assert.False(nack.Value);
            // a command accepted with error code zero may echo its own group and command
            Assert.True(Reply(new AckNackReplyMessage(), 0xA2, 0x01, 0x00).Value);

            // an error code skips the payload
            var err = Reply(new QueryStatusReplyMessage(), 0xA2, 0x02, 0x05);
            // Error code 5 maps through ERR_MAP to ERR_CHECKSUM; the map has 17 entries, keyed by
            // the reply's error byte.
            Assert.Equal(5, err.CmdError);
            Assert.Null(err.Value);
            Assert.Equal(CmdErrorType.ERR_CHECKSUM, ReplyResult<StatusInfo>.ERR_MAP[err.CmdError]);
            Assert.Equal(17, ReplyResult<bool>.ERR_MAP.Count);

            // too short to hold group, command and error code
            var shortReply = ZmMessageCodec.Decode(new AckNackReplyMessage(), new byte[18]);
            // An 18-byte frame is too short to parse, so command and error code both read 0xFF and
            // it counts as neither ACK nor NACK.
            Assert.Equal(0xFF, shortReply.Cmd);
            Assert.Equal(0xFF, shortReply.CmdError);
            Assert.False(shortReply.IsAck() || shortReply.IsNack());
        }

        [Fact]
        public void ControlReplies()
        {
            // The firmware payload is a four-character name, an eight-character version and a
            // 19-character date-time text, all ASCII.
            var fw = Reply(new QueryFirmwareReplyMessage(), 0xA2, 0x04, 0x00, "F001", "V1.02.03", "2020-01-31 12:00:00").Value;
            Assert.Equal("F001", fw.FirmwareName);
            Assert.Equal("V1.02.03", fw.FirmwareVersion);
            Assert.Equal(new DateTime(2020, 1, 31, 12, 0, 0), fw.FirmwareDateTime);

            // Status payload: on/off, brightness, file status, eight BCD time bytes laid out as in
            // the time message, program number, then file name.
            var st = Reply(new QueryStatusReplyMessage(), 0xA2, 0x02, 0x00, 1, 0xA5, 2,
                0x20, 0x24, 0x03, 0x05, 0x02, 0x14, 0x07, 0x09, 3, "P001").Value;
            Assert.Equal(1, st.OnOff);
            Assert.Equal(0xA5, st.Brightness);
            Assert.Equal(2, st.FileStatus);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), st.SystemTime);
            Assert.Equal(3, st.ProgramNUM);
            Assert.Equal("P001", st.FileName);
        }

        [Fact]
        public void FileSystemReplies()
        {
            // Multi-byte numbers are little-endian, so 02 01 gives 0x0102 and 00 00 5A 00 gives
            // 0x5A0000; the write-file reply keeps its four bytes raw.
            Assert.Equal(0x0102, Reply(new CheckFileListReplyMessage(), 0xA1, 0x04, 0, 0x02, 0x01).Value.DirList);
            Assert.Equal(0x5A0000, Reply(new CheckRemainSpaceReplyMessage(), 0xA1, 0x06, 0, 0, 0, 0x5A, 0).Value.SizeAvailable);
            Assert.Equal("01 02 03 04", H(Reply(new WriteFileReplyMessage(), 0xA1, 0x03, 0, 1, 2, 3, 4).Value));

            // Read-file payload: four-character name, four-byte length, four CRC32 bytes; an empty
            // payload leaves the name as ????.
            var rf = Reply(new ReadFileReplyMessage(), 0xA1, 0x07, 0, "P001", 59, 0, 0, 0, 9, 8, 7, 6).Value;
            Assert.Equal("P001", rf.FileName);
            Assert.Equal(59, rf.Length);
            Assert.Equal("09 08 07 06", H(rf.CRC32));
            Assert.Equal("????", Reply(new ReadFileReplyMessage(), 0xA1, 0x07, 0).Value.FileName);

            // Offset payload: operating flag, name, length 10 01 00 00 = 0x110, CRC32, then
            // offset; with no payload IsOperating reads 2.
            var off = Reply(new CheckFileOffsetReplyMessage(), 0xA1, 0x07, 0, 1, "P002", 0x10, 0x01, 0, 0, 1, 2, 3, 4, 0, 2, 0, 0).Value;
            Assert.Equal(1, off.IsOperating);
            Assert.Equal("P002", off.FileName);
            Assert.Equal(0x110, off.Length);
            Assert.Equal("01 02 03 04", H(off.CRC32));
            Assert.Equal("00 02 00 00", H(off.FileOffset));
            Assert.Equal(2, Reply(new CheckFileOffsetReplyMessage(), 0xA1, 0x07, 0).Value.IsOperating);

            // List payload: directory offset 4 as two bytes, then 2 0 matching the two entries,
            // last-block flag 1, then entries of four-byte ID, 32-byte name, four-byte length and
            // four CRC32 bytes.
            var list = Reply(new ReadFileListReplyMessage(), 0xA1, 0x05, 0, 4, 0, 2, 0, 1,
                "P001", "name-one".PadRight(32), 59, 0, 0, 0, 1, 2, 3, 4,
                "C001", new string(' ', 32), 30, 0, 0, 0, 5, 6, 7, 8).Value;
            Assert.Equal(4, list.DirOffset);
            Assert.True(list.LastBlock);
            Assert.Equal(new[] { "P001", "C001" }, list.Files.Select(f => f.ID));
            Assert.Equal("name-one".PadRight(32), Encoding.ASCII.GetString(list.Files[0].Name));
            Assert.Equal(30, list.Files[1].Length);
            Assert.Equal("05 06 07 08", H(list.Files[1].CRC32));
        }

        [Fact]
        public void ReadFileAddrReplyBlocks()
        {
            var data = Enumerable.Range(0, 512).Select(i => (byte)i).ToArray();
            // Block payload: name, last-block flag 0, address 00 01 00 00 = 256, data length 00 02
            // = 512, then the data; NextBlockAddr is the sum of address and length.
            var blk = Reply(new ReadFileAddrReplyMessage(), 0xA1, 0x08, 0, "P001", 0, 0, 1, 0, 0, 0x00, 0x02, data).Value;
            Assert.Equal("P001", blk.FileName);
            Assert.False(blk.LastBlock);
            Assert.Equal(data, blk.Data);
            Assert.Equal("00 03 00 00", H(blk.NextBlockAddr)); // 256 + 512

            // a NACK reads as an empty last block
            var empty = Reply(new ReadFileAddrReplyMessage(), 0xA0, 0x01, 0, "P001", 1, 0, 1, 0, 0, 1, 0, 0x33).Value;
            // The payload after the NACK is ignored, leaving no data and a zero next address.
            Assert.True(empty.LastBlock);
            Assert.Null(empty.Data);
            Assert.Equal("00 00 00 00", H(empty.NextBlockAddr));
        }

        [Fact]
        public void ProgramTextFileBytesAndParseBack()
        {
            // StayTime is not set and goes out as 5.
            var f = new ProgramTextFile(Encoding.ASCII) { StuntType = 1, MoveSpeed = 2 };
            f.LoadData(new[] { "AB", "C" });
            // Layout: type 00, name P010, length 59 little-endian, header bytes, then at offset 41
            // stunt type, speed, stay time, page count 2, text length 5 and the lines each ending
            // in LF, then a CRC32 over the first 55 bytes.
            var bytes = f.Result().ToArray();
            Assert.Equal(59, f.Length);
            Assert.Equal(59, bytes.Length);
            Assert.Equal("00 50 30 31 30 3B 00 00 00 41 42 43 44 20", H(bytes.Take(14)));
            Assert.Equal("01 02 05 02 00 05 00 00 00 41 42 0A 43 0A", H(bytes.Skip(41).Take(14)));
            Assert.Equal(H(ZmMessageCodec.CRC32(bytes.Take(55).ToList())), H(bytes.Skip(55)));
            Assert.Equal(bytes.Skip(55), f.CRC());

            // Parsing reads the same fields back, including the page count and both lines.
            var back = new ProgramTextFile(Encoding.ASCII, bytes);
            Assert.Equal("P010", back.FileName);
            Assert.Equal(new byte[] { 1, 2, 5 }, new[] { back.StuntType, back.MoveSpeed, back.StayTime });
            Assert.Equal(2, back.PageCount);
            Assert.Equal(f.Data, back.Data);

            // 58 bytes, one short of the file, throw a plain Exception, while 49 zero bytes parse
            // with the name left as ????.
            Assert.Throws<Exception>(() => new ProgramTextFile(Encoding.ASCII, bytes.Take(58).ToArray()));
            Assert.Equal("????", new ProgramTextFile(Encoding.ASCII, new byte[49]).FileName);
        }

        [Fact]
        public void FontStyleFileBytes()
        {
            string lib = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(lib, new byte[] { 1, 2, 3 });
                var f = new FontStyleFile { FontWidth = 16, FontHeight = 16, FontEncode = FontStyleFile.EncodeType.GB2312 };
                f.LoadFile(lib);
                var bytes = f.Result().ToArray();
                Assert.Equal(19, f.Length);
                // Layout: type 03, name O010, length 19, width 16, height 16, the library bytes,
                // encoding 01 for GB2312, then a CRC32 over those 15 bytes.
                Assert.Equal("03 4F 30 31 30 13 00 00 00 10 10 01 02 03 01", H(bytes.Take(15)));
                Assert.Equal(ZmMessageCodec.CRC32(bytes.Take(15).ToList()), f.CRC());
                Assert.Equal(f.CRC(), bytes.Skip(15));
                // Result writes the encoding byte from the current setting, so GBK gives 02.
                f.FontEncode = FontStyleFile.EncodeType.GBK;
                Assert.Equal(0x02, f.Result()[14]);
            }
            finally
            {
                File.Delete(lib);
            }
        }

        [Fact]
        public void ControlParameterFileBytesAndParseBack()
        {
            var f = new ControlParameterFile { FileName = "C002", Baudrate = 3, ScreenWith = 0x140, ScreenHeight = 48, Horizontal = false,
                ScreenID = 5, Color = 2, Mirror = true, OE = 1, DA = 1, RowOrder = 1, FreqPar = 2, OEWidth = 3, OEAngle = 1,
                FaultProcessMode = 3, CommTimeout = 4, RunMode = 9, LogMode = 1 };
            var bytes = f.Result().ToArray();
            // Layout: type 01, name C002, length 30, baud rate, width 0x140 as 40 01, height 48 in
            // two bytes, Horizontal as 00, one byte for each remaining setting in the order set
            // above, then a CRC16 over the first 28 bytes.
            Assert.Equal(30, bytes.Length);
            Assert.Equal("01 43 30 30 32 1E 00 00 00 03 40 01 30 00 00 05 02 01 01 01 01 02 03 01 03 04 09 01", H(bytes.Take(28)));
            Assert.Equal(ZmMessageCodec.CRC16(bytes.Take(28).ToList()), f.CRC());
            Assert.Equal(f.CRC(), bytes.Skip(28));
            // Parsing the bytes and writing them again gives the same 30 bytes.
            Assert.Equal(bytes, new ControlParameterFile(bytes).Result());
        }

        [Fact]
        public void ScanningFileBytes()
        {
            var f = new ScanningFile { FileName = "S002", ScanMode = 8, ConfNum = 1, RowsPerChannel = 16, UMode = 2, ColFloadMode = 1,
                UnitWidth = 32, UnitHeight = 16, Reverse = new byte[] { 1, 2, 3, 4, 5 }, ConTableLength = 2, ConTableData = new byte[] { 7, 9 } };
            var bytes = f.Result().ToArray();
            // Layout: type 02, name S002, length 89, scan mode, config count, rows per channel,
            // one unchecked byte, UMode, column load mode, unit width and height, the five reverse
            // bytes, table length and table data; the two CRC16 bytes start at 87.
            Assert.Equal(89, bytes.Length);
            Assert.Equal("02 53 30 30 32 59 00 00 00 08 01 10", H(bytes.Take(12)));
            Assert.Equal("02 01 20 10 01 02 03 04 05 02 07 09", H(bytes.Skip(13).Take(12)));
            Assert.Equal(ZmMessageCodec.CRC16(bytes.Take(87).ToList()), f.CRC());
            Assert.Equal(f.CRC(), bytes.Skip(87));
        }

        [Fact]
        public void FirmwareFileAddsByteSum()
        {
            var f = new FirmwareFile { BinFileDate = new byte[] { 0x01, 0xFF, 0x10 } };
            // The checksum is the plain byte sum written little-endian: 01 + FF + 10 = 0x110 gives
            // 10 01 00 00.
            Assert.Equal("01 FF 10 10 01 00 00", H(f.Result()));
            Assert.Equal(7, f.Length);
            Assert.Equal("10 01 00 00", H(f.CRC()));
        }

        [Fact]
        public void WriteFileMessagePackSplitsIntoPages()
        {
            // 996 bytes + 4 checksum = 1000; page size 372
            var fw = new FirmwareFile { BinFileDate = Enumerable.Range(0, 996).Select(i => (byte)i).ToArray() };
            byte[] all = fw.Result().ToArray();
            // Pages hold 372 bytes, at addresses 0, 372 and 744, with the last carrying the
            // remaining 256; joined, they give back the whole file.
            var packs = WriteFileMessage.Pack(fw, true);
            Assert.Equal(new[] { 0, 372, 744 }, packs.Select(p => BitConverter.ToInt32(p.BlockAddr, 0)));
            Assert.Equal(new[] { 372, 372, 256 }, packs.Select(p => p.Data.Length));
            Assert.Equal(new[] { false, false, true }, packs.Select(p => p.LastBlock));
            Assert.Equal(all, packs.SelectMany(p => p.Data));
            var last = packs[2].Result();
            // Page header: A1 03, name F001, file length 1000 as E8 03 00 00, overwrite 01, last
            // block 01, address 744 as E8 02 00 00, data length 256 as 00 01, then the data.
            Assert.Equal("A1 03 46 30 30 31 E8 03 00 00 01 01 E8 02 00 00 00 01", H(last.Take(18)));
            Assert.Equal(all.Skip(744), last.Skip(18));

            // Resuming from 372 skips the first page, keeps the full file length and carries
            // overwrite false; starting at 1000 leaves nothing to send.
            var resumed = WriteFileMessage.Pack(fw, false, 372);
            Assert.Equal(2, resumed.Count);
            Assert.Equal(372, BitConverter.ToInt32(resumed[0].BlockAddr, 0));
            Assert.Equal(1000, resumed[0].FileLen);
            Assert.False(resumed[0].OverWrite);
            Assert.Empty(WriteFileMessage.Pack(fw, true, 1000));
        }
    }
}
