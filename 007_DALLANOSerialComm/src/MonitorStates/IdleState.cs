/*
 * Drops bytes until one equals head[0], then starts a frame and re-feeds that byte to HeadState.
 */
using DALLANO.SerialComm;

namespace DALLANO.SerialComm.MonitorStates
{
    class IdleState : IMonitorState
    {
        public void Accept(MessageMonitor monitor, byte one)
        {
            if (one == monitor.head[0])
            {
                monitor.StartPacking();
                monitor.State = new HeadState();
                monitor.State.Accept(monitor, one);
            }
        }
    }
}
