/*
 * Reads body bytes 3–6 as the name, 7–14 as the version and 15–33 as a 19-character timestamp,
 * which ParseExact needs in exactly yyyy-MM-dd HH:mm:ss form or it throws FormatException.
 */
using System;
using Dratarex.Utils;

namespace TorleTec.Message.ControlConf
{
    public class QueryFirmwareReplyMessage : AbstractZmReplyMessage<FirmwareInfo>
    {
        protected override void DecodeBody(byte[] body, ref ReplyResult<FirmwareInfo> result)
        {
            var dateTime = body.Copy(15, 19).ToCharString();


            FirmwareInfo info = new FirmwareInfo();
            info.FirmwareName = body.Copy(3, 4).ToCharString();
            info.FirmwareVersion = body.Copy(7, 8).ToCharString();
            info.FirmwareDateTime = DateTime.ParseExact(dateTime, @"yyyy-MM-dd HH:mm:ss", null);

            result.Value = info;
        }
    }
}
