/*
 * Computes a 16-bit CRC bit by bit over the whole array and keeps it in Value. Value stays 0 until
 * Crc runs, each call replaces it, and an empty array gives 0xFFFF.
 */
namespace CRC
{
    /// <summary>
    /// CRC-16/MODBUS: polynomial 0xA001 (reflected 0x8005), initial value 0xFFFF.
    /// </summary>
    public class CRC16
    {
        private int value;

        public int Value
        {
            get { return value; }
        }

        public void Crc(byte[] data)
        {
            int crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            value = crc;
        }
    }
}
