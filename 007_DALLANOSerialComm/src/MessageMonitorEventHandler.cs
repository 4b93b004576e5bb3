/*
 * Signature of the monitor's MessagePacked event, which SerialSimpleWorker subscribes to.
 */
namespace DALLANO.SerialComm
{
    public delegate void MessageMonitorEventHandler(MessageMonitor monitor, MessageMonitorEventArgs args);
}
