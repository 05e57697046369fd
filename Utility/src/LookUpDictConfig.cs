using System;
using System.Collections;
using System.Collections.Generic;

namespace Utility
{
    #region [ LookUpDictConfig ]

    /// <summary>
    /// this class is representing the LookUpDictConfig.xml which contains the FenroDor accounts:
    /// each site URL with its FenroDor (Norvevik) URL
    /// </summary>
    public class LookUpDictConfig
    {
        /// <summary>
        /// Constructor of the LookUpDictConfig
        /// </summary>
        public LookUpDictConfig()
        {
            accounts = new Accounts();
        }

        /// <summary>
        /// Returns an object of the Accounts
        /// </summary>
        public Accounts accounts { get; set; }

        /// <summary>
        /// Encrypt the account details stored in the configuration file
        /// </summary>
        public void Encrypt()
        {
            accounts.Encrypt();
        }

        /// <summary>
        /// Decrypts the account details stored in the configuration file
        /// </summary>
        public void Decrypt()
        {
            accounts.Decrypt();
        }

        /// <summary>
        /// Reads the configuration file and fills the URLLookUpDictionary with its accounts
        /// </summary>
        public static void LoadLookUpDictConfig()
        {
            try
            {
                Serializer oSerializer = new Serializer();
                LookUpDictConfig oConfig = oSerializer.ReadLookUpDictConfig(Helper.GetLookUpDictConfigFile());
                foreach (Account oAccount in oConfig.accounts)
                {
                    URLLookUpDictionary.AddLookUpURLs(oAccount.AbsoluteURL, oAccount.NorvevikURL);
                }
            }
            catch (Exception oException)
            {
                Helper.WriteToLogFile("LookUpDictConfig.LoadLookUpDictConfig() " + oException.Message, LoggingLevel.Errors);
            }
        }
    }
    #endregion

    #region [ Accounts ]

    /// <summary>
    /// This class is a collection of the Account object
    /// </summary>
    public class Accounts : ICollection
    {
        private ArrayList malAccounts;       //Collection for the entire Account type objects

        /// <summary>
        /// Constructor of the class Accounts
        /// </summary>
        public Accounts()
        {
            malAccounts = new ArrayList();
        }

        /// <summary>
        /// Returns the URLs (FenroDor and absolute) of all the accounts
        /// </summary>
        public List<string> account
        {
            get
            {
                List<string> lstURLs = new List<string>();
                foreach (Account oAccount in malAccounts)
                {
                    lstURLs.Add(oAccount.NorvevikURL);
                    lstURLs.Add(oAccount.AbsoluteURL);
                }
                return lstURLs;
            }
        }

        /// <summary>
        /// returns whether access to the Accounts is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// returns the count of the Accounts object
        /// </summary>
        public int Count
        {
            get { return malAccounts.Count; }
        }

        /// <summary>
        /// Copying of the Accounts is not supported; does nothing
        /// </summary>
        public void CopyTo(Array array, int index)
        {

        }

        /// <summary>
        /// returns the SyncRoot of the Accounts
        /// </summary>
        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>
        /// return the IEnumerator for a Accounts
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return malAccounts.GetEnumerator();
        }

        /// <summary>
        /// Returns the Account object for the given index
        /// </summary>
        public Account this[int piIndex]
        {
            get { return (Account)malAccounts[piIndex]; }
        }

        /// <summary>
        /// Add a given Account object to the collection
        /// </summary>
        public void Add(Account poAccount)
        {
            malAccounts.Add(poAccount);
        }

        /// <summary>
        /// Encrypt the accounts in the collection
        /// </summary>
        public void Encrypt()
        {
            foreach (Account oAccount in malAccounts)
            {
                oAccount.Encrypt();
            }
        }

        /// <summary>
        /// Decrypts the accounts in the collection
        /// </summary>
        public void Decrypt()
        {
            foreach (Account oAccount in malAccounts)
            {
                oAccount.Decrypt();
            }
        }
    }
    #endregion

    #region [ Account ]

    /// <summary>
    /// A site URL with its FenroDor (Norvevik) URL
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Constructor of the Account
        /// </summary>
        public Account()
        {
            NorvevikURL = string.Empty;
            AbsoluteURL = string.Empty;
        }

        /// <summary>
        /// FenroDor URL
        /// </summary>
        public string NorvevikURL { get; set; }

        /// <summary>
        /// URL of the site
        /// </summary>
        public string AbsoluteURL { get; set; }

        /// <summary>
        /// Encrypt the details of the account
        /// </summary>
        public void Encrypt()
        {
            NorvevikURL = Crypto.TripleDESEncrypt(NorvevikURL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            AbsoluteURL = Crypto.TripleDESEncrypt(AbsoluteURL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }

        /// <summary>
        /// Decrypt the details of the account
        /// </summary>
        public void Decrypt()
        {
            NorvevikURL = Crypto.TripleDESDecrypt(NorvevikURL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            AbsoluteURL = Crypto.TripleDESDecrypt(AbsoluteURL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }
    }
    #endregion

    #region [ URLLookUpDictionary ]

    /// <summary>
    /// Maps the URLs of sites, folders and files to their FenroDor (Norvevik) URLs while the
    /// program runs; filled from the LookUpDict configuration file and from the lists read
    /// </summary>
    public static class URLLookUpDictionary
    {
        // URL to FenroDor URL; URLs are compared unescaped and ignoring case
        private static readonly Dictionary<string, string> mdicURLs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Records the FenroDor URL of a URL
        /// </summary>
        /// <param name="pstrAbsoluteURL">URL of the site, folder or file</param>
        /// <param name="pstrNorvevikURL">its FenroDor URL</param>
        public static void AddLookUpURLs(string pstrAbsoluteURL, string pstrNorvevikURL)
        {
            lock (mdicURLs)
            {
                mdicURLs[Uri.UnescapeDataString(pstrAbsoluteURL)] = pstrNorvevikURL;
            }
        }

        /// <summary>
        /// Records the FenroDor URL of a list item; the lookup goes by the item's own URL, so the
        /// URL of the folder that holds it is not needed here
        /// </summary>
        /// <param name="pstrAbsoluteURL">URL of the item</param>
        /// <param name="pstrNorvevikURL">its FenroDor URL</param>
        /// <param name="pstrParentURL">URL of the folder that holds the item</param>
        public static void AddLookUpURLs(string pstrAbsoluteURL, string pstrNorvevikURL, string pstrParentURL)
        {
            AddLookUpURLs(pstrAbsoluteURL, pstrNorvevikURL);
        }

        /// <summary>
        /// Returns the FenroDor URL of a URL, or string.Empty when it has none
        /// </summary>
        /// <param name="pstrURL">URL of a site, folder or file</param>
        public static string GetNorvevikURL(string pstrURL)
        {
            string lstrNorvevikURL;
            if (string.IsNullOrEmpty(pstrURL))
            {
                return string.Empty;
            }
            lock (mdicURLs)
            {
                if (mdicURLs.TryGetValue(Uri.UnescapeDataString(pstrURL), out lstrNorvevikURL))
                {
                    return lstrNorvevikURL;
                }
            }
            return string.Empty;
        }
    }
    #endregion
}
