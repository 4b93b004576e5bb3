namespace TorleTec.Message
{
    public class AckNackReplyMessage:AbstractZmReplyMessage<bool>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<bool> result)
        {
            // Reached only with error code zero: an ACK or the echoed command reads as true, a
            // NACK as false.
            result.Value=!result.IsNack();
        }
    }
}
