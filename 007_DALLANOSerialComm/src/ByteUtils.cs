/*
 * Formats a byte array as uppercase two-digit hex separated by single spaces, so {0x0A, 0xFF}
 * becomes "0A FF", with no trailing space.
 */
namespace DALLANO.SerialComm
{
    public static class ByteUtils
    {
        public static string ToHexString(byte[] data)
        {
            string message = "";
            foreach (byte b in data)
            {
                message += b.ToString("X2") + " ";
            }

            if (message.Length == 0)
            {
                return message;
            }

            return message.Substring(0, message.Length - 1);
        }
    }
}
