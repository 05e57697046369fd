using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Utility
{
    public class Crypto
    {
        /// <summary>
        /// Encrypts the text in pstrPlainText using the DES algorithm and returns the Base64-encoded encrypted value
        /// </summary<
        /// <param name="pstrPlainText">text to encrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>the encrypted text as a base64-encoded string</returns>
        public static string DESEncrypt(string pstrPlainText, string pstrKey, string pstrIV)
        {
            return Encrypt(pstrPlainText, pstrKey, pstrIV, SymmetricAlgorithmType.DES);
        }

        /// <summary>
        /// Encrypts the text in pstrPlainText using the Triple DES (3DES) algorithm and returns the Base64-encoded encrypted value
        /// </summary<
        /// <param name="pstrPlainText">text to encrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>the encrypted text as a base64-encoded string</returns>
        public static string TripleDESEncrypt(string pstrPlainText, string pstrKey, string pstrIV)
        {
            return Encrypt(pstrPlainText, pstrKey, pstrIV, SymmetricAlgorithmType.TripleDES);
        }

        /// <summary>
        /// Encrypts the text in pstrPlainText using the RC2 algorithm and returns the Base64-encoded encrypted value
        /// </summary<
        /// <param name="pstrPlainText">text to encrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>the encrypted text as a base64-encoded string</returns>
        public static string RC2Encrypt(string pstrPlainText, string pstrKey, string pstrIV)
        {
            return Encrypt(pstrPlainText, pstrKey, pstrIV, SymmetricAlgorithmType.RC2);
        }

        /// <summary>
        /// Encrypts the text in pstrPlainText using the Rijndael algorithm and returns the Base64-encoded encrypted value
        /// </summary<
        /// <param name="pstrPlainText">text to encrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>the encrypted text as a base64-encoded string</returns>
        public static string RijndaelEncrypt(string pstrPlainText, string pstrKey, string pstrIV)
        {
            return Encrypt(pstrPlainText, pstrKey, pstrIV, SymmetricAlgorithmType.Rijndael);
        }

        /// <summary>
        /// Encrypts the text data using the given algorithm and returns the Base64-encoded encrypted value
        /// </summary<
        /// <param name="pstrPlainText">text to encrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <param name="poAlgorithmType">algorithm to use for encryption</param>
        /// <returns>the encrypted text as a base64-encoded string</returns>
        private static string Encrypt(string pstrPlainText, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {
            byte[] lbPlainData;
            byte[] lbKey;
            byte[] lbIV;
            SymmetricAlgorithm loAlgorithm = null;

            //Convert the plain text, key and initialization vector to byte arrays
            lbPlainData = UTF8Encoding.UTF8.GetBytes(pstrPlainText);
            lbKey = UTF8Encoding.UTF8.GetBytes(pstrKey);
            lbIV = UTF8Encoding.UTF8.GetBytes(pstrIV);

            //Get the algorithm object
            loAlgorithm = CryptoHelper.GetSymmetricAlgorithmObject(poAlgorithmType);

            MemoryStream loMemoryStream = new MemoryStream();
            CryptoStream loCryptoStream = new CryptoStream(loMemoryStream, loAlgorithm.CreateEncryptor(lbKey, lbIV), CryptoStreamMode.Write);
            loCryptoStream.Write(lbPlainData, 0, lbPlainData.Length);
            loCryptoStream.FlushFinalBlock();

            return Convert.ToBase64String(loMemoryStream.ToArray());
        }


        /// <summary>
        /// Decrypts the encrypted text in pstrEncryptedText using the DES algorithm and returns the decrypted plain text
        /// </summary<
        /// <param name="pstrEncryptedText">text to decrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>decrypted text</returns>
        public static string DESDecrypt(string pstrEncryptedText, string pstrKey, string pstrIV)
        {
            return Decrypt(pstrEncryptedText, pstrKey, pstrIV, SymmetricAlgorithmType.DES);
        }

        /// <summary>
        /// Decrypts the encrypted text in pstrEncryptedText using the Triple DES (3DES) algorithm and returns the decrypted plain text
        /// </summary<
        /// <param name="pstrEncryptedText">text to decrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>decrypted text</returns>
        public static string TripleDESDecrypt(string pstrEncryptedText, string pstrKey, string pstrIV)
        {
            return Decrypt(pstrEncryptedText, pstrKey, pstrIV, SymmetricAlgorithmType.TripleDES);
        }

        /// <summary>
        /// Decrypts the encrypted text in the stream using the Triple DES (3DES) algorithm and returns the decrypted plain text
        /// </summary>
        /// <param name="stream">stream to decrypt</param>
        /// <returns>decrypted text</returns>
        public static string TripleDESDecrypt(Stream stream)
        {
            string lstrEncryptedText = string.Empty;
            StreamReader loSR = null;

            try
            {
                loSR = new StreamReader(stream);
                lstrEncryptedText = loSR.ReadToEnd();

                lstrEncryptedText = Crypto.TripleDESDecrypt(lstrEncryptedText, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            }
            catch { }
            finally
            {
                if (loSR != null)
                    loSR.Close();
            }
            return lstrEncryptedText;
        }

        /// <summary>
        /// Decrypts the encrypted text in pstrEncryptedText using the RC2 algorithm and returns the decrypted plain text
        /// </summary<
        /// <param name="pstrEncryptedText">text to decrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>decrypted text</returns>
        public static string RC2Decrypt(string pstrEncryptedText, string pstrKey, string pstrIV)
        {
            return Decrypt(pstrEncryptedText, pstrKey, pstrIV, SymmetricAlgorithmType.RC2);
        }

        /// <summary>
        /// Decrypts the encrypted text in pstrEncryptedText using the Rijndael algorithm and returns the decrypted plain text
        /// </summary<
        /// <param name="pstrEncryptedText">text to decrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>decrypted text</returns>
        public static string RijndaelDecrypt(string pstrEncryptedText, string pstrKey, string pstrIV)
        {
            return Decrypt(pstrEncryptedText, pstrKey, pstrIV, SymmetricAlgorithmType.Rijndael);
        }

        /// <summary>
        /// Decrypts the base64-encoded text in pstrEncryptedText using the given algorithm and returns the decrypted plain text
        /// </summary<
        /// <param name="pstrEncryptedText">text to decrypt</param>
        /// <param name="pstrKey">key/param>
        /// <param name="pstrIV">initialization vector</param>
        /// <param name="poAlgorithmType">algorithm to use for decryption</param>
        /// <returns>decrypted text</returns>
        public static string Decrypt(string pstrEncryptedText, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {
            byte[] lbEncryptedData;
            byte[] lbKey;
            byte[] lbIV;
            SymmetricAlgorithm loAlgorithm = null;

            //Convert the encrypted text, key and initialization vector to byte arrays
            lbEncryptedData = Convert.FromBase64String(pstrEncryptedText);
            lbKey = UTF8Encoding.UTF8.GetBytes(pstrKey);
            lbIV = UTF8Encoding.UTF8.GetBytes(pstrIV);

            //Get the algorithm object
            loAlgorithm = CryptoHelper.GetSymmetricAlgorithmObject(poAlgorithmType);

            MemoryStream loMemoryStream = new MemoryStream(lbEncryptedData);
            CryptoStream loCryptoStream = new CryptoStream(loMemoryStream, loAlgorithm.CreateDecryptor(lbKey, lbIV), CryptoStreamMode.Read);
            StreamReader loReader = new StreamReader(loCryptoStream);
            return loReader.ReadToEnd();
        }


        /// <summary>
        /// Encrypts the file pstrInputFile using the DES algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the encryption</returns>
        public static bool DESEncryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return EncryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.DES);
        }

        /// <summary>
        /// Encrypts the file pstrInputFile using the Triple DES (3DES) algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the encryption</returns>
        public static bool TripleDESEncryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return EncryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.TripleDES);
        }

        public static string TripleDESEncryptFile(Stream stream)
        {
            string lstrEncryptedText = string.Empty;
            StreamReader loSR = null;

            try
            {
                stream.Position = 0;
                loSR = new StreamReader(stream);
                lstrEncryptedText = loSR.ReadToEnd();

                lstrEncryptedText = Crypto.TripleDESEncrypt(lstrEncryptedText, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            }
            finally
            {
                if (loSR != null)
                    loSR.Close();
            }
            return lstrEncryptedText;
        }

        /// <summary>
        /// Encrypts the file pstrInputFile using the RC2 algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the encryption</returns>
        public static bool RC2EncryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return EncryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.RC2);
        }

        /// <summary>
        /// Encrypts the file pstrInputFile using the Rijndael algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the encryption</returns>
        public static bool RijndaelEncryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return EncryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.Rijndael);
        }

        /// <summary>
        /// Encrypts the file pstrInputFile using the given algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <param name="poAlgorithmType">algorithm to use for encryption</param>
        /// <returns>flag indicating the success of the encryption</returns>
        private static bool EncryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {
            byte[] lbKey;
            byte[] lbIV;
            int liCount;
            byte[] buffer = new byte[255];

            //Convert the key and initialization vector to byte arrays
            lbKey = UTF8Encoding.UTF8.GetBytes(pstrKey);
            lbIV = UTF8Encoding.UTF8.GetBytes(pstrIV);

            //Open the file to read from
            FileStream loFileStreamIn = new FileStream(pstrInputFile, FileMode.Open, FileAccess.Read);

            //Open the file to write to and set its length to 0
            FileStream loFileStreamOut = new FileStream(pstrOutputFile, FileMode.OpenOrCreate, FileAccess.Write);
            loFileStreamOut.SetLength(0);

            //Get the cryptostream
            SymmetricAlgorithm loAlgorithm = CryptoHelper.GetSymmetricAlgorithmObject(poAlgorithmType);
            CryptoStream loCryptoStream = new CryptoStream(loFileStreamOut, loAlgorithm.CreateEncryptor(lbKey, lbIV), CryptoStreamMode.Write);

            while (loFileStreamIn.Position < loFileStreamIn.Length)
            {
                //Read 255 bytes from the input file
                liCount = loFileStreamIn.Read(buffer, 0, 255);

                //Encrypt the data and write the output to the output stream
                loCryptoStream.Write(buffer, 0, liCount);
            }

            //Close the streams
            loCryptoStream.Flush();
            loCryptoStream.Close();
            loFileStreamIn.Close();
            loFileStreamOut.Close();

            return true;
        }


        /// <summary>
        /// Decrypts the file pstrInputFile using the DES algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the decryption</returns>
        public static bool DESDecryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return DecryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.DES);
        }

        /// <summary>
        /// Decrypts the file pstrInputFile using the Triple DES (3DES) algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the decryption</returns>
        public static bool TripleDESDecryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return DecryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.TripleDES);
        }

        /// <summary>
        /// Decrypts the file pstrInputFile using the RC2 algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the decryption</returns>
        public static bool RC2DecryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return DecryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.RC2);
        }

        /// <summary>
        /// Decrypts the file pstrInputFile using the Rijndael algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <returns>flag indicating the success of the decryption</returns>
        public static bool RijndaelDecryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV)
        {
            return DecryptFile(pstrInputFile, pstrOutputFile, pstrKey, pstrIV, SymmetricAlgorithmType.Rijndael);
        }

        /// <summary>
        /// Decrypts the file pstrInputFile using the given algorithm and writes the output to pstrOutputFile
        /// </summary>
        /// <param name="pstrInputFile">path of the input file</param>
        /// <param name="pstrOutputFile">path of the output file</param>
        /// <param name="pstrKey">key</param>
        /// <param name="pstrIV">initialization vector</param>
        /// <param name="poAlgorithmType">algorithm to use for decryption</param>
        /// <returns>flag indicating the success of the decryption</returns>
        private static bool DecryptFile(string pstrInputFile, string pstrOutputFile, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {
            byte[] lbKey;
            byte[] lbIV;
            CryptoStream loCryptoStream;
            SymmetricAlgorithm loAlgorithm;

            //Convert the key and initialization vector to byte arrays
            lbKey = UTF8Encoding.UTF8.GetBytes(pstrKey);
            lbIV = UTF8Encoding.UTF8.GetBytes(pstrIV);

            //Open input file to read from
            FileStream loFileStreamIn = new FileStream(pstrInputFile, FileMode.Open, FileAccess.Read);

            //Open the output file to write to and set its length to 0
            FileStream loFileStreamOut = new FileStream(pstrOutputFile, FileMode.OpenOrCreate, FileAccess.Write);
            loFileStreamOut.SetLength(0);

            //Get the algorithm object
            loAlgorithm = CryptoHelper.GetSymmetricAlgorithmObject(poAlgorithmType);
            loCryptoStream = new CryptoStream(loFileStreamIn, loAlgorithm.CreateDecryptor(lbKey, lbIV), CryptoStreamMode.Read);

            //Read the input file in blocks and write the decrypted output to the output file
            byte[] buffer = new byte[255];
            int liCount;
            while ((liCount = loCryptoStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                loFileStreamOut.Write(buffer, 0, liCount);
            }

            //Close the files
            loCryptoStream.Close();
            loFileStreamIn.Close();
            loFileStreamOut.Close();

            return true;
        }


        /// <summary>
        /// Generates a CRC32 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string CRC32_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.CRC32);
        }

        /// <summary>
        /// Generates an MD5 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string MD5_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.MD5);
        }

        /// <summary>
        /// Generates a SHA1 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA1_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.SHA1);
        }

        /// <summary>
        /// Generates a SHA256 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA256_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.SHA256);
        }

        /// <summary>
        /// Generates a SHA384 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA384_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.SHA384);
        }

        /// <summary>
        /// Generates a SHA512 hash value given the plain text.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA512_GetHashValue(string pstrPlainText)
        {
            return GetHashValueFromText(pstrPlainText, HashAlgorithmType.SHA512);
        }

        /// <summary>
        /// Generates the hash value given the plain text and the hash algorithm.
        /// </summary>
        /// <param name="pstrPlainText">plain text to be hashed</param>
        /// <param name="poAlgorithmType">algorithm to use for hashing</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        private static string GetHashValueFromText(string pstrPlainText, HashAlgorithmType poAlgorithmType)
        {
            byte[] plainData = UTF8Encoding.UTF8.GetBytes(pstrPlainText);
            byte[] data = GetHashValue(plainData, poAlgorithmType);

            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Generates the hash value given the plain data and the hash algorithm.
        /// </summary>
        /// <param name="pabPlainData">plain data to be hashed</param>
        /// <param name="poAlgorithmType">algorithm to use for hashing</param>
        /// <returns>generated hash value as a byte array</returns>
        private static byte[] GetHashValue(byte[] pabPlainData, HashAlgorithmType poAlgorithmType)
        {
            byte[] data;
            HashAlgorithm loAlgorithm;

            loAlgorithm = CryptoHelper.GetHashAlgorithmObject(poAlgorithmType);
            data = loAlgorithm.ComputeHash(pabPlainData);

            return data;
        }


        /// <summary>
        /// Generates a CRC32 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string CRC32_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.CRC32);
        }

        /// <summary>
        /// Generates an MD5 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string MD5_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.MD5);
        }

        /// <summary>
        /// Generates a SHA1 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA1_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.SHA1);
        }

        /// <summary>
        /// Generates a SHA256 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA256_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.SHA256);
        }

        /// <summary>
        /// Generates a SHA384 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA384_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.SHA384);
        }

        /// <summary>
        /// Generates a SHA512 hash value given the filename and its path. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        public static string SHA512_GetHashValueFromFile(string pstrFileName)
        {
            return GetHashValueFromFile(pstrFileName, HashAlgorithmType.SHA512);
        }

        /// <summary>
        /// Generates the hash value given the filename and its path and the hash algorithm. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="pstrFileName">full path name of the file</param>
        /// <param name="poAlgorithmType">algorithm to use for hashing</param>
        /// <returns>generated hash value as a base64 encoded string</returns>
        private static string GetHashValueFromFile(string pstrFileName, HashAlgorithmType poAlgorithmType)
        {
            byte[] data;

            FileStream loFileStream = new FileStream(pstrFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                data = GetHashValue(loFileStream, poAlgorithmType);
            }
            finally
            {
                loFileStream.Close();
            }

            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Generates the hash value given the file stream and the hash algorithm. The hash of the whole file is
        /// generated rather than just a portion of the file
        /// </summary>
        /// <param name="poFileStream">FileStream of the file to be hashed</param>
        /// <param name="poAlgorithmType">algorithm to use for hashing</param>
        /// <returns>generated hash value as a byte array</returns>
        private static byte[] GetHashValue(System.IO.FileStream poFileStream, HashAlgorithmType poAlgorithmType)
        {
            byte[] data;
            HashAlgorithm loAlgorithm;

            loAlgorithm = CryptoHelper.GetHashAlgorithmObject(poAlgorithmType);
            data = loAlgorithm.ComputeHash(poFileStream);

            return data;
        }
    }
}
