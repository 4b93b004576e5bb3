/*
 * Integer conversions to a packed BCD byte and to little-endian bytes, plus copying an int list to
 * an array.
 */
using System;
using System.Collections.Generic;


namespace Dratarex.Utils
{
    public static class IntegerUtils
    {
        public static byte ToBCD(this int data)
        {
            // Covers 0 to 99: 42 gives 16*4+2 = 0x42.
            return (byte)(16*(data/10) + data % 10);
        }

        public static byte[] ToBytes(int data)
        {
            byte[] bytes = new byte[4];
            // Lowest byte first, the reverse of ByteUtils.ToInt: 0x01020304 gives [04,03,02,01].
            bytes[0] = (byte)(0x000000FF & data);
            bytes[1] = (byte)((0x0000FF00 & data) >> 8);
            bytes[2] = (byte)((0x00FF0000 & data) >> 16);
            bytes[3] = (byte)((0xFF000000 & data) >> 24);

            return bytes;
        }

        public static int[] ToArray(IList<int> data)
        {
            int[] array = new int[data.Count];
            data.CopyTo(array, 0);
            return array;
        }

    }
}
