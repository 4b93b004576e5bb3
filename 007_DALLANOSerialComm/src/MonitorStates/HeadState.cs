/*
 * Matches the head sequence from headIdx, adding each byte to the frame first. After the last head
 * byte both indexes reset and BodyState takes over. A mismatch cancels with HEAD_MISSING and goes
 * idle without rechecking that byte as a new head.
 */
using DALLANO.SerialComm;

namespace DALLANO.SerialComm.MonitorStates
{
    class HeadState : IMonitorState
    {
        public void Accept(MessageMonitor monitor, byte one)
        {
            monitor.AddOne(one);
            if (one == monitor.head[monitor.headIdx])
            {
                monitor.headIdx++;
                if (monitor.headIdx >= monitor.head.Length)
                {
                    monitor.headIdx = 0;
                    monitor.tailIdx = 0;
                    monitor.State = new BodyState();
                }
            }
            else
            {
                monitor.CancelPacking(MessageMonitorEventArgs.CodeType.HEAD_MISSING);
                monitor.State = new IdleState();
            }
        }
    }
}
