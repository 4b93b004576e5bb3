/*
 * Reads binary files made of frames. Each frame is one type byte and a 4-byte length, turned into
 * an int by the ToInt extension, followed by that many payload bytes. Read returns each frame's
 * payload. ReadLrcFiles further splits every payload into length-prefixed commands and wraps each
 * one in an LscFile. GroupByScanType groups such files by their ScanMode.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TorleTec.Message.Files;
using Dratarex.Utils;
using Dratarex.Utils.Collections;

namespace TorleTec.Core
{
    /// <summary>
    ///     互动-LRC文件格式
    /// </summary>
    public class LscFileHelper
    {
        /// <summary>
        /// Loads the whole file into memory and steps through it frame by frame. Example: bytes [t,
        /// len=3, p1, p2, p3] yield one 3-byte payload and advance pos by 8. The Unicode encoding
        /// does not matter here because only raw bytes are read.
        /// </summary>
        public IList<byte[]> Read(string filePath)
        {
            var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            var br = new BinaryReader(fs, Encoding.Unicode);

            var length = (int) br.BaseStream.Length;
            var docByts = new byte[length];
            br.Read(docByts, 0, length);
            br.Close();
            fs.Close();

            var byt = new List<byte[]>();
            var pos = 0;
            while (pos < docByts.Length)
            {
                var type = docByts[pos];
                var frameLen = ByteUtils.Copy(docByts, pos + 1, 4).ToInt();
                byt.Add(ByteUtils.Copy(docByts, pos + 5, frameLen));
                pos += frameLen + 5;
            }
            return byt;
        }

        /// <summary>
        /// Groups the files by their ScanMode value, keyed as a byte.
        /// </summary>
        public IDictionary<byte, List<LscFile>> GroupByScanType(IList<LscFile> files)
        {
            var group = CollectionUtils.GroupBy<byte, LscFile>(files, "ScanMode");
            return group;
        }

        #region 读文件

        /// <summary>
        /// filePath is joined to the application's startup folder with a backslash, so it must be
        /// relative to that folder.
        /// </summary>
        public IList<LscFile> ReadLrcFiles(string filePath)
        {
            var ret = new List<LscFile>();
            var s = Application.StartupPath;
            var fs = new FileStream(s + "\\" + filePath, FileMode.Open, FileAccess.Read);
            var br = new BinaryReader(fs, Encoding.Unicode);

            var length = (int) br.BaseStream.Length;
            var docByts = new byte[length];
            br.Read(docByts, 0, length);
            br.Close();
            fs.Close();

            var pos = 0;
            while (pos < docByts.Length)
            {
                // 指令类型
                var type = docByts[pos++];
                // 指令组的字长度
                var frameLen = ByteUtils.Copy(docByts, pos, 4).ToInt();
                pos += 4;

                // 指令组
                var realPos = 0;
                // frameLen counts every command together with its 4-byte length prefix. Example:
                // commands of 2 and 3 bytes give frameLen 4+2+4+3 = 13.
                while (realPos < frameLen)
                {
                    // 每条指令的长度值
                    var len = ByteUtils.Copy(docByts, pos + realPos, 4).ToInt();
                    // 每条指令
                    var cmd = ByteUtils.Copy(docByts, pos + 4 + realPos, len);
                    ret.Add(new LscFile(cmd));
                    realPos += 4 + len;
                }
                // Skips to the next frame by frameLen after the inner loop.
                pos += frameLen;
            }
            return ret;
        }

        #endregion
    }
}
