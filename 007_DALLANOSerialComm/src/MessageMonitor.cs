/*
 * Assembles framed messages from a byte stream fed one byte at a time through Put, which hands
 * each byte and the monitor itself to the current IMonitorState. State objects drive the monitor
 * through StartPacking, AddOne, CancelPacking and FinishPacking, which share the result buffer and
 * the head and tail counters. Finishing or cancelling copies the buffer and resets the counters
 * and buffer. It then raises MessagePacked with OK or ErrorReceived with the given code.
 */
using System.Collections.Generic;
using System.Linq;

using DALLANO.SerialComm.MonitorStates;

namespace DALLANO.SerialComm
{

    public class MessageMonitor
    {
        public event MessageMonitorEventHandler ErrorReceived;
        public event MessageMonitorEventHandler MessagePacked;

        internal byte[] head;
        internal int headIdx;
        internal byte[] tail;
        internal int tailIdx;
        private List<byte> result;

        private IMonitorState state;

        public IMonitorState State
        {
            get { return state; }
            set { state = value; }
        }

        public MessageMonitor(byte[] head, byte[] tail)
        {
            this.head = head;
            this.tail = tail;

            result = new List<byte>();

            // Calling Idle here ensures State is non-null before the first Put, which would
            // otherwise throw.
            Idle();
        }

        public void Put(byte one)
        {
            // Accept receives the monitor, so the state may replace State; the next byte then goes
            // to the new state.
            State.Accept(this, one);
        }

        public void Idle()
        {
            headIdx = 0;
            tailIdx = 0;
            result.Clear();

            State = new IdleState();
        }

        internal void StartPacking()
        {
            headIdx = 0;
            tailIdx = 0;
            result.Clear();
        }

        internal void CancelPacking(MessageMonitorEventArgs.CodeType returnCode)
        {
            // Copying before Clear gives subscribers an array that later bytes cannot change.
            byte[] data = result.ToArray();

            headIdx = 0;
            tailIdx = 0;
            result.Clear();

            // With no subscribers, the collected bytes are dropped without notice.
            if (ErrorReceived != null)
            {
                ErrorReceived(this,
                        new MessageMonitorEventArgs
                        {
                            Result = data,
                            ReturnCode = returnCode
                        }
                    );
            }
        }

        internal void FinishPacking()
        {
            byte[] data = result.ToArray();

            headIdx = 0;
            tailIdx = 0;
            result.Clear();

            // The event fires after the reset, so a handler that calls Put starts from empty
            // counters and an empty buffer.
            if (MessagePacked != null)
            {
                MessagePacked(this,
                        new MessageMonitorEventArgs()
                        {
                            Result = data,
                            ReturnCode = MessageMonitorEventArgs.CodeType.OK
                        }
                    );
            }
        }

        internal void AddOne(byte one)
        {
            result.Add(one);
        }
    }
}
