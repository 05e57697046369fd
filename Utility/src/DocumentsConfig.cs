using System;
using System.Collections;

namespace Utility
{
    #region [ DocumentsConfig ]

    /// <summary>
    /// this class is representing the DocumentPublishingConfig.xml which contains the options
    /// </summary>
    public class DocumentsConfig
    {
        /// <summary>
        /// Constructor of the DocumentsConfig
        /// </summary>
        public DocumentsConfig()
        {
            Documents = new Documents();
        }

        /// <summary>
        /// Returns an object of the Documents
        /// </summary>
        public Documents Documents { get; set; }

        /// <summary>
        /// Encrypt the details stored in the configuration file
        /// </summary>
        public void Encrypt()
        {
            Documents.Encrypt();
        }

        /// <summary>
        /// Decrypts the details stored in the configuration file
        /// </summary>
        public void Decrypt()
        {
            Documents.Decrypt();
        }
    }
    #endregion

    #region [ Documents ]

    /// <summary>
    /// This class is a collection of the Document object
    /// </summary>
    public class Documents : ICollection
    {
        private ArrayList malDocuments;       //Collection for the entire Document type objects

        /// <summary>
        /// Constructor of the class Documents
        /// </summary>
        public Documents()
        {
            malDocuments = new ArrayList();
        }

        /// <summary>
        /// returns whether access to the Documents is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// returns the count of the Documents object
        /// </summary>
        public int Count
        {
            get { return malDocuments.Count; }
        }

        /// <summary>
        /// Copying of the Documents is not supported; does nothing
        /// </summary>
        public void CopyTo(Array array, int index)
        {

        }

        /// <summary>
        /// returns the SyncRoot of the Documents
        /// </summary>
        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>
        /// return the IEnumerator for a Documents
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return malDocuments.GetEnumerator();
        }

        /// <summary>
        /// Returns the Document object for the given index
        /// </summary>
        public Document this[int piIndex]
        {
            get { return (Document)malDocuments[piIndex]; }
        }

        /// <summary>
        /// Add a given Document object to the collection
        /// </summary>
        public void Add(Document poDocument)
        {
            malDocuments.Add(poDocument);
        }

        /// <summary>
        /// Encrypt the documents in the collection
        /// </summary>
        public void Encrypt()
        {
            foreach (Document oDocument in malDocuments)
            {
                oDocument.Encrypt();
            }
        }

        /// <summary>
        /// Decrypts the documents in the collection
        /// </summary>
        public void Decrypt()
        {
            foreach (Document oDocument in malDocuments)
            {
                oDocument.Decrypt();
            }
        }
    }
    #endregion

    #region [ Document ]

    /// <summary>
    /// The options: document publishing, window settings and proxy settings
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Constructor of the Document
        /// </summary>
        public Document()
        {
            CredentialConfiguration = string.Empty;
            HTTPProxy = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            SSLProxy = string.Empty;
            SocksProxy = string.Empty;
            NoProxyHost = string.Empty;
            appTimeStarted = string.Empty;
        }

        public Document(bool pblnMissingRequiredProperty, bool pblnLibraryValidationRules, bool pblnOpenPropertyWindow, bool pblnDocumentLinkToOutlook,
            bool pblnPromptSaveAttachment, int pintUpdateView, string pstrCredentialConfiguration, string pstrHTTPProxy, int pintHTTPProxyPort, bool pblnEnableProxyAuth,
            string pstrUserName, string pstrPassword, string pstrSSLProxy, int pintSSLProxyPort, string pstrSocksProxy, int pintSocksProxyPort, string pstrNoProxyHost, string pstrAppTimeStarted)
        {
            MissingRequiredProperty = pblnMissingRequiredProperty;
            LibraryValidationRules = pblnLibraryValidationRules;
            OpenPropertyWindow = pblnOpenPropertyWindow;
            DocumentLinkToOutlook = pblnDocumentLinkToOutlook;
            PromptSaveAttachment = pblnPromptSaveAttachment;
            UpdatesView = pintUpdateView;
            CredentialConfiguration = pstrCredentialConfiguration;
            HTTPProxy = pstrHTTPProxy;
            HTTPProxyPort = pintHTTPProxyPort;
            EnableProxyAuth = pblnEnableProxyAuth;
            UserName = pstrUserName;
            Password = pstrPassword;
            SSLProxy = pstrSSLProxy;
            SSLProxyPort = pintSSLProxyPort;
            SocksProxy = pstrSocksProxy;
            SocksProxyPort = pintSocksProxyPort;
            NoProxyHost = pstrNoProxyHost;
            appTimeStarted = pstrAppTimeStarted;
        }

        /// <summary>
        /// MissingRequiredProperty
        /// </summary>
        public bool MissingRequiredProperty { get; set; }

        /// <summary>
        /// LibraryValidationRules
        /// </summary>
        public bool LibraryValidationRules { get; set; }

        /// <summary>
        /// OpenPropertyWindow
        /// </summary>
        public bool OpenPropertyWindow { get; set; }

        /// <summary>
        /// DocumentLinkToOutlook
        /// </summary>
        public bool DocumentLinkToOutlook { get; set; }

        /// <summary>
        /// PromptSaveAttachment
        /// </summary>
        public bool PromptSaveAttachment { get; set; }

        /// <summary>
        /// AddAsNewVersion
        /// </summary>
        public bool AddAsNewVersion { get; set; }

        /// <summary>
        /// ReplaceAttachmentAsLink
        /// </summary>
        public bool ReplaceAttachmentAsLink { get; set; }

        /// <summary>
        /// UpdatesView
        /// </summary>
        public int UpdatesView { get; set; }

        /// <summary>
        /// CredentialConfiguration
        /// </summary>
        public string CredentialConfiguration { get; set; }

        /// <summary>
        /// HTTPProxy
        /// </summary>
        public string HTTPProxy { get; set; }

        /// <summary>
        /// HTTPProxyPort
        /// </summary>
        public int HTTPProxyPort { get; set; }

        /// <summary>
        /// EnableProxyAuth
        /// </summary>
        public bool EnableProxyAuth { get; set; }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// SSLProxy
        /// </summary>
        public string SSLProxy { get; set; }

        /// <summary>
        /// SSLProxyPort
        /// </summary>
        public int SSLProxyPort { get; set; }

        /// <summary>
        /// SocksProxy
        /// </summary>
        public string SocksProxy { get; set; }

        /// <summary>
        /// SocksProxyPort
        /// </summary>
        public int SocksProxyPort { get; set; }

        /// <summary>
        /// NoProxyHost
        /// </summary>
        public string NoProxyHost { get; set; }

        /// <summary>
        /// appTimeStarted
        /// </summary>
        public string appTimeStarted { get; set; }

        /// <summary>
        /// Encrypt the proxy credentials
        /// </summary>
        public void Encrypt()
        {
            UserName = Crypto.TripleDESEncrypt(UserName, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Password = Crypto.TripleDESEncrypt(Password, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }

        /// <summary>
        /// Decrypt the proxy credentials
        /// </summary>
        public void Decrypt()
        {
            UserName = Crypto.TripleDESDecrypt(UserName, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Password = Crypto.TripleDESDecrypt(Password, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }
    }
    #endregion
}
