/*
 * Tests a byte-at-a-time frame assembler and a reply matcher. MessageMonitor takes each received
 * byte through Put, waits for the head sequence, and collects bytes until the tail sequence. It
 * then raises MessagePacked with OK, or ErrorReceived with a code naming what broke, while Idle
 * drops a frame in progress. Each test wires both events into one list and compares the outcomes
 * in order as "CODE:hex" text. MessagePair checks that a reply holds a key at a fixed offset.
 */
using System.Collections.Generic;
using System.Linq;
using DALLANO.SerialComm;
using Xunit;

namespace TorleTec.Tests
{
    public class SerialCommTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with an empty list.
        /// </summary>
        private readonly List<string> events = new List<string>();

        // Records each finished or cancelled frame as "CODE:hex".
        private MessageMonitor Monitor(byte[] head, byte[] tail)
        {
            var m = new MessageMonitor(head, tail);
            // Both events share one handler, so the list keeps their relative order.
            MessageMonitorEventHandler log = (mon, a) => events.Add(a.ReturnCode + ":" + ByteUtils.ToHexString(a.Result));
            m.MessagePacked += log;
            m.ErrorReceived += log;
            return m;
        }

        private static void Feed(MessageMonitor m, params byte[] bytes)
        {
            foreach (byte b in bytes) m.Put(b);
        }

        private static readonly byte[] Head = Enumerable.Repeat((byte)0xA5, 8).ToArray();
        private static readonly string HeadHex = ByteUtils.ToHexString(Head);

        [Fact]
        public void MonitorPacksFrameWithHeadAndTail()
        {
            var m = Monitor(Head, new byte[] { 0x5A });
            // Bytes that arrive before any head raise no event.
            Feed(m, 0x01, 0x02); // noise while idle is dropped
            Feed(m, Head);
            Feed(m, 0xA2, 0x00, 0x5B, 0x01, 0x5A);
            // A byte after the tail, outside any frame, is ignored.
            Feed(m, 0x03);
            Assert.Equal(new[] { "OK:" + HeadHex + " A2 00 5B 01 5A" }, events);
        }

        [Fact]
        public void MonitorReportsBrokenFrames()
        {
            var m = Monitor(Head, new byte[] { 0x5A });
            // head cut short by another byte
            Feed(m, 0xA5, 0xA5, 0x07);
            // a head start inside a body ends that frame and begins the next one
            Feed(m, Head);
            Feed(m, 0x11, 0xA5);
            // The A5 after 0x11 plus these seven make a full head of eight. The frame in progress
            // is reported with that A5 at its end, and the same A5 also counts toward the new
            // head.
            Feed(m, Enumerable.Repeat((byte)0xA5, 7).ToArray());
            Feed(m, 0x22, 0x5A);
            Assert.Equal(new[]
            {
                "HEAD_MISSING:A5 A5 07",
                "TAIL_MISSING:" + HeadHex + " 11 A5",
                "OK:" + HeadHex + " 22 5A",
            }, events);
        }

        [Fact]
        public void MonitorMultiByteTailMismatch()
        {
            var m = Monitor(new byte[] { 0xA5, 0xA5 }, new byte[] { 0x5A, 0x5B });
            // The tail is two bytes, so 5A followed by 02 breaks it and the whole frame is
            // reported.
            Feed(m, 0xA5, 0xA5, 0x01, 0x5A, 0x02);       // tail broken: dropped, back to idle
            // This time the byte that breaks the tail is A5, and it also starts a new head.
            Feed(m, 0xA5, 0xA5, 0x03, 0x5A, 0xA5);       // tail broken by a head start: new frame
            // This single A5 completes the two-byte head begun by the byte that broke the previous
            // tail.
            Feed(m, 0xA5, 0x04, 0x5A, 0x5B);
            Assert.Equal(new[]
            {
                "TAIL_MISSING:A5 A5 01 5A 02",
                "TAIL_MISSING:A5 A5 03 5A A5",
                "OK:A5 A5 04 5A 5B",
            }, events);
        }

        [Fact]
        public void MonitorIdleDropsPartialFrame()
        {
            var m = Monitor(Head, new byte[] { 0x5A });
            Feed(m, Head);
            Feed(m, 0x01);
            // Idle discards the partial frame without raising any event, so the 5A that follows is
            // just noise.
            m.Idle();
            Feed(m, 0x5A);
            Feed(m, Head);
            Feed(m, 0x02, 0x5A);
            Assert.Equal(new[] { "OK:" + HeadHex + " 02 5A" }, events);
        }

        [Fact]
        public void MessagePairMatchesKeyAtOffset()
        {
            var pair = new MessagePair(new byte[] { 0xA2, 0x04 }, 16);
            byte[] reply = new byte[20];
            reply[16] = 0xA2;
            reply[17] = 0x04;
            Assert.True(pair.IsPair(reply));
            reply[17] = 0x05;
            Assert.False(pair.IsPair(reply));
            // An empty key matches even at offset 99, past the end of the 20-byte reply.
            Assert.True(new MessagePair(new byte[0], 99).IsPair(reply));
            // a frame that ends inside the key is no pair
            reply[17] = 0x04;
            // A 17-byte reply ends before index 17, where the key's second byte would be.
            Assert.False(pair.IsPair(reply.Take(17).ToArray()));
        }
    }
}
