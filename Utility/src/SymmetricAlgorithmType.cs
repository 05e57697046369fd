namespace Utility
{
    /// <summary>
    /// Defines teh choice of a symmetric algorithm.
    /// </summary>
    public enum SymmetricAlgorithmType
    {
        /// <summary>
        /// Specifies the Data Encrytping arlgorithm type.
        /// </summary>
        DES,


        /// <summary>
        /// Specifies the Triple Data Encryption algorithm type.
        /// </summary>
        TripleDES,


        /// <summary>
        /// Specifies the RC2 algorithm type.
        /// </summary>
        RC2,


        /// <summary>
        /// Specifies the Rijndael algorithm type.
        /// </summary>
        Rijndael
    }
}
