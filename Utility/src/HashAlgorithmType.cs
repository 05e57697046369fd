namespace Utility
{
    /// <summary>
    /// Defines the coice of a computing hash.
    /// </summary>
    public enum HashAlgorithmType
    {
        /// <summary>
        /// Specifies the CRC32 algorithm.
        /// </summary>
        CRC32,


        /// <summary>
        /// Specifies the MD5 algorithm.
        /// </summary>
        MD5,


        /// <summary>
        /// Specifies the SHA1 algorithm.
        /// </summary>
        SHA1,


        /// <summary>
        /// Specifies the SHA256 algorithm.
        /// </summary>
        SHA256,


        /// <summary>
        /// Specifies the SHA384 algorithm.
        /// </summary>
        SHA384,


        /// <summary>
        /// Specifies the SHA512 algorithm.
        /// </summary>
        SHA512
    }
}
