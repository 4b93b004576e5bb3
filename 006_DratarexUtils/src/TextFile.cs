/*
 * Console diagnostics for a file's leading bytes or characters, plus an encoding probe. The binary
 * reads open the file with FileShare.ReadWrite, so other handles may keep writing to it.
 */
using System;
using System.Text;
using System.IO;

namespace Dratarex.Utils
{
    public class TextFile
    {
       public static Encoding GetEncoding(string file)
        {
            BinaryReader r = new BinaryReader(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            using (r)
            {
                // Reads one byte, which throws EndOfStreamException on an empty file, then returns
                // Encoding.Default whatever that byte is.
                r.ReadByte();
            }
            return Encoding.Default;
        }

       public static void PrintBinary(string file, int n)
       {
           byte[] bytes;
           using(BinaryReader r = new BinaryReader(File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
           {
               // ReadBytes returns fewer than n bytes when the file is shorter.
               bytes = r.ReadBytes(n);
           }
           Console.WriteLine(file);
           Console.WriteLine(ByteUtils.ToHexString(bytes));
       }

       public static void PrintChars(string file, int n)
       {
           Console.WriteLine(file);
           
            using (StreamReader r = new StreamReader(file))
           {
               char[] chars = new char[n];
               // Read may fill fewer than n chars; unfilled slots stay '\0' and are still printed.
               // Each char prints as its two bytes in machine byte order, numbered from 1, so 'A'
               // on a little-endian machine gives "1=41,00".
               r.Read(chars,0,n);
               int i = 0;
               foreach (char c in chars)
               {
                   Console.WriteLine((++i) + "="+ByteUtils.ToHexString(BitConverter.GetBytes(c)));
               }
               

           }
       }

    }
}
