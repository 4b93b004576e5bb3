// Stand-in for the serial LED subtitle controller at the far end of DeviceRemoter -> SerialSimpleWorker
// -> SerialPort, a device that cannot be had here. It models no maker's firmware: it answers in the
// layouts the project's own code sends (005 *Message.Result) and reads (*ReplyMessage.DecodeBody).
// Frames come on stdin, replies go to stdout (stubs/zm-device.sh links them to a pty with socat), one
// line per frame is logged to stderr. Each screen id on the line keeps its own state in memory.
// Usage: mono ZmDevice.exe [--capacity BYTES]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dratarex.Utils;
using TorleTec.Message;
using TorleTec.Message.Utils;

namespace ZmDevice
{
    class StoredFile
    {
        public string Name;
        public int Length, Received;
        public byte[] Crc, Data;
        public DateTime Written;
    }

    class Screen
    {
        public List<StoredFile> Files = new List<StoredFile>();
        public StoredFile Receiving;
        public string LastFile = "    ", Current = "    ", Firmware, Interrupt = "";
        public byte OnOff = 1, Brightness = 15;
        public TimeSpan Clock = TimeSpan.Zero;
    }

    static class Program
    {
        const int ListPage = 16, ReadBlock = 256;
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        static readonly Dictionary<byte, Screen> screens = new Dictionary<byte, Screen>();
        static int capacity = 4 * 1024 * 1024;
        static Stream output;
        static string note;

        static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--capacity") capacity = int.Parse(args[i + 1]);
            Stream input = Console.OpenStandardInput();
            output = Console.OpenStandardOutput();
            Log("ready, capacity " + capacity + " bytes");
            var frame = new List<byte>();
            int heads = 0, b;
            bool inFrame = false;
            // Escaping keeps A5 and 5A out of a frame, so eight A5 open one and 5A closes it.
            while ((b = input.ReadByte()) >= 0)
            {
                if (b == 0xA5) { inFrame |= ++heads >= 8; frame.Clear(); continue; }
                heads = 0;
                if (!inFrame) continue;
                if (b != 0x5A) { frame.Add((byte)b); continue; }
                inFrame = false;
                try { Handle(Unescape(frame)); }
                catch (Exception e) { Log("frame failed: " + e.Message); }
            }
            Log("stdin closed");
        }

        static void Handle(List<byte> raw)
        {
            if (raw.Count < 10) { Log("short frame, ignored"); return; }
            byte screenId = raw[1], replyMode = raw[4];
            int len = raw[6] | raw[7] << 8;
            byte[] crc = ZmMessageCodec.CRC16(raw.Take(raw.Count - 2).ToList());
            bool crcOk = len + 10 == raw.Count && crc[0] == raw[raw.Count - 2] && crc[1] == raw[raw.Count - 1];
            byte[] body = raw.Skip(8).Take(raw.Count - 10).ToArray();
            Screen s;
            if (!screens.TryGetValue(screenId, out s)) screens[screenId] = s = new Screen();
            byte[] reply = crcOk ? Execute(s, body) : Nack(5, "bad CRC");
            if (replyMode == 1) Send(raw.Take(6), reply);
            Log(string.Format("screen {0} {1}: {2} -> {3}", screenId, Hex(body.Take(2)), note,
                replyMode == 1 ? Hex(reply.Take(3)) + (reply.Length > 3 ? " +" + (reply.Length - 3) + " bytes" : "") : "no reply (ReplyMode " + replyMode + ")"));
        }

