/*
 * Turns an embedded resource stream into plain bytes. After a short header it reads a flags byte
 * that chooses DES decryption, Deflate decompression, both in that order, or neither. Output goes
 * into two shared static memory streams that are rewound on each call, and a lock in
 * DecryptSynchronized keeps callers from writing to them at the same time. When the stored DES key
 * is all zeros, the key comes from the executing assembly's public key token.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Resources;

namespace Resources
{
    /// <summary>
    /// Class that decrypts embedded resources to be used at runtime
    /// </summary>
    internal class ResourceDecryptor
    {
        /// <summary>
        /// Lock object guarding the shared static output streams.
        /// </summary>
        static readonly object syncRoot = new object();
        static readonly int decryptedCapacity = Int32.MaxValue;
        static readonly int inflatedCapacity = Int32.MinValue;
        /// <summary>
        /// Shared by all calls; each decryption rewinds it and writes from the start, so callers
        /// are meant to go through DecryptSynchronized.
        /// </summary>
        static readonly System.IO.MemoryStream decryptedStream = new System.IO.MemoryStream(0);
        static readonly System.IO.MemoryStream inflatedStream = new System.IO.MemoryStream(0);

        #region [ Private Methods ]

        /// <summary>
        /// Retrieve the public key token from an assembly as a byte array
        /// </summary>
        /// <param name="assembly">Assembly to get token for</param>
        /// <returns>byte array containing the token, or null</returns>
        static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
            try
            {
                // The token is read from the assembly display name text instead of from a key API.
                string fullName = assembly.FullName;
                int iToken = fullName.IndexOf("PublicKeyToken=");
                if (iToken < 0)
                    iToken = fullName.IndexOf("publickeytoken=");
                if (iToken < 0)
                    return null;

                // Skips the 15 characters of "PublicKeyToken=" to reach the value.
                iToken += 15;
                // A value starting with n or N is taken as "null", meaning an unsigned assembly,
                // and gives no token.
                if (fullName[iToken] == 'n' || fullName[iToken] == 'N')
                {
                    return null;
                }

                // A token is 16 hex characters, so exactly that many are taken; a shorter name
                // makes Substring throw, and the catch returns null.
                string publicKeyToken = fullName.Substring(iToken, 16);

                long token = long.Parse(publicKeyToken, System.Globalization.NumberStyles.HexNumber);
                // Example: text "0123456789abcdef" parses to one long; on little-endian platforms
                // GetBytes yields ef..01, and the reverse restores 01 23 45 67 89 ab cd ef in the
                // text's order.
                byte[] reverseToken = System.BitConverter.GetBytes(token);
                System.Array.Reverse(reverseToken);
                return reverseToken;
            }
            catch
            {
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Reads a protected embedded resource from the executing assembly and returns it as byte array
        /// </summary>
        /// <param name="stream">Stream object from the current assembly to access the resource</param>
        /// <returns>a byte array</returns>
        internal static byte[] DecryptSynchronized(System.IO.Stream stream)
        {
            lock (syncRoot)
            {
                // Runs under the lock so concurrent callers do not overwrite each other's data in
                // the shared streams.
                return DecryptStream(97, stream);
            }
        }

        internal static byte[] DecryptResource(long key, System.IO.Stream stream)
        {
            try
            {
                return DecryptSynchronized(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                // If the lock is refused with a HostProtectionException, the stream is decrypted
                // again without the lock.
                return DecryptStream((byte)97, stream);
            }
        }

        internal static byte[] DecryptStream(long key, System.IO.Stream stream)
        {
            System.IO.Stream source = stream;
            System.IO.MemoryStream result = null;

            // Runs three times, discarding three header bytes before the flags byte.
            for (int i = 1; i < 4; i++)
                stream.ReadByte();

            ushort flags = (ushort)stream.ReadByte();
            // Flags are stored inverted. Example: a stored 0xF5 becomes 0xFF0A after the cast and
            // complement, so both the 0x2 and 0x8 tests pass and the data is decrypted and then
            // inflated.
            flags = (ushort)~flags;
            
            if ((flags & 0x2) != 0x0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new 
                    System.Security.Cryptography.DESCryptoServiceProvider();
                //get the IV from the file
                byte[] iv = new byte[8];
                // The next 8 bytes are the IV, and the 8 after them the key, so the ciphertext
                // starts 20 bytes into the stream.
                stream.Read(iv, 0, 8);
                des.IV = iv;

                //try to get the key we want
                byte[] token = new byte[8];
                int i = stream.Read(token, 0, 8);

                bool allzeros = true;
                foreach (byte b in token)
                    if (b != 0)
                    {
                        allzeros = false;
                        break;
                    }

                // Only a stored key of all zeros switches to the assembly token.
                if (allzeros)
                    token = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());

                des.Key = token;
                
                //perform the decryption
                {

                    if (decryptedStream == null)
                    {
                        if (decryptedCapacity == Int32.MaxValue)
                            decryptedStream.Capacity = (int)stream.Length;
                        else
                            decryptedStream.Capacity = decryptedCapacity;
                    }
                    // Rewinding without truncating means the stream's length stays at the largest
                    // amount written by any call.
                    decryptedStream.Position = 0;
                    System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
                    int inputBlockSize = decryptor.InputBlockSize;
                    int outputBlockSize = decryptor.OutputBlockSize;
                    byte[] outputBuffer = new byte[decryptor.OutputBlockSize];
                    byte[] inputBuffer = new byte[decryptor.InputBlockSize];

                    int position = (int)stream.Position;
                    // The strict comparison keeps the last block, even when full, for
                    // TransformFinalBlock, which handles the padding.
                    while (position + inputBlockSize < stream.Length)
                    {
                        stream.Read(inputBuffer, 0, inputBlockSize);
                        int j = decryptor.TransformBlock(inputBuffer, 0, inputBlockSize,
                            outputBuffer, 0);
                        decryptedStream.Write(outputBuffer, 0, j);
                        position += inputBlockSize;
                    }

                    // Reads whatever is left after the full blocks, from zero up to one block
                    // size.
                    int r = stream.Read(inputBuffer, 0, (int)(stream.Length - position));
                    byte[] finalBlock = decryptor.TransformFinalBlock(inputBuffer, 0,
                        (int)(stream.Length - position));

                    decryptedStream.Write(finalBlock, 0, finalBlock.Length);
                }

                // The decrypted bytes become the source for the inflate step, read from the start.
                source = decryptedStream;
                source.Position = 0;
                result = decryptedStream;
            }
            if ((flags & 0x8) != 0x0)
            {
                if (inflatedStream == null)
                {
                    if (inflatedCapacity == Int32.MinValue)
                        inflatedStream.Capacity = (int)source.Length * 2;
                    else
                        inflatedStream.Capacity = inflatedCapacity;
                }
                inflatedStream.Position = 0;
                
                // Inflates either the decrypted data or, when the 0x2 flag is clear, the raw
                // stream directly after the flags byte.
                System.IO.Compression.DeflateStream deflateStream = 
                    new System.IO.Compression.DeflateStream(source, 
                        System.IO.Compression.CompressionMode.Decompress);
                const int BUFFER_SIZE = 1000;
                byte[] buffer = new byte[BUFFER_SIZE];
                int readin = 0;
                // The loop ends at the first read that returns fewer than 1000 bytes.
                do
                {
                    readin = deflateStream.Read(buffer, 0, BUFFER_SIZE);
                    if (readin > 0)
                        inflatedStream.Write(buffer, 0, readin);
                }
                while (readin >= BUFFER_SIZE);

                result = inflatedStream;
            }

            // With neither flag set, the rest of the input is returned unchanged, starting right
            // after the flags byte.
            if (result != null)
            {
                return result.ToArray();
            }
            else
            {
                byte[] buffer = new byte[stream.Length - stream.Position];
                int j = stream.Read(buffer, 0, buffer.Length);

                return buffer;
            }
        }
    }
}
