/*
 * Turns a list of strings into one byte buffer, encoding each string with the caller's Encoding
 * and ending each with a 0x0a byte. Data is empty until LoadData runs, and each call replaces it.
 */
using System.Text;
using System.Collections.Generic;

namespace TorleTec.Message.Files
{
    /// <summary>
    /// 插播文件生成工具
    /// </summary>
    //插播文本文件，可以是单文本文件，也可以是多文本组合文件
    public class InterruptTextFile
    {
        /// <summary>
        /// 文件结果数据
        /// </summary>
        private byte[] data;
        /// <summary>
        /// 取得文件最终的结果数据
        /// </summary>
        /// <returns>文件结果数据</returns>
        public byte[] Data
        {
            get
            {
                return this.data;
            }
        }

        public InterruptTextFile()
        {
            this.data = new byte[0];
        }

        public void LoadData(IList<string> data, Encoding encoding)
        {
            List<byte> buf = new List<byte>();
            foreach (string ct in data)
            {
                buf.AddRange(encoding.GetBytes(ct));//输出文本对象，放入单对象
                // The terminator follows every entry, including the last, so two strings give two
                // 0x0a bytes and an empty list gives an empty buffer.
                buf.Add(0x0a); //为每个文本对象添加一个0x0a作为分隔符
            }
            this.data = buf.ToArray();
        }
    }
}
