/*
 * Guesses the text encoding of a file. GetType(string) opens the file and calls IsUTF8FileStream,
 * which scans every byte and accepts well-formed UTF-8 that contains at least one non-ASCII byte.
 * If that fails, it rewinds the stream and lets GetType(FileStream) look for a byte-order mark in
 * the first two bytes, falling back to Encoding.Default. IsNonEnglishChar and UTF8Decode work on
 * strings and paths and do not use that path.
 */
using System.IO;
using System.Text;

namespace TorleTec.Helper
{
    public class EncodingType
    {
        /// <summary>
        ///     文件的编码类型
        /// </summary>
        /// <param name="FILE_NAME"></param>
        /// <returns></returns>
        public static Encoding GetType(string FILE_NAME)
        {
            var fs = new FileStream(FILE_NAME, FileMode.Open, FileAccess.Read);
            if (IsUTF8FileStream(fs))
            {
                fs.Close();
                return Encoding.UTF8;
            }
            // The byte scan leaves the position at the end of the file, so it must be rewound
            // before the mark check can read the first two bytes.
            fs.Position = 0;
            Encoding r = GetType(fs);
            fs.Close();
            return r;
        }


        /// <summary>
        /// 验证字符串中[0x00-0x7f]以外的字符
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static bool IsNonEnglishChar(string content)
        {
            // Returns true at the first char above 127, so an empty string gives false.
            var index = 0;
            while (index < content.Length)
            {
                //0-127 为英文字符
                if (content[index] > 127)
                {
                    //发现第一个非法字符返回
                    return true;
                }
                index++;
            }
            return false;
        }
        /// <summary>
        ///     判断编码类型
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public static Encoding GetType(FileStream fs)
        {
            var br = new BinaryReader(fs);
            byte[] buffer = br.ReadBytes(2);
            // Closing the reader also closes fs, because BinaryReader disposes its stream by
            // default.
            br.Close();

            if (buffer.Length < 2) return Encoding.Default;
            // Every mark tested below starts with 0xEF or higher, so a smaller first byte ends the
            // check early.
            if (buffer[0] < 0xef)
                return Encoding.Default;
            if (buffer[0] == 0xef && buffer[1] == 0xbb)
                return Encoding.UTF8;
            if (buffer[0] == 0xfe && buffer[1] == 0xff)
                return Encoding.BigEndianUnicode;
            // FF FE is the UTF-16 little-endian mark, which Encoding.Unicode represents; the FE FF
            // mark above is the big-endian one.
            if (buffer[0] == 0xff && buffer[1] == 0xfe)
                return Encoding.Unicode;

            return Encoding.Default;
        }

        private static bool IsUTF8FileStream(FileStream sbInputStream)
        {
            // Stays true only while every byte read is below 0x80, so an all-ASCII file ends in
            // false and the decision passes to the mark check.
            bool IsUTF8 = true;
            byte curByte;//当前分析的字节.
            int count;//当前检查的字节序列中的字节数.
            int ENDOF = (int)sbInputStream.Length;
            count = 0;
            for (int i = 0; i < ENDOF; i++)
            {
                curByte = (byte)sbInputStream.ReadByte();
                if ((curByte & 0x80) != 0)
                    IsUTF8 = false;
                //当前分析的字节不为0xxxxxxx时,即两字节或多字节序列的第一个字节
                if (count == 0)
                {
                    if (curByte >= 0x80)
                    {
                        //判断当前
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            count++;
                        }
                        //标记位首位若为非0 则至少以2个1开始 如:110XXXXX...........1111110X 
                        if (count == 0)
                            return false;
                    }
                }
                else
                {
                    //若是UTF-8 此时第一位必须为1
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    else
                        count--;
                }
            }
            // A multi-byte sequence cut off by the end of the file leaves count above zero.
            if (count > 0)
            {
                return false;
            }
            if (IsUTF8 == true)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// UTF-8编码解码
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static string UTF8Decode(string Path)
        {
            string str;
            using (StreamReader sr = new StreamReader(Path))
            {
                str = sr.ReadToEnd();
                // Re-encodes the text to UTF-8 bytes and decodes it straight back. StreamReader
                // chose the read encoding from a byte-order mark, or used UTF-8 if there was none.
                UTF8Encoding utf8 = new UTF8Encoding();
                byte[] encodedBytes = utf8.GetBytes(str);
                str = utf8.GetString(encodedBytes);
            }
            return str;
        }
    }
}
