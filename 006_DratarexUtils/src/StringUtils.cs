/*
 * String helpers that encode text to bytes, parse comma-separated hex text, and test for or
 * extract runs of CJK ideographs and ASCII letters. All of them are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Dratarex.Utils
{
    public static class StringUtils
    {
        public static byte[] ToBytes(this string charString)
        {
            return ToBytes(charString, Encoding.GetEncoding("UTF-8"));
        }

        public static byte[] ToBytes(this string charString, Encoding encoding)
        {
            return encoding.GetBytes(charString);
        }

        public static byte[] ToBytes(this string charString, int bytesLenth)
        {
            // Encodes as UTF-8, then truncates or pads with 0x20 through ByteUtils.SubBytes to
            // exactly bytesLenth bytes, so a multi-byte character can be split at the cut.
            return ByteUtils.SubBytes(ToBytes(charString), bytesLenth);
        }

        public static byte[] ToHexBytes(string bytesString,char splitChar =',')
        {
            if (!string.IsNullOrEmpty(bytesString))
            {
                string[] subs= bytesString.Split(splitChar);
                byte[] bytes = new byte[subs.Length];
                for (int i = 0; i < subs.Length; i++)
                {
                    // Each part must look like "0x1F", because only its third and fourth
                    // characters are parsed as hex, so "0x1F,0xA0" gives [0x1F,0xA0]. A part
                    // shorter than four characters throws, and null or empty input returns null.
                    bytes[i] = Convert.ToByte(subs[i].Substring(2,2) , 16);
                }
                return bytes;
            }
            return null;
        }

        public static string[] ToArray(IList<String> data)
        {
            String[] array = new String[data.Count];
            data.CopyTo(array, 0);
            return array;
        }
        
        public static bool IsNonEnglishChar(string content)
        {

            for (int i = 0; i < content.Length; i++)
            {
                // Returns true on any UTF-16 code unit above 127, that is, any non-ASCII unit.
                if (content[i] > 127)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ContainsNonEnglish(string content)
        {
            char[] contentChars = content.ToCharArray();
            for (int i = 0; i < contentChars.Length; i++)
            {
                // Returns true on any code unit from U+4E00 to U+9FBB, the CJK unified ideograph
                // block.
                if (contentChars[i] >= 0x4E00 && contentChars[i] <= 0x9FBB)
                {
                    return true;
                }
            }
            return false;
        }

        public static string English(String content)
        {
            String pattern = "[一-龥]+|[a-zA-Z\\s]+";
            Regex r = new Regex(pattern);
            foreach (Match m in r.Matches(content))
            {
                // Returns only the first match: a run of ideographs from U+4E00 to U+9FA5, or a
                // run of ASCII letters and whitespace, so "123abc中" gives "abc". With no match,
                // the whole input comes back.
                return m.Value;
            }
            return content;
        }
    }
}
