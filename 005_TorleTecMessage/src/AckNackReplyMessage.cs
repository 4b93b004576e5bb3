namespace TorleTec.Message
{
    public class AckNackReplyMessage:AbstractZmReplyMessage<bool>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<bool> result)
        {
            // Only a reply command byte of zero counts as acknowledged; anything else reads as
            // false.
            result.Value=result.Cmd == 0x00;
        }
    }
}
