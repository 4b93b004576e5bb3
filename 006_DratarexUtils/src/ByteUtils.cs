/*
 * Static helpers that compare, slice, fill, decode and format byte sequences, and convert
 * little-endian integers and packed BCD bytes; the methods keep no state, and several are
 * extension methods on byte[] or IList<byte>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace Dratarex.Utils
{
    public static class ByteUtils
    {
        /// <summary>
        /// Compares element by element, and returns false when either side is null (both null
        /// included) or when the counts differ.
        /// </summary>
        public static bool EqualsTo(IList<byte> data, IList<byte> target)
        {
            if (data != null && target != null && data.Count == target.Count)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    if (data[i] != target[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        
        public static byte[] Copy(this IList<byte> data, int offset, int length)
        {
            // The result always has exactly length bytes, and positions past the end of data stay
            // 0. For example, offset 2 and length 4 over a 3-byte list give [data[2],0,0,0]. A
            // negative offset makes the indexer throw.
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int index = offset + i;
                if( index < data.Count)
                    bytes[i] = data[index];

            }
            return bytes;
        }

        public static byte[] Expand(byte data, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                bytes[i] = data;
            }
            return bytes;
        }

        public static string ToCharString(this byte[] data)
        {
            // Decodes with the GB2312 code page; the overload below uses whatever encoding is
            // passed.
            return ToCharString(data,Encoding.GetEncoding("GB2312"));
        }

        public static string ToCharString(this byte[] data, Encoding encoding)
        {
            
            return encoding.GetString(data);
        }

        public static string ToHexString(byte[] data)
        {
            String str = "";
            foreach (byte byt in data)
            {
                // Each byte becomes two uppercase hex digits plus a comma, and the last comma is
                // cut, so {0x0A,0xFF} gives "0A,FF" and an empty array gives "".
                str += byt.ToString("X2") + ",";
            }
            return data.Length > 0 ? str.Substring(0, str.Length - 1) : str;
        }

        public static Int32 ToBCDInt(byte bcd)
        {
            // Reads one packed byte as two decimal digits: 0x42 gives 4*10+2 = 42.
            return (0X0F & (bcd >> 4)) * 10 + (0X0F & bcd);
        }

        public static int ToInt(this byte[] data)
        {
            // The order is little-endian: data[0] is the lowest byte and at most four bytes are
            // used, so [0x01,0x02] gives 0x0201 = 513. An empty array throws.
            int value = data[0];
            if (data.Length >= 2)
                value |= (data[1] << 8);
            if (data.Length >= 3)
                value |= (data[2] << 16);
            if (data.Length >= 4)
                value |= (data[3] << 24);
            return value;
        }

        public static byte[] ToByteArray(this IList<byte> data)
        {
            byte[] array = new byte[data.Count];
            data.CopyTo(array, 0);
            return array;
        }


        /// <summary>
        /// 左对齐
        /// </summary>
        /// <param name="source"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] SubBytes(this byte[] source, int length)
        {
            // Pads with 0x20 and truncates, so a 3-byte source with length 5 gives the three bytes
            // followed by two 0x20.
            byte[] bytes = new byte[length];
            for (int i = 0; i < bytes.Length; i++){
                bytes[i] = 0x20;
            }
            Array.Copy(source, bytes, Math.Min(source.Length,length));
            return bytes;
        }
    }
}
