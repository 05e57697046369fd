using System;
using System.IO;

namespace Utility
{
    #region [ MOCVersionConfig ]

    /// <summary>
    /// this class is representing a version file (MOCVersionOld.xml, MOCVersionNew.xml)
    /// </summary>
    public class MOCVersionConfig
    {
        /// <summary>
        /// Constructor of the MOCVersionConfig
        /// </summary>
        public MOCVersionConfig()
        {
            MOCVersion = new MOCVersionDetails();
        }

        /// <summary>
        /// The version details
        /// </summary>
        public MOCVersionDetails MOCVersion { get; set; }
    }
    #endregion

    #region [ MOCVersionDetails ]

    /// <summary>
    /// Version number and download address of a version
    /// </summary>
    public class MOCVersionDetails
    {
        /// <summary>
        /// Constructor of the MOCVersionDetails
        /// </summary>
        public MOCVersionDetails()
        {
            VersionNumber = string.Empty;
            MOCDownloadURL = string.Empty;
        }

        /// <summary>
        /// VersionNumber
        /// </summary>
        public string VersionNumber { get; set; }

        /// <summary>
        /// MOCDownloadURL
        /// </summary>
        public string MOCDownloadURL { get; set; }
    }
    #endregion

    #region [ MOCVersionConfiguration ]

    /// <summary>
    /// Reads the installed version (MOCVersionOld.xml) and the declared new version
    /// (MOCVersionNew.xml) from the installation folder
    /// </summary>
    public class MOCVersionConfiguration
    {
        /// <summary>
        /// The installed version
        /// </summary>
        public MOCVersionConfig moMocVersionConfigOldData;

        /// <summary>
        /// The declared new version
        /// </summary>
        public MOCVersionConfig moMocVersionConfigNewData;

        /// <summary>
        /// MOCVersionConfiguration initiation; a file that can't be read gives empty version details
        /// </summary>
        public MOCVersionConfiguration()
        {
            string lstrInstallPath = Path.GetDirectoryName(typeof(MOCVersionConfiguration).Assembly.Location);
            Serializer oSerializer = new Serializer();

            moMocVersionConfigOldData = oSerializer.ReadMOCVersionConfig(Path.Combine(lstrInstallPath, "MOCVersionOld.xml"), Constants.LOCALPATH) ?? new MOCVersionConfig();
            moMocVersionConfigNewData = oSerializer.ReadMOCVersionConfig(Path.Combine(lstrInstallPath, "MOCVersionNew.xml"), Constants.SERVERPATH) ?? new MOCVersionConfig();
        }
    }
    #endregion
}
