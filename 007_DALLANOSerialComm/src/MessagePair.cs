namespace DALLANO.SerialComm
{
    /// <summary>
    /// Matches a reply by comparing a key against the reply bytes starting at a fixed offset.
    /// </summary>
    public class MessagePair
    {
        private byte[] key;
        private int offset;

        public MessagePair(byte[] key, int offset)
        {
            this.key = key;
            this.offset = offset;
        }

        public bool IsPair(byte[] data)
        {
            // Data that ends before offset plus key length cannot hold the key; an empty key
            // matches anything.
            for (int i = 0; i < key.Length; i++)
            {
                if (i + offset >= data.Length || key[i] != data[i + offset])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
