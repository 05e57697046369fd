/*
 * Computes a CRC-32 through the HashAlgorithm pipeline: Initialize presets the register, HashCore
 * folds in each byte with one lookup in a table shared by all instances, and HashFinal inverts the
 * register and emits it most significant byte first.
 */
using System.Security.Cryptography;

namespace Utility
{
    /// <summary>
    /// Computes the CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) of the data; the hash is
    /// the four bytes of the checksum, most significant first
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        private static readonly uint[] mauTable = CreateTable();
        private uint muCrc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        public override void Initialize()
        {
            muCrc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] pabArray, int piStart, int piSize)
        {
            for (int liIndex = piStart; liIndex < piStart + piSize; liIndex++)
            {
                // The low byte of the register XOR the input byte selects a table entry that does
                // eight single-bit shift steps at once.
                muCrc = (muCrc >> 8) ^ mauTable[(muCrc ^ pabArray[liIndex]) & 0xFF];
            }
        }

        protected override byte[] HashFinal()
        {
            // Empty input leaves the register at 0xFFFFFFFF, so the checksum is 0 and the hash is
            // 00 00 00 00.
            uint luCrc = ~muCrc;
            return new byte[] { (byte)(luCrc >> 24), (byte)(luCrc >> 16), (byte)(luCrc >> 8), (byte)luCrc };
        }

        private static uint[] CreateTable()
        {
            uint[] lauTable = new uint[256];
            for (uint luIndex = 0; luIndex < 256; luIndex++)
            {
                uint luValue = luIndex;
                for (int liBit = 0; liBit < 8; liBit++)
                {
                    luValue = (luValue & 1) != 0 ? (luValue >> 1) ^ 0xEDB88320 : luValue >> 1;
                }
                lauTable[luIndex] = luValue;
            }
            return lauTable;
        }
    }
}
