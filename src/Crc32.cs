/*
 * Computes the reflected CRC-32 of a byte array using a 256-entry table that is built once, when
 * the class is first used. Compute starts from all ones, folds in each byte, then inverts the
 * result.
 */
namespace MSGDuplicatesRemover
{
    /// <summary>
    /// The CRC-32 (polynomial 0xEDB88320) that ZIP archives store for each entry.
    /// </summary>
    public static class Crc32
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] result = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                result[i] = crc;
            }
            return result;
        }

        public static uint Compute(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                // The running value's low byte, XORed with the input byte, picks the table entry.
                crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            // This final inversion means an empty array yields 0.
            return ~crc;
        }
    }
}
