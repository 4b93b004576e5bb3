/*
 * One state of the monitor's framing machine, fed one byte per call.
 */
using DALLANO.SerialComm;

namespace DALLANO.SerialComm.MonitorStates
{
    public interface IMonitorState
    {
        void Accept(MessageMonitor monitor, byte one);
    }
}
