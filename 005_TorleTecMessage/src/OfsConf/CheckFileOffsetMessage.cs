/*
 * Builds the OfsConf command 0x07 query, which carries only the base frame. Its answer is decoded
 * by CheckFileOffsetReplyMessage into a CheckFileOffsetAddressInfo.
 */
using System.Collections.Generic;
using TorleTec.Message.LedDisplayConf;

namespace TorleTec.Message.OfsConf
{
    /// <summary>
    /// 获取地址文件地址
    /// </summary>
    public class CheckFileOffsetMessage : OfsConfMessage<CheckFileOffsetAddressInfo>
    {
        public override byte Cmd
        {
            get { return 0x07; }
        }

        /// <summary>
        /// Pairs this request with the decoder that turns its reply body into address info.
        /// </summary>
        public override IZmReplyMessage<CheckFileOffsetAddressInfo> CreateReplyMessage()
        {
            return new CheckFileOffsetReplyMessage();
        }

        public override IList<byte> Result()
        {
            List<byte> result = new List<byte>();
            result.AddRange(base.Result());
            //不需要传参数
            return result;
        }
    }
}
