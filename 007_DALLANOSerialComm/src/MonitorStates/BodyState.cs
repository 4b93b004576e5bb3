/*
 * Handles bytes between a frame's head and its tail. Plain bytes are added to the frame, and a
 * tail[0] byte hands over to TailState. A head[0] byte abandons the open frame as TAIL_MISSING and
 * starts a new one; because it is tested first, it wins if head[0] equals tail[0].
 */
using DALLANO.SerialComm;

namespace DALLANO.SerialComm.MonitorStates
{
    class BodyState : IMonitorState
    {
        public void Accept(MessageMonitor monitor, byte one)
        {
            if (one == monitor.head[0])
            {
                monitor.AddOne(one);
                monitor.CancelPacking(MessageMonitorEventArgs.CodeType.TAIL_MISSING);
                monitor.StartPacking();
                monitor.State = new HeadState();
                // Re-feeding the byte lets HeadState match it as the first head byte.
                monitor.State.Accept(monitor, one);
            }
            else if (one == monitor.tail[0])
            {
                monitor.State = new TailState();
                monitor.State.Accept(monitor, one);
            }
            else
            {
                monitor.AddOne(one);
            }
        }
    }
}
