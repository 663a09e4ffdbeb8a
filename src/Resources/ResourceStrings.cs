/*
 * Loads one encrypted string table from the assembly on first use and serves Unicode strings from
 * it by byte offset.
 */
using System;
using System.Text;
using System.Reflection;
using System.IO;

namespace Resources
{
    /// <summary>
    /// Unicode String storage
    /// </summary>
    internal class ResourceStrings
    {
        internal static readonly byte[] StringTable;

        static ResourceStrings()
        {
            if (StringTable == null)
            {
                    // The manifest resource name is stored Base64-encoded and turned into text
                    // with UTF-8 before the lookup.
                    string resName = "TVNHRHVwbGljYXRlc1JlbW92ZXIk";
                    byte[] bN = System.Convert.FromBase64String(resName);
                    resName = System.Text.Encoding.UTF8.GetString(bN,0, bN.Length);
                    Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
                    StringTable = ResourceDecryptor.DecryptResource(97, s);
            }
        }

        /// <summary>
        /// The index is a byte offset to a length prefix. Example: 0x05 gives 5 bytes; 0x81 0x02
        /// gives (0x01&lt;&lt;8)|0x02 = 258.
        /// </summary>
        internal static string GetString(int index)
        {
            int len = 0;
            if ((StringTable[index] & 0x80) == 0)
            {
                len = StringTable[index++];
            }
            else if ((StringTable[index] & 0x40) == 0)
            {
                len = (StringTable[index++] & ~0x80) << 8;
                len |= StringTable[index++];
            }
            else
            {
                len = (StringTable[index++] & ~0xC0) << 24;
                len |= StringTable[index++] << 16;
                len |= StringTable[index++] << 8;
                len |= StringTable[index++];
            }

            if (len < 1)
                return string.Empty;

            // The length counts bytes, so 258 bytes hold 129 UTF-16 characters.
            string s = System.Text.Encoding.Unicode.GetString(StringTable, index, len);
            // Interning returns one shared instance for equal texts.
            return System.String.Intern(s);
        }
    }
}
