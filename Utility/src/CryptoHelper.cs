/*
 * Converts between byte arrays and hex text, and maps the SymmetricAlgorithmType and
 * HashAlgorithmType values to new algorithm instances. Each call to the two factory methods
 * creates a fresh object, so callers never share algorithm state.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Utility
{
    public class CryptoHelper
    {
        /// <summary>
        /// Reads the text two characters at a time, so an odd-length string drops its last
        /// character (for example "0A1" gives one byte, 0x0A). A pair that fails to parse as hex
        /// leaves 0 in that slot and raises no error.
        /// </summary>
        public static byte[] GetBytesFromHexString(string pstrText)
        {
            byte[] lbBytes = new byte[pstrText.Length / 2];
            for (int liIndex = 0; liIndex < lbBytes.Length; liIndex++)
            {
                Byte.TryParse(pstrText.Substring(liIndex * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out lbBytes[liIndex]);
            }
            return lbBytes;
        }

        public static string GetHexString(byte[] pabBinaryData)
        {
            StringBuilder loStringBuilder = new StringBuilder();

            for (int liIndex = 0; liIndex < pabBinaryData.Length; liIndex++)
            {
                int liDigit = pabBinaryData[liIndex];
                // "X" gives uppercase hex without a leading zero, so the padding keeps two digits
                // per byte: 10 gives "A", which becomes "0A".
                loStringBuilder.Append(liDigit.ToString("X").PadLeft(2, '0'));
            }
            return loStringBuilder.ToString();
        }

        /// <summary>
        /// Returns null for any value not listed, which callers then dereference directly.
        /// </summary>
        public static SymmetricAlgorithm GetSymmetricAlgorithmObject(SymmetricAlgorithmType poAlgorithmType)
        {
            switch (poAlgorithmType)
            {
                case SymmetricAlgorithmType.RC2:
                    return new RC2CryptoServiceProvider();
                case SymmetricAlgorithmType.Rijndael:
                    return new RijndaelManaged();
                case SymmetricAlgorithmType.DES:
                    return new DESCryptoServiceProvider();
                case SymmetricAlgorithmType.TripleDES:
                    return new TripleDESCryptoServiceProvider();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null for values outside the listed cases.
        /// </summary>
        public static HashAlgorithm GetHashAlgorithmObject(HashAlgorithmType poAlgorithmType)
        {
            switch (poAlgorithmType)
            {
                case HashAlgorithmType.CRC32:
                    return new CRC32();
                case HashAlgorithmType.MD5:
                    return new MD5CryptoServiceProvider();
                case HashAlgorithmType.SHA1:
                    return new SHA1Managed();
                case HashAlgorithmType.SHA256:
                    return new SHA256Managed();
                case HashAlgorithmType.SHA384:
                    return new SHA384Managed();
                case HashAlgorithmType.SHA512:
                    return new SHA512Managed();
                default:
                    return null;
            }
        }
    }
}
