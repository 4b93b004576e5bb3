/*
 * Matches the tail sequence from tailIdx, adding each byte; a complete tail finishes the frame and
 * returns to idle. A mismatch never returns to BodyState, so a lone tail[0] inside the payload
 * ends the frame as TAIL_MISSING.
 */
using DALLANO.SerialComm;

namespace DALLANO.SerialComm.MonitorStates
{
    class TailState : IMonitorState
    {
        public void Accept(MessageMonitor monitor, byte one)
        {
            monitor.AddOne(one);
            if (one == monitor.tail[monitor.tailIdx])
            {
                monitor.tailIdx++;
                if (monitor.tailIdx >= monitor.tail.Length)
                {
                    monitor.FinishPacking();
                    monitor.State = new IdleState();
                }
            }
            else
            {
                monitor.CancelPacking(MessageMonitorEventArgs.CodeType.TAIL_MISSING);
                // For example, with tail 0D 0A and head[0] 02, the input 0D 02 cancels the frame
                // and starts the next one at 02.
                if (one == monitor.head[0])
                {
                    monitor.StartPacking();
                    monitor.State = new HeadState();
                    monitor.State.Accept(monitor, one);
                }
                else
                {
                    monitor.State = new IdleState();
                }
            }
        }
    }
}
