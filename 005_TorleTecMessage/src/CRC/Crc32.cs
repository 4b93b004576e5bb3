namespace CRC
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, as zlib): reflected polynomial 0xEDB88320, initial and final XOR 0xFFFFFFFF.
    /// </summary>
    public class Crc32
    {
        private int value;

        public int Value
        {
            get { return value; }
        }

        public void Crc(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            value = unchecked((int)~crc);
        }
    }
}
