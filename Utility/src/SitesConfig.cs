using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Utility
{
    #region [ SitesConfig ]

    /// <summary>
    /// this class is representing the SitesConfig.xml which contains sites details
    /// </summary>    
    public class SitesConfig
    {
        /// <summary>
        /// Constructor of the SitesConfig
        /// </summary>
        public SitesConfig()
        {
            Sites = new Sites();
        }

        /// <summary>
        /// Returns an object of the Sites
        /// </summary>
        public Sites Sites { get; set; }

        
        /// <summary>
        ///  Encrypt the site details stored in the configuration file
        /// </summary>
        public void Encrypt()
        {
            Sites.Encrypt();
        }

        /// <summary>
        ///  Decrypts the site details stored in the configuration file 
        /// </summary>
        public void Decrypt()
        {
            Sites.Decrypt();
        }            
        
    }
    #endregion

    #region [ Sites ]

    /// <summary>
    /// To get sites from the xml file, which is deserialized
    /// </summary>    
    public class Sites : ICollection
    {
        private ArrayList    malSites;       

        /// <summary>
        /// Constructor for the class Sites
        /// </summary>
        public Sites()
        {
            malSites = new ArrayList();
        }

        /// <summary>
        /// Returns whether access to the collection is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            get {return false;}
        }

        /// <summary>
        /// Get the count of the sites
        /// </summary>
        public int Count
        {
            get {return malSites.Count;}
        }

        /// <summary>
        /// Copying of the sites to an array is not supported; does nothing
        /// </summary>
        /// <param name="array">Destination object in the form of an array</param>
        /// <param name="index">Index of the object that is copied</param>
        public void CopyTo(Array array, int index)
        {

        }

        /// <summary>
        /// Returns the SyncRoot for the enumeration of the threads
        /// </summary>
        public object SyncRoot
        {
            get {return null;}
        }    

        /// <summary>
        /// Returns an enumeration of the Sites object
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return malSites.GetEnumerator();
        }

        /// <summary>
        /// Returns the site object for the requested index.
        /// </summary>
        public Site this[int piIndex]
        {
            get {return (Site) malSites[piIndex];}
        }

        /// <summary>
        /// Add an object to the collection of the sites
        /// </summary>        
        public void Add(Site poSite)
        {
            malSites.Add(poSite);
        }

        /// <summary>
        /// remove an object from the collection of the sites
        /// </summary>        
        public void Remove(Site poSite)
        {
            malSites.Remove(poSite);
        }

        /// <summary>
        /// Encrypt the sites in the collection
        /// </summary>
        public void Encrypt()
        {
            foreach (Site oSite in malSites)
            {
                oSite.Encrypt();
            }
        }

        /// <summary>
        /// Decrypts the sites in the collection
        /// </summary>
        public void Decrypt()
        {
            foreach (Site oSite in malSites)
            {
                oSite.Decrypt();
            }
        }

    }
    #endregion

    #region [ Site ]
    public class Site
    {
        //used to store navigation URL
        private string mstrCurrentSiteNavigationPath;

        /// <summary>
        /// Constructor of the Site
        /// </summary>
        public Site()
        {
            Name = string.Empty;
            URL = string.Empty;
            UserID = string.Empty;
            Password = string.Empty;
            Domain = string.Empty;
            AuthenticationKey = string.Empty;
            Rank = 0;
            Status = false;
            CurrentSiteNavigationPath = string.Empty;
        }

        public Site(string pstrName, string pstrURL, string pstrUserID, string pstrPassword, string pstrDomain, string pstrAuthenticationKey, int pintRank, bool pblnStatus)
        {
            Name = pstrName;
            URL = pstrURL;
            UserID = pstrUserID;
            Password = pstrPassword;
            Domain = pstrDomain;
            AuthenticationKey = pstrAuthenticationKey;
            Rank = pintRank;
            Status = pblnStatus;
            CurrentSiteNavigationPath = "";
        }
        /// <summary>
        /// Name        
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// URL
        /// </summary>
        public string URL { get; set; }
       
        /// <summary>
        /// UserID
        /// </summary>
        public string UserID { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Domain
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// AuthenticationKey
        /// </summary>
        public string AuthenticationKey { get; set; }

        /// <summary>
        /// Rank
        /// </summary>
        public int Rank { get; set; }
        
        /// <summary>
        /// Site status
        /// </summary>
        [XmlAttribute]
        public bool Status { get; set; }

        /// <summary>
        /// CurrentSiteNavigationPath
        /// </summary>
        public string CurrentSiteNavigationPath
        {
            get { return mstrCurrentSiteNavigationPath; }
            set { mstrCurrentSiteNavigationPath = value; }
        }


        /// <summary>
        ///  Encrypt the details of the site
        /// </summary>
        public void Encrypt()
        {
            Name  = Crypto.TripleDESEncrypt(Name , Helper.GetCryptoKey(), Helper.GetCryptoIV());
            URL = Crypto.TripleDESEncrypt(URL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            UserID = Crypto.TripleDESEncrypt(UserID, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Password = Crypto.TripleDESEncrypt(Password, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Domain = Crypto.TripleDESEncrypt(Domain, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            AuthenticationKey = Crypto.TripleDESEncrypt(AuthenticationKey, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }

        /// <summary>
        /// Decrypt the details of the site
        /// </summary>
        public void Decrypt()
        {
            Name = Crypto.TripleDESDecrypt(Name, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            URL = Crypto.TripleDESDecrypt(URL, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            UserID = Crypto.TripleDESDecrypt(UserID, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Password = Crypto.TripleDESDecrypt(Password, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            Domain = Crypto.TripleDESDecrypt(Domain, Helper.GetCryptoKey(), Helper.GetCryptoIV());
            AuthenticationKey = Crypto.TripleDESDecrypt(AuthenticationKey, Helper.GetCryptoKey(), Helper.GetCryptoIV());
        }
    }    
    #endregion

    /// <summary>
    /// This Class handles the parsing of xml and other functions
    /// </summary>
    public class SharePointSites
    {
        //sites config object
        private SitesConfig moSitesConfig;
        

        /// <summary>
        /// SharePointSites initiation
        /// </summary>
        public SharePointSites()
        {
            Serializer oSerializer = new Serializer();
            moSitesConfig = oSerializer.ReadSitesConfig(Helper.GetSitesConfigFile());
        }

        /// <summary>
        /// SharePoint Sites
        /// </summary>
        public Sites Sites
        {
            get { return moSitesConfig.Sites; }
        }

        /// <summary>
        /// This method adds a site to the collection
        /// </summary>
        /// <param name="pstrName">name of the site</param>
        /// <param name="pstrURL">URL of the site</param>
        /// <param name="pstrUserID">UserID of the site</param>
        /// <param name="pstrPassword">password of the site</param>
        /// <param name="pstrDomain">domain of the site</param>            
        /// <param name="pstrAuthenticationKey">authentication key of the site</param>
        /// <returns>true if the configuration was saved</returns>
        public bool AddSite(string pstrName, string pstrURL, string pstrUserID, string pstrPassword, string pstrDomain, string pstrAuthenticationKey, int pintRank, bool pblnStatus)
        {
           
            try
            {
                Site oSite = new Site(pstrName,pstrURL,pstrUserID,pstrPassword,pstrDomain,pstrAuthenticationKey,pintRank,pblnStatus);

                moSitesConfig.Sites.Add(oSite);

                Serializer oSerializer = new Serializer();
                return oSerializer.SaveSitesConfig(moSitesConfig, Helper.GetSitesConfigFile());
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// This method edits a site in the collection
        /// </summary>
        /// <param name="pstrOldSiteURL">current URL of the site</param>
        /// <param name="pstrSiteURL">new URL of the site</param>
        /// <param name="pstrSiteName">name of the site</param>
        /// <param name="pstrUserID">UserID of the site</param>
        /// <param name="pstrPassword">password of the site</param>
        /// <param name="pstrDomain">domain of the site</param>            
        /// <param name="pstrAuthenticationKey">authentication key of the site</param>
        /// <returns>true unless an error occurred</returns>
        public bool EditSite(string pstrOldSiteURL, string pstrSiteURL, string pstrSiteName, string pstrUserID, string pstrPassword, string pstrDomain, string pstrAuthenticationKey, int pintRank, bool pblnStatus)
        {
           
            try
            {
                Site oSite = GetSite(pstrOldSiteURL);
                
                if (oSite != null)
                {
                    
                    oSite.Name = pstrSiteName;
                    oSite.URL = pstrSiteURL;
                    oSite.UserID = pstrUserID;
                    oSite.Password = pstrPassword;
                    oSite.Domain = pstrDomain;
                    oSite.AuthenticationKey = pstrAuthenticationKey;
                    oSite.Rank = pintRank;
                    oSite.Status = pblnStatus;
                    Serializer oSerializer = new Serializer();
                    oSerializer.SaveSitesConfig(moSitesConfig, Helper.GetSitesConfigFile());
                  
                }
                 return true ;
                
            }
            catch
            {
                return false;
            }

        }


        /// <summary>
        /// This method checks whether the site already exists
        /// </summary>
        /// <param name="pstrURL">URL of the site</param>
        /// <param name="pstrUserID">UserID of the site</param>
        /// <returns></returns>
        public bool IsExists(string pstrURL,string pstrUserID)
        {
            if (moSitesConfig != null && moSitesConfig.Sites != null)
            {
               //To get particular site details
               foreach (Site oSite in moSitesConfig.Sites)
               {
                   if(oSite.URL.ToLower()==pstrURL.ToLower())
                   {
                       return true;
                   }
               }
            }
             return false;
        }


        /// <summary>
        /// Get the Site from Item URL
        /// </summary>
        /// <param name="pstrItemUrl">Item URL</param>
        /// <returns></returns>
        public Site GetSiteFromItemURL(string pstrItemUrl)
        {
            pstrItemUrl = pstrItemUrl.ToLower();
            
            foreach (Site oSite in moSitesConfig.Sites)
            {
                string lstrSiteUrl = oSite.URL.ToLower();

                if(lstrSiteUrl.Contains("https:"))
                {
                    lstrSiteUrl = lstrSiteUrl.Substring(8);
                }                    
                else
                {
                    lstrSiteUrl = lstrSiteUrl.Substring(7);
                }
                    

                if (pstrItemUrl.Contains(lstrSiteUrl))
                {
                    return oSite;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the SiteURL Details from the site name
        /// </summary>
        /// <returns></returns>
        public Site GetSiteURLdetails(string pstrName)
        {
            //To get particular site details
            foreach (Site oSite in moSitesConfig.Sites)
            {
                if (oSite.Name.ToLower() == pstrName.ToLower())
                {
                    return oSite;
                }

            }

            return null;
        }
        /// <summary>
        /// This function gets the required site
        /// </summary>
        /// <param name="pstrURL">URL of the site</param>
        /// <returns></returns>
        public Site GetSite(string pstrURL)
        {
            if (moSitesConfig != null && moSitesConfig.Sites != null)
            {
               //To get particular site details
               foreach (Site oSite in moSitesConfig.Sites)
               {
                   if(oSite.URL.ToLower()==pstrURL.ToLower())
                   {
                       return oSite;
                   }
               }
            }
        
           return null;
        }

        /// <summary>
        /// This function returns the sites from the configuration file to fill the site combobox
        /// </summary>
        public List<Site> FillSiteCombo()
        {
            List<Site> oSites = new List<Site>();

            if (moSitesConfig != null && moSitesConfig.Sites != null)
            {
                //To get particular site details
                foreach (Site oSite in moSitesConfig.Sites)
                {
                    oSites.Add(oSite);
                }
            }

            return oSites;
        }
        /// <summary>
        /// SiteDetails 
        /// </summary>
        /// <returns></returns>
        public List<Site> SiteDetails()
        {
            List<Site> oSites = new List<Site>();
            if (moSitesConfig != null && moSitesConfig.Sites != null)
            {
                //To get particular site details
                foreach (Site oSite in moSitesConfig.Sites)
                {
                    oSites.Add(oSite);
                }
            }

            return oSites;
          
        }
     
        /// <summary>
        /// This function removes the sites that have been passed to the function
        /// </summary>
        /// <param name="plstURL"></param>
        /// <returns></returns>
        public bool Remove(List<string> plstURL)
        {
            Serializer oSerializer;                     // object of serializer
            SiteFavorites oSiteFavoutries = new SiteFavorites();
            try
            {
                foreach (Site oSite in SiteDetails())
                {
                    foreach (string sURL in plstURL)
                    {
                        if (oSite.URL.ToLower() == sURL.ToLower())
                        {
                            
                            moSitesConfig.Sites.Remove(oSite);
                            for (int i = 0; i < oSiteFavoutries.Favarites.Count; i++)
                            {
                                if (oSiteFavoutries.Favarites[i].Site.URL.ToLower() == sURL.ToLower())
                                {
                                    oSiteFavoutries.Favarites.Remove(oSiteFavoutries.Favarites[i]);
                                    i--;
                                    oSerializer = new Serializer();
                                    oSerializer.SaveFavoritesConfig(oSiteFavoutries.FavoritesConfig, Helper.GetFavoritesConfigFile());
                                }
                            }
                            //If the site itself is added as favourite and gets deleted and it is not deleted only one site gets deleted thatis o[0].
                            if (oSiteFavoutries.Favarites.Count > 0 && oSiteFavoutries.Favarites[0].Site.URL.ToLower() == sURL.ToLower())
                            {
                                oSiteFavoutries.Favarites.Remove(oSiteFavoutries.Favarites[0]);
                                oSerializer = new Serializer();
                                oSerializer.SaveFavoritesConfig(oSiteFavoutries.FavoritesConfig, Helper.GetFavoritesConfigFile());
                            }
                            oSerializer = new Serializer();
                            if (!oSerializer.SaveSitesConfig(moSitesConfig, Helper.GetSitesConfigFile()))
                            {
                                return false;
                            }
                        }
                    }
                }

                                    
                return true;
            }
            catch
            {
                return false;
            }

        }
        //Remove a group of sites
        public bool RemoveSites(List<string> plstURL)
        {
            Serializer oSerializer;                     // object of serializer
            SiteFavorites oSiteFavoutries = new SiteFavorites();
            try
            {
                for (int k = 0; k < plstURL.Count; k++)
                {
                    int k1 = 0;
                    for (; k1 < oSiteFavoutries.Favarites.Count; )
                    {
                        if (oSiteFavoutries.Favarites[k1].Site.URL.ToString().ToLower() == plstURL[k].ToString().ToLower())
                        {
                            oSiteFavoutries.Favarites.Remove(oSiteFavoutries.Favarites[k1]);
                            oSerializer = new Serializer();
                            oSerializer.SaveFavoritesConfig(oSiteFavoutries.FavoritesConfig, Helper.GetFavoritesConfigFile());
                        }
                        else
                        {
                            k1++;
                        }
                    }
                }

                for (int i = moSitesConfig.Sites.Count-1; i >=0; i--)
                {
                    Site oSite = moSitesConfig.Sites[i];
                    for (int j = plstURL.Count-1; j >= 0; j--)
                    {
                        if (oSite.URL.ToUpper() == plstURL[j].ToUpper())
                        {
                            moSitesConfig.Sites.Remove(oSite);
                        }
                    }
                }


                 oSerializer = new Serializer();
                 oSerializer.SaveSitesConfig(moSitesConfig, Helper.GetSitesConfigFile());
                 return true;
            }
            catch
            {
                return false;
            }
            
        }
        /// <summary>
        /// returns the maximum sites rank
        /// </summary>
        /// <returns></returns>
        public int GetMaxRank()
        {
            if (moSitesConfig != null && moSitesConfig.Sites != null)
            {
                int piCount = moSitesConfig.Sites.Count;
                return piCount + 1;
            }
            return 0;
        }
        /// <summary>
        ///  Edit rank for the site rearraiges
        /// </summary>
        /// <param name="plstURL">list of site URL</param>
        /// <returns></returns>
        public bool EditRank(List<string> plstURL)
        {
            try
            {
                int liRank = 1;
                foreach (string lSiteURL in plstURL)
                {
                
                    Site lSite = GetSite(lSiteURL);
                   
                    if (lSite != null)
                    {
                        lSite.Rank=liRank;
                        liRank++;
                    }
                }
                Serializer oSerializer = new Serializer();
                oSerializer.SaveSitesConfig(moSitesConfig, Helper.GetSitesConfigFile());
                return true;
            }
            catch
            {
                return false;
            }
            
        }

    }

   
}