        static byte[] Execute(Screen s, byte[] b)
        {
            if (b.Length < 2) return Nack(2, "empty body");
            switch (b[0] << 8 | b[1])
            {
                case 0xA100:
                    s.Files.Clear();
                    s.Receiving = null;
                    return Ack("format");
                case 0xA101:
                {
                    int n = b.Copy(2, 2).ToInt(), missing = 0;
                    for (int i = 0; i < n; i++)
                    {
                        string name = Name(b, 4 + 4 * i);
                        if (s.Files.RemoveAll(f => f.Name == name) == 0) missing++;
                    }
                    return missing > 0 ? Nack(6, "delete " + n + " files, " + missing + " not found") : Ack("delete " + n + " files");
                }
                case 0xA102:
                {
                    var f = new StoredFile { Name = Name(b, 2), Length = b.Copy(6, 4).ToInt(), Crc = b.Copy(10, 4) };
                    if (f.Length > Free(s, f.Name)) return Nack(4, "write info " + f.Name + ", " + f.Length + " bytes: no space");
                    f.Data = new byte[f.Length];
                    s.Receiving = f;
                    s.LastFile = f.Name;
                    return Ack("write info " + f.Name + ", " + f.Length + " bytes");
                }
                case 0xA103:
                {
                    string name = Name(b, 2);
                    int addr = b.Copy(12, 4).ToInt(), n = b.Copy(16, 2).ToInt();
                    StoredFile f = s.Receiving;
                    if (f == null || f.Name != name) return Nack(8, "block of " + name + " without write info");
                    if (b[10] != 1 && s.Files.Any(x => x.Name == name)) return Nack(15, "block of " + name + ": file exists");
                    if (addr + n > f.Length || 18 + n > b.Length) return Nack(16, "block of " + name + " @" + addr + " out of range");
                    Array.Copy(b, 18, f.Data, addr, n);
                    f.Received = addr + n;
                    string done = "";
                    if (b[11] == 1)
                    {
                        s.Files.RemoveAll(x => x.Name == name);
                        f.Written = DateTime.Now;
                        s.Files.Add(f);
                        s.Receiving = null;
                        done = ", file complete";
                    }
                    return Reply(b, "write block " + name + " @" + addr + ", " + n + " bytes" + done, IntegerUtils.ToBytes(addr + n));
                }
                case 0xA104:
                    return Reply(b, "file count " + s.Files.Count, IntegerUtils.ToBytes(s.Files.Count).SubBytes(2));
                case 0xA105:
                {
                    int off = b.Copy(2, 2).ToInt();
                    var page = s.Files.Skip(off).Take(ListPage).ToList();
                    var p = new List<byte>();
                    p.AddRange(IntegerUtils.ToBytes(off).SubBytes(2));
                    p.AddRange(IntegerUtils.ToBytes(page.Count).SubBytes(2));
                    p.Add((byte)(off + page.Count >= s.Files.Count ? 1 : 0));
                    foreach (StoredFile f in page)
                    {
                        p.AddRange(Latin1.GetBytes(f.Name));
                        // A program text file (type 0) carries its 32-byte program name at offset 9.
                        p.AddRange(f.Data.Length >= 41 && f.Data[0] == 0 ? f.Data.Copy(9, 32) : Latin1.GetBytes(f.Name).SubBytes(32));
                        p.AddRange(IntegerUtils.ToBytes(f.Length));
                        p.AddRange(f.Crc);
                    }
                    return Reply(b, "file list from " + off + ": " + string.Join(",", page.Select(f => f.Name)), p.ToArray());
                }
                case 0xA106:
                    return Reply(b, "remaining space " + Free(s, null), IntegerUtils.ToBytes(Free(s, null)));
                case 0xA107:
                {
                    StoredFile f = s.Receiving ?? new StoredFile { Name = s.LastFile, Crc = new byte[4] };
                    var p = new List<byte> { (byte)(s.Receiving != null ? 1 : 0) };
                    p.AddRange(Latin1.GetBytes(f.Name));
                    p.AddRange(IntegerUtils.ToBytes(f.Length));
                    p.AddRange(f.Crc);
                    p.AddRange(IntegerUtils.ToBytes(f.Received));
                    return Reply(b, s.Receiving != null ? "receiving " + f.Name + " @" + f.Received : "no file being received", p.ToArray());
                }
                case 0xA108:
                {
                    string name = Name(b, 2);
                    int addr = b.Copy(6, 4).ToInt();
                    StoredFile f = s.Files.FirstOrDefault(x => x.Name == name);
                    if (f == null) return Nack(6, "read " + name + ": no such file");
                    int n = Math.Max(0, Math.Min(ReadBlock, f.Length - addr));
                    var p = new List<byte>(Latin1.GetBytes(name));
                    p.Add((byte)(addr + n >= f.Length ? 1 : 0));
                    p.AddRange(IntegerUtils.ToBytes(addr));
                    p.AddRange(IntegerUtils.ToBytes(n).SubBytes(2));
                    p.AddRange(f.Data.Copy(addr, n));
                    return Reply(b, "read " + name + " @" + addr + ", " + n + " bytes", p.ToArray());
                }
                case 0xA109:
                    s.Interrupt = Encoding.GetEncoding("GB2312").GetString(b, 6, b.Copy(4, 2).ToInt());
                    return Ack("interrupt text \"" + s.Interrupt.Replace("\n", "\\n") + "\"");
                case 0xA200:
                    return Ack("ping");
                case 0xA201:
                    s.Interrupt = "";
                    return Ack("reset");
                case 0xA202:
                {
                    DateTime t = DateTime.Now + s.Clock;
                    var p = new List<byte> { s.OnOff, s.Brightness, (byte)(s.Interrupt.Length > 0 ? 1 : 0),
                        (t.Year / 100).ToBCD(), (t.Year % 100).ToBCD(), t.Month.ToBCD(), t.Day.ToBCD(), t.DayOfWeek.ToZmCode().ToBCD(),
                        t.Hour.ToBCD(), t.Minute.ToBCD(), t.Second.ToBCD(), (byte)s.Files.Count(f => f.Name.StartsWith("P")) };
                    p.AddRange(Latin1.GetBytes(s.Current).SubBytes(4));
                    return Reply(b, "status", p.ToArray());
                }
                case 0xA203:
                    try
                    {
                        var t = new DateTime(ByteUtils.ToBCDInt(b[2]) * 100 + ByteUtils.ToBCDInt(b[3]), ByteUtils.ToBCDInt(b[4]), ByteUtils.ToBCDInt(b[5]),
                            ByteUtils.ToBCDInt(b[7]), ByteUtils.ToBCDInt(b[8]), ByteUtils.ToBCDInt(b[9]));
                        s.Clock = t - DateTime.Now;
                        return Ack("set time " + t.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    catch (ArgumentException) { return Nack(14, "set time: bad date"); }
                case 0xA204:
                {
                    StoredFile f = s.Files.LastOrDefault(x => s.Firmware != null ? x.Name == s.Firmware : x.Name.StartsWith("F"));
                    var p = new List<byte>(Latin1.GetBytes(f != null ? f.Name : "F001"));
                    p.AddRange(Latin1.GetBytes("1000").SubBytes(8));
                    p.AddRange(Latin1.GetBytes(f != null ? f.Written.ToString("yyyy-MM-dd HH:mm:ss") : "2013-05-20 09:00:00"));
                    return Reply(b, "firmware " + (f != null ? f.Name : "default"), p.ToArray());
                }
                case 0xA205:
                {
                    string name = Name(b, 2);
                    if (!s.Files.Any(x => x.Name == name)) return Nack(6, "activate firmware " + name + ": no such file");
                    s.Firmware = name;
                    return Ack("activate firmware " + name);
                }
                case 0xA300:
                    s.Brightness = b[2];
                    return Ack("brightness " + b[2]);
                case 0xA301:
                    s.OnOff = b[2];
                    return Ack("on/off " + b[2]);
                case 0xA302:
                    return Ack("page up/down " + b[2]);
                case 0xA303:
                    s.Current = Name(b, 3);
                    return Ack("program lock type " + b[2] + " " + s.Current);
                case 0xA304:
                    return Ack("page lock " + Name(b, 2) + " page " + b.Copy(6, 2).ToInt());
                case 0xA305:
                    return Ack("warning lock " + b[2]);
            }
            return b[0] >= 0xA1 && b[0] <= 0xA3 ? Nack(2, "unknown command") : Nack(1, "unknown group");
        }

        static int Free(Screen s, string replaced)
        {
            return capacity - s.Files.Where(f => f.Name != replaced).Sum(f => f.Length);
        }

        static string Name(byte[] b, int offset)
        {
            return Latin1.GetString(b.Copy(offset, 4));
        }

        static byte[] Reply(byte[] request, string what, byte[] payload)
        {
            note = what;
            return new byte[] { request[0], request[1], 0 }.Concat(payload).ToArray();
        }

        static byte[] Ack(string what)
        {
            note = what;
            return new byte[] { 0xA0, 0x00, 0x00 };
        }

        static byte[] Nack(byte error, string what)
        {
            note = what + " (NACK " + error + ")";
            return new byte[] { 0xA0, 0x01, error };
        }

        // The reply frame has the request's header; the CRC16 covers header, length and body.
        static void Send(IEnumerable<byte> head, byte[] body)
        {
            var raw = new List<byte>(head);
            raw.AddRange(IntegerUtils.ToBytes(body.Length).SubBytes(2));
            raw.AddRange(body);
            raw.AddRange(ZmMessageCodec.CRC16(raw));
            var wire = new List<byte>(Enumerable.Repeat((byte)0xA5, 8));
            foreach (byte x in raw)
            {
                if (x == 0xA5 || x == 0xA6) { wire.Add(0xA6); wire.Add((byte)(x == 0xA5 ? 2 : 1)); }
                else if (x == 0x5A || x == 0x5B) { wire.Add(0x5B); wire.Add((byte)(x == 0x5A ? 2 : 1)); }
                else wire.Add(x);
            }
            wire.Add(0x5A);
            output.Write(wire.ToArray(), 0, wire.Count);
            output.Flush();
        }

        static List<byte> Unescape(List<byte> frame)
        {
            var raw = new List<byte>();
            for (int i = 0; i < frame.Count; i++)
            {
                byte x = frame[i];
                if ((x == 0xA6 || x == 0x5B) && i + 1 < frame.Count)
                    raw.Add(frame[++i] == 2 ? (byte)(x - 1) : x);
                else
                    raw.Add(x);
            }
            return raw;
        }

        static string Hex(IEnumerable<byte> data)
        {
            return string.Join(" ", data.Select(x => x.ToString("X2")));
        }

        static void Log(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
        }
    }
}
