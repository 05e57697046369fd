/*
 * Checks the static Crypto and CryptoHelper routines directly. Triple DES with the configured key
 * and IV must decrypt back to the input, CRC-32 must give the same hash for a string and for a
 * file holding it, and hex conversion must work both ways.
 */
using System.IO;
using Xunit;

namespace Utility.Tests
{
    public class CryptoTests
    {
        [Fact]
        public void TripleDESWithTheConfigKeyRoundTrips()
        {
            // The non-ASCII letters check that the text encoding survives encryption and
            // decryption as well as the cipher does.
            string lstrEncrypted = Crypto.TripleDESEncrypt("pässwörd", Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Assert.NotEqual("pässwörd", lstrEncrypted);
            Assert.Equal("pässwörd", Crypto.TripleDESDecrypt(lstrEncrypted, Helper.GetCryptoKey(), Helper.GetCryptoIV()));
        }

        [Theory]
        [InlineData("123456789", "y/Q5Jg==")] // the CRC-32 check value CBF43926
        [InlineData("", "AAAAAA==")]
        public void CRC32HashesTextAndFiles(string pstrText, string pstrHash)
        {
            Assert.Equal(pstrHash, Crypto.CRC32_GetHashValue(pstrText));
            // WriteAllText stores the text as UTF-8, and for these inputs that gives the same
            // bytes the string hash uses, so both hashes must match. The temporary file is deleted
            // afterwards.
            string lstrFile = Path.GetTempFileName();
            File.WriteAllText(lstrFile, pstrText);
            Assert.Equal(pstrHash, Crypto.CRC32_GetHashValueFromFile(lstrFile));
            File.Delete(lstrFile);
        }

        [Fact]
        public void HexStringsRoundTrip()
        {
            // Each byte becomes two upper-case hex digits, with a leading zero kept, so 0x00 gives
            // "00".
            Assert.Equal("00AF10FF", CryptoHelper.GetHexString(new byte[] { 0x00, 0xAF, 0x10, 0xFF }));
            Assert.Equal(new byte[] { 0x00, 0xAF, 0x10, 0xFF }, CryptoHelper.GetBytesFromHexString("00AF10FF"));
        }
    }
}
