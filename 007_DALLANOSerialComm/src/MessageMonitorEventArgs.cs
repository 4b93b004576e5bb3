/*
 * Holds a return code and result bytes. The states pass HEAD_MISSING or TAIL_MISSING to
 * CancelPacking when a frame breaks off, and SerialSimpleWorker reads Result as a reply.
 */
namespace DALLANO.SerialComm
{
    public class MessageMonitorEventArgs
    {
        public enum CodeType
        {
            OK, HEAD_MISSING, TAIL_MISSING
        }

        private CodeType _returnCode;
        private byte[] _result;

        public CodeType ReturnCode
        {
            get { return _returnCode; }
            set { _returnCode = value; }
        }

        public byte[] Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
