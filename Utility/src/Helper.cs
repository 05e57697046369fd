using System;
using System.IO;

namespace Utility
{
    /// <summary>
    /// Common functions of the parts: logging, crypto key, and the paths of the configuration files
    /// </summary>
    public static class Helper
    {
        #region [ Variables ]

        // Messages up to this level are written to the log file
        private static LoggingLevel menmLogLevel = LoggingLevel.Errors;

        // Guards the log file against writers on several threads
        private static readonly object mobjLogLock = new object();

        private const string mstrCompanyFolder = "BelveTec";
        private const string mstrProductFolder = "FenroDor";
        private const string mstrTempFolder = "Temp";
        private const string mstrLogFile = "FenroDor.log";

        // TripleDES key (24 bytes) and initialization vector (8 bytes) as UTF-8 text
        private const string mstrCryptoKey = "FenroDorBelveTecCfgKey24";
        private const string mstrCryptoIV = "BelveTec";

        #endregion

        #region [ Logging ]

        /// <summary>
        /// Appends the message to the log file when its level is at or below the log level
        /// </summary>
        /// <param name="pstrMessage">message to log</param>
        /// <param name="penmLoggingLevel">level of the message</param>
        public static void WriteToLogFile(string pstrMessage, LoggingLevel penmLoggingLevel)
        {
            if (penmLoggingLevel > menmLogLevel)
            {
                return;
            }

            try
            {
                lock (mobjLogLock)
                {
                    File.AppendAllText(Path.Combine(GetFenroDorDataPath(), mstrLogFile),
                        DateTime.Now.ToString("MM-dd-yyyy hh:mm:ss.fff") + " [" + penmLoggingLevel + "] " + pstrMessage + Environment.NewLine);
                }
            }
            catch
            {
                // Logging never stops the caller
            }
        }

        #endregion

        #region [ Crypto ]

        /// <summary>
        /// Returns the key that encrypts the configuration files
        /// </summary>
        public static string GetCryptoKey()
        {
            return mstrCryptoKey;
        }

        /// <summary>
        /// Returns the initialization vector that encrypts the configuration files
        /// </summary>
        public static string GetCryptoIV()
        {
            return mstrCryptoIV;
        }

        #endregion

        #region [ Paths ]

        /// <summary>
        /// Returns the company folder under the user's application data folder, created when missing
        /// </summary>
        public static string GetBelveTecApplicationDataPath()
        {
            string lstrPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), mstrCompanyFolder);
            Directory.CreateDirectory(lstrPath);
            return lstrPath;
        }

        /// <summary>
        /// Returns the product folder that holds the configuration files, created when missing
        /// </summary>
        public static string GetFenroDorDataPath()
        {
            string lstrPath = Path.Combine(GetBelveTecApplicationDataPath(), mstrProductFolder);
            Directory.CreateDirectory(lstrPath);
            return lstrPath;
        }

        /// <summary>
        /// Returns the folder for downloaded and temporary files, created when missing
        /// </summary>
        public static string GetTempPath()
        {
            string lstrPath = Path.Combine(GetFenroDorDataPath(), mstrTempFolder);
            Directory.CreateDirectory(lstrPath);
            return lstrPath;
        }

        /// <summary>
        /// Returns the path of SitesConfig.xml
        /// </summary>
        public static string GetSitesConfigFile()
        {
            return Path.Combine(GetFenroDorDataPath(), "SitesConfig.xml");
        }

        /// <summary>
        /// Returns the path of FavoritesConfig.xml
        /// </summary>
        public static string GetFavoritesConfigFile()
        {
            return Path.Combine(GetFenroDorDataPath(), "FavoritesConfig.xml");
        }

        /// <summary>
        /// Returns the path of DocumentPublishingConfig.xml, which holds the options
        /// </summary>
        public static string GetDocumentPublishingConfigFile()
        {
            return Path.Combine(GetFenroDorDataPath(), "DocumentPublishingConfig.xml");
        }

        /// <summary>
        /// Returns the path of LookUpDictConfig.xml
        /// </summary>
        public static string GetLookUpDictConfigFile()
        {
            return Path.Combine(GetFenroDorDataPath(), "LookUpDictConfig.xml");
        }

        /// <summary>
        /// Returns the path of LocalCacheConfig.xml
        /// </summary>
        public static string GetLocalCacheConfigFile()
        {
            return Path.Combine(GetFenroDorDataPath(), "LocalCacheConfig.xml");
        }

        #endregion

        #region [ Files and URLs ]

        /// <summary>
        /// Returns the URL of the configured site that the given URL lies under, or the URL itself
        /// when it lies under none
        /// </summary>
        /// <param name="pstrURL">URL of a site, folder or file</param>
        public static string GetBaseURL(string pstrURL)
        {
            Site loSite = new SharePointSites().GetSiteFromItemURL(pstrURL);
            if (loSite != null)
            {
                return loSite.URL;
            }
            return pstrURL;
        }

        /// <summary>
        /// Returns the name of the icon file for a file extension (without the dot)
        /// </summary>
        /// <param name="pstrExtension">file extension</param>
        public static string GetFileIconFromExtension(string pstrExtension)
        {
            switch (pstrExtension.ToUpper())
            {
                case Constants.DOC: return Constants.DOC_ICON;
                case Constants.DOCX: return Constants.DOCX_ICON;
                case Constants.XLS: return Constants.XLS_ICON;
                case Constants.XLSX: return Constants.XLSX_ICON;
                case Constants.TXT: return Constants.TXT_ICON;
                case Constants.GIF: return Constants.GIF_ICON;
                case Constants.JPG: return Constants.JPG_ICON;
                case Constants.PNG: return Constants.PNG_ICON;
                case Constants.PDF: return Constants.PDF_ICON;
                case Constants.PPT: return Constants.PPT_ICON;
                case Constants.PPTX: return Constants.PPTX_ICON;
                case Constants.PPS: return Constants.PPS_ICON;
                case Constants.JPEG: return Constants.JPEG_ICON;
                case Constants.BMP: return Constants.BMP_ICON;
                case Constants.ZIP: return Constants.ZIP_ICON;
                case Constants.XML: return Constants.XML_ICON;
                case Constants.MSG: return Constants.MSG_ICON;
                case Constants.CSV: return Constants.CSV_ICON;
                default: return Constants.DEFAULT_ICON;
            }
        }

        /// <summary>
        /// Returns whether the file exists
        /// </summary>
        /// <param name="pstrFilePath">path of the file</param>
        public static bool IsFileExists(string pstrFilePath)
        {
            return File.Exists(pstrFilePath);
        }

        /// <summary>
        /// Returns a file size in bytes as words, for example "12 KB"
        /// </summary>
        /// <param name="pintSize">size in bytes</param>
        public static string FileSizeToWords(int pintSize)
        {
            if (pintSize >= 1024 * 1024)
            {
                return (pintSize / (1024.0 * 1024.0)).ToString("0.#") + " MB";
            }
            if (pintSize >= 1024)
            {
                return (pintSize / 1024.0).ToString("0.#") + " KB";
            }
            return pintSize + " bytes";
        }

        #endregion
    }
}
