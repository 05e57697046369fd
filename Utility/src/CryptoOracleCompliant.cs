using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Utility
{
    /// <summary>
    ///1) Initialization Vector - fixed hex string '0123456789ABCDEF'
    ///2) Padding - ANSIX923
    ///3) Key byte code - Encoding.UTF8.GetBytes(...)
    ///4) Result - gets converted to a hex string
    ///5) Encryption Mode - Triple DES
    /// </summary>
    public class CryptoOracleCompliant
    {
        /// <summary>
        /// Both directions must use the same fixed IV, padding and key encoding; change any one and
        /// text encrypted earlier no longer decrypts.
        /// </summary>
        public static string TripleDESEncrypt(string pstrPlainText, string pstrKey)
        {
            // Sixteen hex characters decode to 8 bytes, the TripleDES block size that
            // CreateEncryptor requires for the IV.
            string mstrIV = "0123456789ABCDEF";
            return Encrypt(pstrPlainText, pstrKey, mstrIV, SymmetricAlgorithmType.TripleDES);
        }

        #region [ Private methods ]

        /// <summary>
        /// Encrypt the data in given Input text
        /// </summary> 
        private static string Encrypt(string pstrPlainText, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {  
            byte[] babPlainData     = Encoding.UTF8.GetBytes(pstrPlainText);
            // TripleDES accepts only 16- or 24-byte keys, so the key string must encode to one of
            // those sizes in UTF-8, for example 24 ASCII characters; otherwise CreateEncryptor
            // throws.
            byte[] abKey            = Encoding.UTF8.GetBytes(pstrKey);
            byte[] abIV             = CryptoHelper.GetBytesFromHexString(pstrIV);            
            byte[] abEncryptedData  = Encrypt(babPlainData, abKey, abIV, poAlgorithmType);

            //Encode the encrypted data in HexString Format
            return CryptoHelper.GetHexString(abEncryptedData);
        }

        /// <summary>
        /// Encrypt the data in given input byte[]
        /// </summary>
        private static byte[] Encrypt(byte[] pabPlainData, byte[] pabKey, byte[] pabIV, SymmetricAlgorithmType poAlgorithmType)
        {
            MemoryStream    moMemStream;
            SymmetricAlgorithm mobjCryptoService;

            //Declare an output stream for writing the encrypted data                        
            moMemStream = new MemoryStream();

            //instantiate the service providers for encryption
            mobjCryptoService = new TripleDESCryptoServiceProvider();


            // ANSIX923 always adds padding: 5 bytes become 8 and 8 bytes become 16, so output is
            // never empty, and its hex form is twice as long, e.g. 32 characters.
            mobjCryptoService.Padding = PaddingMode.ANSIX923;

            //Intialize the service provivers and stream object
            CryptoStream myCryptoStream = new CryptoStream(moMemStream, mobjCryptoService.CreateEncryptor(pabKey, pabIV), CryptoStreamMode.Write);

            //Write the encrypted data to the memory stream
            myCryptoStream.Write(pabPlainData, 0, pabPlainData.Length);
            // The padded last block is only written on FlushFinalBlock, so the memory stream is
            // read after this call.
            myCryptoStream.FlushFinalBlock();
            myCryptoStream.Close();

            //Set the byte[] equal to the data in the output stream
            return moMemStream.ToArray();
        }
        #endregion


        #region [ Decrypt text ]

        /// <summary>
        /// Decrypt the cipher text passed with Triple DES Cryptoservice provider
        /// </summary>
        public static string TripleDESDecrypt(string pstrEncryptedText, string pstrKey)
        {
            string mstrIV = "0123456789ABCDEF";
            return Decrypt(pstrEncryptedText, pstrKey, mstrIV, SymmetricAlgorithmType.TripleDES);
        }
    
        #region [ Private methods ]

        /// <summary>
        /// Decrypt the data in given Input text to PlainText using input Key and Initialization vector
        /// </summary>
        private static string Decrypt(string pstrEncryptedText, string pstrKey, string pstrIV, SymmetricAlgorithmType poAlgorithmType)
        {
            //Convert the hex encoded input into its equivalent byte[]
            byte[] abEncryptedData  = CryptoHelper.GetBytesFromHexString(pstrEncryptedText);
            byte[] abKey            = Encoding.UTF8.GetBytes(pstrKey);
            byte[] abIV = CryptoHelper.GetBytesFromHexString(pstrIV);            
            byte[] abPlainText      = Decrypt(abEncryptedData, abKey, abIV, poAlgorithmType);

            //return the Clear decrypted Text
            return Encoding.UTF8.GetString(abPlainText);

        }

        /// <summary>
        /// Decrypt the given Input bytes to clear data
        /// </summary>
        private static byte[] Decrypt(byte[] pabEncryptedData, byte[] pabKey, byte[] pabIV, SymmetricAlgorithmType poAlgorithmType)
        {
               
            //Create the memory stream holding the encrypted data
            MemoryStream myMemStream = new MemoryStream(pabEncryptedData);

            SymmetricAlgorithm myService;
            myService = new TripleDESCryptoServiceProvider();
            // Must match the padding used when encrypting; a wrong key or altered ciphertext can
            // fail the padding check and throw CryptographicException while reading.
            myService.Padding = PaddingMode.ANSIX923;



            CryptoStream myCryptoStream = new CryptoStream(myMemStream, myService.CreateDecryptor(pabKey, pabIV), CryptoStreamMode.Read);
            // The plaintext is read back as UTF-8 text and re-encoded, which round-trips the UTF-8
            // strings that TripleDESEncrypt takes in.
            StreamReader reader = new StreamReader(myCryptoStream);
            string result = reader.ReadToEnd();

            //Convert the cleartext to a byte[]
            return Encoding.UTF8.GetBytes(result);
        }


        #endregion

    
        #endregion
    }
}
