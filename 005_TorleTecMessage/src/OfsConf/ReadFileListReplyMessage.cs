/*
 * Decodes a directory page: the offset is at body bytes 3–4, the entry count at 5–6 and the
 * last-block flag at 7, followed by DirNum entries of 44 bytes each starting at byte 8.
 */
using Dratarex.Utils;

namespace TorleTec.Message.OfsConf
{
    public class ReadFileListReplyMessage : AbstractZmReplyMessage<ReadFileListInfo>
    {
        //390 读文件列表 
        protected override void DecodeBody(byte[] body, ref ReplyResult<ReadFileListInfo> result)
        {
            ReadFileListInfo info = new ReadFileListInfo();
            info.DirOffset = ByteUtils.ToInt(ByteUtils.Copy(body, 3, 2));
            info.DirNum = ByteUtils.ToInt(ByteUtils.Copy(body, 5, 2));
            info.LastBlock = (body[7] == 1);

            for (int i = 0; i < info.DirNum; i++)
            {
                var f = new ReadFileListInfo.FileInfo();
                // Entry i starts at 8 + i*44; for i = 1, the ID is at 52, the name at 56, the
                // length at 88 and the CRC at 92.
                f.ID = ByteUtils.Copy(body, 8 + i * 44, 4).ToCharString();
                f.Name = ByteUtils.Copy(body, 12 + i * 44, 32);
                f.Length = ByteUtils.Copy(body, 44 + i * 44, 4).ToInt();
                f.CRC32 = ByteUtils.Copy(body, 48 + i * 44, 4);
                info.Files.Add(f);
            }

            result.Value = info;
        }
    }
}
