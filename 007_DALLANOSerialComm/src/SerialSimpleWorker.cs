/*
 * Owns one serial port and one MessageMonitor. Received bytes flow from DataReceived, or under
 * Mono from a polling thread, into monitor.Put, and packed messages come back through
 * MessagePacked. Every send holds the port lock, so sends on one worker run one at a time, and
 * each opens the port if needed. SendAndReply also resets the monitor and waits for a reply, or
 * for one that a MessagePair matches.
 */
using log4net;
using System;
using System.Threading;

namespace DALLANO.SerialComm
{
    public class SerialSimpleWorker
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(SerialSimpleWorker));

        private System.IO.Ports.SerialPort sp;
        private MessageMonitor monitor;

        /// <summary>
        /// A null pair lets the first packed message count as the reply.
        /// </summary>
        private MessagePair pair;
        /// <summary>
        /// This buffer is shared by the sending thread and OnMessagePacked under lock(this); an
        /// empty array means no reply yet.
        /// </summary>
        private byte[] result;

        public SerialSimpleWorker(System.IO.Ports.SerialPort sp, MessageMonitor monitor)
        {
            this.sp = sp;
            this.monitor = monitor;
            // Handlers are attached once here and detached by Release when the pool replaces this
            // worker.
            this.monitor.MessagePacked += new MessageMonitorEventHandler(OnMessagePacked);
            this.sp.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(OnDataReceived);
        }

        /// <summary>
        /// A new delegate removes the handlers added in the constructor, because delegates compare
        /// equal by target and method.
        /// </summary>
        internal void Release()
        {
            this.monitor.MessagePacked -= new MessageMonitorEventHandler(OnMessagePacked);
            this.sp.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(OnDataReceived);
        }

        /// <summary>
        /// Both buffers are cleared right after opening, so bytes left from before the open are
        /// dropped.
        /// </summary>
        public void Open()
        {
            lock (sp)
            {
                if (!sp.IsOpen)
                {
                    sp.Open();
                    sp.DiscardInBuffer();
                    sp.DiscardOutBuffer();
                    StartMonoReader();
                }
            }
        }

        /// <summary>
        /// Closing also ends the Mono reader, whose loop checks IsOpen.
        /// </summary>
        public void Close()
        {
            lock (sp)
            {
                if (sp.IsOpen)
                {
                    sp.Close();
                }
            }
        }

        /// <summary>
        /// The monitor is not reset and nothing waits, so any reply only overwrites result through
        /// OnMessagePacked.
        /// </summary>
        public void Send(byte[] data, int bufferSize = 0, int delayMs = 0)
        {
            lock (sp)
            {
                if (!sp.IsOpen)
                {
                    sp.Open();
                    sp.DiscardInBuffer();
                    sp.DiscardOutBuffer();
                    StartMonoReader();
                }

                Write(data, bufferSize, delayMs);
                logger.Info("Send> done");
            }
        }

        public byte[] SendAndReply(byte[] data, int msTimeout, int bufferSize = 0, int delayMs = 0)
        {
            lock (sp)
            {
                if (!sp.IsOpen)
                {
                    sp.Open();
                    sp.DiscardInBuffer();
                    sp.DiscardOutBuffer();
                    StartMonoReader();
                }

                result = new byte[0];
                pair = null;
                // Idle runs under the same lock that OnDataReceived holds while it feeds bytes, so
                // the two never overlap. The reset happens before the write, so reply bytes come
                // after it.
                lock (monitor) monitor.Idle();

                Write(data, bufferSize, delayMs);

                lock (this)
                {
                    // Returns on a pulse from OnMessagePacked or after msTimeout milliseconds,
                    // whichever is first; a reply packed before this wait begins has already set
                    // result, so the wait is skipped.
                    if (result.Length == 0) Monitor.Wait(this, msTimeout);
                }

                LogReply();
            }
            
            // On timeout this is the empty array, and LogReply has logged an error.
            return result;
        }

        /// <summary>
        /// Messages that the pair rejects are ignored, so unrelated traffic does not end the wait
        /// early.
        /// </summary>
        public byte[] SendAndReply(byte[] data, int msTimeout, MessagePair pair, int bufferSize = 0, int delayMs = 0)
        {
            lock (sp)
            {
                if (!sp.IsOpen)
                {
                    sp.Open();
                    sp.DiscardInBuffer();
                    sp.DiscardOutBuffer();
                    StartMonoReader();
                }

                result = new byte[0];
                this.pair = pair;
                lock (monitor) monitor.Idle();

                Write(data, bufferSize, delayMs);

                lock (this)
                {
                    if (result.Length == 0) Monitor.Wait(this, msTimeout);
                    // The pair is cleared under the callback's lock, so later messages are
                    // accepted without a filter.
                    this.pair = null;
                }

                LogReply();
            }
            
            return result;
        }

        /// <summary>
        /// For example, 10 bytes with bufferSize 4 are written as 4, 4 and then 2, with a sleep of
        /// delayMs after each chunk. A bufferSize of 0 or less sends everything in one write.
        /// </summary>
        private void Write(byte[] data, int bufferSize, int delayMs)
        {
            Int32 txPos;
            if (bufferSize <= 0)
            {
                bufferSize = data.Length;
            }
            txPos = 0;

            logger.InfoFormat("Send> Length:{0:d}, BufferSize:{1:d}, DelayMS:{2:d}", 
                data.Length, bufferSize, delayMs);
            while (txPos < data.Length)
            {
                if ((txPos + bufferSize) > data.Length)
                {
                    bufferSize = data.Length - txPos;
                }

                sp.Write(data, txPos, bufferSize);
                // The whole array is logged after each chunk, not just that chunk.
                logger.Info("Send> " + ByteUtils.ToHexString(data));
                if (delayMs > 0)
                {
                    System.Threading.Thread.Sleep(delayMs);
                }
                txPos += bufferSize;
            }
        }

        private void LogReply()
        {
            if (result == null || result.Length == 0)
            {
                logger.Error("Send> Reply> no data");
            }
            else
            {
                logger.Info("Send> Reply> " + ByteUtils.ToHexString(result));
            }
        }

        /// <summary>
        /// Non-matching messages are dropped. With no sender waiting, a message still overwrites
        /// result.
        /// </summary>
        private void OnMessagePacked(MessageMonitor monitor, MessageMonitorEventArgs args)
        {
            lock (this)
            {
                if (pair == null)
                {
                    result = args.Result;
                    Monitor.PulseAll(this);
                }
                else if (pair.IsPair(args.Result))
                {
                    result = args.Result;
                    Monitor.PulseAll(this);
                }
            }
        }

        /// <summary>
        /// Mono never raises DataReceived, so there a background thread polls the port while it
        /// stays open (this opening's stream) and feeds OnDataReceived.
        /// </summary>
        private void StartMonoReader()
        {
            // Only Mono defines the Mono.Runtime type, so elsewhere the port's own DataReceived
            // event is used.
            if (Type.GetType("Mono.Runtime") == null) return;
            // Reopening gives the port a new BaseStream, so comparing it with the captured one
            // stops an older reader after a close and reopen.
            System.IO.Stream stream = sp.BaseStream;
            new Thread(() =>
            {
                // Any exception, such as the port closing between checks, ends the thread
                // silently.
                try
                {
                    while (sp.IsOpen && sp.BaseStream == stream)
                    {
                        if (sp.BytesToRead > 0) OnDataReceived(sp, null);
                        else Thread.Sleep(5);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs on a port event thread (under Mono on the reader thread); every available byte is fed
        /// to the monitor one at a time.
        /// </summary>
        private void OnDataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // The count is read once, so bytes that arrive during the loop wait for the next event
            // or poll.
            int toRead = sp.BytesToRead;
            lock (monitor)
            {
                for (int i = 0; i < toRead; ++i)
                {
                    monitor.Put((byte)sp.ReadByte());
                }
            }
        }
    }
}
