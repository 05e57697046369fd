using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Utility;

namespace ConnectorUI
{
    /// <summary>
    /// This class is used for the user to Check the MOCVersionUpdatation
    /// </summary>
    public class MOCVersion
    {
        private string mstrValues = string.Empty;
        public static string mstrNewVersionNo = string.Empty;

        /// <summary>
        /// Function to Verify whether the declared MOCVersionNew.xml file 
        /// is different from the  MOCVersionOld.xml file
        /// </summary>
        /// <param name="pobjMainframe">access the MainFrame</param>
        /// <param name="pobjPopupWindow">access the PopUP for Prompt the user About the MOC VersionChange</param>
        public void VersionChecking(MainFrame pobjMainframe, Popup pobjPopupWindow)
        {
            try
            {
            MOCVersionConfiguration objMOCVersionConfig = new MOCVersionConfiguration();

            string strMOCVersionOldData = objMOCVersionConfig.moMocVersionConfigOldData.MOCVersion.VersionNumber;

            // This is static so other code can read the installed version string. It is set before
            // the comparison, so it holds the old version even when the new one is empty.
            mstrNewVersionNo = strMOCVersionOldData;

            string strMOCVersionNewData = objMOCVersionConfig.moMocVersionConfigNewData.MOCVersion.VersionNumber;

            // When either version string is empty, no comparison is made and no prompt is shown.
            if (strMOCVersionOldData != "" && strMOCVersionNewData != "")
            {
                // Only the last space-separated token is treated as the version. For example,
                // "Release 2.1.3" gives "2.1.3".
                string[] strSplitOldVersionSpacechar = strMOCVersionOldData.Split(' ');

                mstrNewVersionNo = strMOCVersionOldData;
                string strVersionOldVersion = strSplitOldVersionSpacechar[strSplitOldVersionSpacechar.Length - 1];

                string[] strSplitOldVersionArray = strVersionOldVersion.Split('.');


                string[] strSplitNewVersionNoSpacechar = strMOCVersionNewData.Split(' ');

                string strVersionNewVersion = strSplitNewVersionNoSpacechar[strSplitNewVersionNoSpacechar.Length - 1];

                string[] strSplitNewVersion = strVersionNewVersion.Split('.');



                bool CurVersionProp1RemoteVersionProp2 = false;

                for (int index = 0; index < 4; index++)
                {
                    if (index >= strSplitOldVersionArray.Length && index >= strSplitNewVersion.Length)
                    {
                        break;
                    }

                    int intOldVersion;
                    if (index < strSplitOldVersionArray.Length)
                    {
                        intOldVersion = ConvertStringToInteger(strSplitOldVersionArray[index]);
                    }
                    else
                    {
                        intOldVersion = 0;
                    }

                    int intNewVersion;
                    if (index < strSplitNewVersion.Length)
                    {
                        intNewVersion = ConvertStringToInteger(strSplitNewVersion[index]);
                    }
                    else
                    {
                        intNewVersion = 0;
                    }

                    // The loop stops at the first part where the new number differs from the
                    // old one.
                    CurVersionProp1RemoteVersionProp2 = CheckingValue(intOldVersion, intNewVersion);

                    if (CurVersionProp1RemoteVersionProp2 || intOldVersion > intNewVersion)
                    {
                        break;
                    }
                }

                // The download URL is stored on the main frame before the popup opens, so the
                // popup's action has a target.
                if (CurVersionProp1RemoteVersionProp2)
                {
                    pobjMainframe.lstrRedirectPath = objMOCVersionConfig.moMocVersionConfigNewData.MOCVersion.MOCDownloadURL;
                    pobjPopupWindow.IsOpen = true;
                }
            }
            }
            catch (Exception ex)
            {
                Helper.WriteToLogFile("MOCVersion.VersionChecking() " + ex.Message, LoggingLevel.MajorError);
            }
        }

        /// <summary>
        /// Function to Check whether the Older Version is Less than the New Version
        /// </summary>
        /// <param name="pintOlderValue">val for the OlderVersion</param>
        /// <param name="pintNewValue">val for the NewVersion</param>
        /// <returns>Boolean value</returns>
        public bool CheckingValue(int pintOlderValue, int pintNewValue)
        {
            if (pintNewValue > pintOlderValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Functionn to convert String To Integer
        /// </summary>
        /// <param name="pstrVersionNo">Version number as String</param>
        /// <returns>Version Number as integer</returns>
        public int ConvertStringToInteger(string pstrVersionNo)
        {
            try
            {
                int intOutputValue = 0;
                // TryParse leaves 0 for any non-numeric part, so "3b" or an empty part counts as
                // 0.
                int.TryParse(pstrVersionNo, out intOutputValue);
                return intOutputValue;
            }
            catch (Exception)
            {
                return 0;
            }
            
        }
    }
}
