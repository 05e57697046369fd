/*
 * Creates Windows shortcuts that launch the Outlook executable, and removes them again when the
 * setup uninstalls or rolls back. Install places one shortcut on the desktop and one under the
 * all-users Start Menu "Programs\BelveTec" folder. Local flags switch the quick launch shortcut
 * off. The shortcut name, description and target are properties that compute their value once and
 * cache it. The target is read from the registry, first through Outlook's class id and then
 * through RegistryReader. Uninstall also deletes the add-in data folder, and most failures are
 * caught and ignored so that setup carries on.
 */
using System;
using System.Collections;
using System.IO;
using System.Configuration.Install;
using System.ComponentModel;

using IWin32 = Microsoft.Win32;
using System.Reflection;
using Microsoft.Win32;

namespace WelleRen
{
	[RunInstaller(true)]
    public class ShortcutsInstaller : Installer
	{
		#region Fields

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Caches for the properties below. An empty string means the value has not been computed
		/// yet, so an Outlook path that is never found is looked up again on every read.
		/// </summary>
		private string mstrLocation = String.Empty;
		private string mstrName = String.Empty;
		private string mstrDescription = String.Empty;

		#endregion Fields


		#region Constructors

		public ShortcutsInstaller() 
		{
			InitializeComponent();
		}

		#endregion Constructors


		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public override void Install(IDictionary pobjSavedState) 
		{
			base.Install(pobjSavedState);

			// Fixed switches: with these values Install uses the current user's desktop, creates
			// the desktop and Programs shortcuts, and skips quick launch.
			bool blnUseCommonDesktop = false;
			bool blnCreateDesktopShortcut = true;
			bool blnCreateProgramShortcut = true;
            bool blnCreateQuickLaunchShortcut = false;

			string strDesktopFolder = null;
			string strProgramFolder = String.Empty;

 			if (blnCreateDesktopShortcut)
			{
				if (blnUseCommonDesktop)
				{
					try
					{
                        object prmAllUsers = "AllUsersDesktop";
                        IWshRuntimeLibrary.WshShell objWshShell = new IWshRuntimeLibrary.WshShellClass();

                        strDesktopFolder = ((IWshRuntimeLibrary.IWshShell3)objWshShell).SpecialFolders.Item(ref prmAllUsers).ToString();
					}
					catch
					{
					}
				}

				// A null value means the all-users desktop lookup was skipped or threw, so the
				// current user's desktop directory is used instead.
				if (strDesktopFolder == null)
					strDesktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

				CreateShortcut(strDesktopFolder, ShortcutName, ShortcutTarget, ShortcutDescription, "Desktop");
			}

 			if (blnCreateProgramShortcut)
			{
                object prmAllUsers = "AllUsersStartMenu";
                IWshRuntimeLibrary.WshShell objWshShell = new IWshRuntimeLibrary.WshShellClass();
                // The path becomes the all-users Start Menu folder with "Programs\BelveTec"
                // appended to it.
                strProgramFolder = Path.Combine(((IWshRuntimeLibrary.IWshShell3)objWshShell).SpecialFolders.Item(ref prmAllUsers).ToString(), @"Programs\BelveTec");

				try
				{
					// If the folder cannot be created, CreateShortcut's Save fails and that
					// failure is swallowed by CreateShortcut's own catch.
					if (!Directory.Exists(strProgramFolder))
						Directory.CreateDirectory(strProgramFolder);
				}
				catch
				{
				}
                
				CreateShortcut(strProgramFolder, ShortcutName, ShortcutTarget, ShortcutDescription, "Programs");
			}

 			if (blnCreateQuickLaunchShortcut)
				CreateShortcut(QuickLaunchFolder, ShortcutName, ShortcutTarget, ShortcutDescription, "QuickLaunch");
		}

		public override void Uninstall(IDictionary pobjSavedState) 
		{
			// The base installer runs first, then shortcuts and data are removed. Each removal
			// step tolerates missing items and errors.
			base.Uninstall(pobjSavedState);

			DeleteShortcuts();
            DeleteApplicationData();
		}

		public override void Rollback(IDictionary pobjSavedState) 
		{
			// Rollback removes the shortcuts as Uninstall does, so it must tolerate shortcuts that
			// were never created. It keeps the data folder, which Install does not create.
			base.Rollback(pobjSavedState);

            DeleteShortcuts();
		}

		/// <summary>
		/// Writes a .lnk file through the Windows Script Host shell. An empty target, meaning
		/// Outlook was not found, creates nothing. Any exception is ignored, so Install continues
		/// with the next shortcut.
		/// </summary>
		private void CreateShortcut(string pstrFolder, string pstrName, string pstrTarget,string pstrDescription, string pstrType)
		{
			// For example, "FenroDor for Outlook" gives "<folder>\FenroDor for Outlook.lnk".
			string strFilename = Path.Combine(pstrFolder,  pstrName +  ".lnk");

			try
			{
                if (pstrTarget != System.String.Empty)
                {

                    IWshRuntimeLibrary.WshShell objWshShell = new IWshRuntimeLibrary.WshShellClass();
                    IWshRuntimeLibrary.IWshShortcut objShortcut = (IWshRuntimeLibrary.IWshShortcut)objWshShell.CreateShortcut(strFilename);

                    objShortcut.TargetPath = pstrTarget;
                    objShortcut.Description = pstrDescription;
                    // The target program is started with this argument each time the shortcut is
                    // used.
                    objShortcut.Arguments = "/recycle";

                    // Each of the three known types gets logo.ico from the folder of the running
                    // assembly. Any other type keeps the shell's default icon.
                    if (pstrType == "Programs" || pstrType == "QuickLaunch")
                        objShortcut.IconLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\logo.ico";
                    else if(pstrType == "Desktop")
                        objShortcut.IconLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\logo.ico";

                    
                    objShortcut.Save();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Tries every folder in which a shortcut may have been placed: the all-users desktop,
		/// all-users BelveTec, the user's desktop, the user's Programs folder and quick launch. One
		/// try surrounds them all, so an exception from a folder lookup skips the deletions that
		/// follow it.
		/// </summary>
		private void DeleteShortcuts()
		{
			try
			{
                string strProgramFolder = null;
                object prmAllUsers = "AllUsersDesktop";

                IWshRuntimeLibrary.WshShell objWshShell = new IWshRuntimeLibrary.WshShellClass();
                strProgramFolder = ((IWshRuntimeLibrary.IWshShell3)objWshShell).SpecialFolders.Item(ref prmAllUsers).ToString();

                DeleteShortcut(strProgramFolder, ShortcutName);

                prmAllUsers = "AllUsersStartMenu";
                objWshShell = new IWshRuntimeLibrary.WshShellClass();
                strProgramFolder = Path.Combine(((IWshRuntimeLibrary.IWshShell3)objWshShell).SpecialFolders.Item(ref prmAllUsers).ToString(), @"Programs\BelveTec");
                DeleteShortcut(strProgramFolder, ShortcutName);

                DeleteShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), ShortcutName);
                DeleteShortcut(ProgramFolder, ShortcutName);
                DeleteShortcut(QuickLaunchFolder, ShortcutName);

            }
            catch
			{
			}
		}

        private void DeleteApplicationData()
        {
            try
            {
                string strAddInPath = Utility.Helper.GetFenroDorDataPath();
                // Deletes the folder recursively. A missing folder or a locked file throws, and
                // that exception is ignored.
                Directory.Delete(strAddInPath, true);
            }
            catch (Exception)
            {
            }
        }
        private void DeleteShortcut(string pstrFolder, string pstrName)
		{
			string strFilename = Path.Combine(pstrFolder, pstrName + ".lnk");

			FileInfo objShortcut = new FileInfo(strFilename);

			// A shortcut that was never created is skipped, so this method is also safe to use
			// during rollback.
			if (objShortcut.Exists)
			{
				try
				{
					objShortcut.Delete();
				}
				catch (Exception)
				{
				}
			}
		}

 		#endregion Methods


		#region Properties

		private string ShortcutTarget
		{
			get
			{
				// Runs the registry lookup on each read until a non-empty path is found.
				if (mstrLocation == String.Empty) 
					mstrLocation = GetOutlookLocation();

				return mstrLocation;
			} 
		}

		private string ShortcutName
		{
			get
			{
				if (mstrName == String.Empty) 
					mstrName = "FenroDor for Outlook";

				return mstrName;
			} 
		}

		private string ShortcutDescription
		{
			get
			{
				// For example, "Launch FenroDor for Outlook".
				if (mstrDescription == String.Empty) 
					mstrDescription = "Launch " + ShortcutName;

				return mstrDescription;
			} 
		}

		private string QuickLaunchFolder
		{
			get
			{
                // Quick launch lives under the roaming application data folder.
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Microsoft\\Internet Explorer\\Quick Launch";
			}
		}

		private string ProgramFolder
		{
			get
			{
                return Environment.GetFolderPath(Environment.SpecialFolder.Programs);
			}
		}

		#endregion Properties

       
       
        /// <summary>
        /// Returns the path from the CLSID lookup if there is one. Otherwise it asks
        /// RegistryReader, and it returns an empty string if both fail or throw.
        /// </summary>
        private string GetOutlookLocation()
        {
            string ls_Location = string.Empty;
            try
            {

                //// ******* If on a x86 OS, we're done ******* 
                ls_Location = GetOutlookLocationX86();
                if (ls_Location == string.Empty)
                {
                    ls_Location = RegistryReader.GetOutlookLocation();
                }
            }
            catch (Exception ex)
            {
            }

            return ls_Location;
        }

        /// <summary>
        /// Two registry reads: the default value of Outlook.Application\CLSID gives the class id,
        /// and the default value of that class's LocalServer32 key gives the server path. A missing
        /// key makes OpenSubKey return null, and the resulting exception is caught, leaving the
        /// empty result.
        /// </summary>
        private string GetOutlookLocationX86()
        {
            string ls_CLSID;
            string ls_Location = string.Empty;

            try
            {
                //// Retrieve path via registry keys
                IWin32.RegistryKey lo_Key = IWin32.Registry.LocalMachine.OpenSubKey(@"Software\Classes\Outlook.Application\CLSID");
                ls_CLSID = lo_Key.GetValue("").ToString();
                lo_Key.Close();

                lo_Key = IWin32.Registry.LocalMachine.OpenSubKey(@"Software\Classes\CLSID\" + ls_CLSID + @"\LocalServer32");
                ls_Location = lo_Key.GetValue("").ToString();
                lo_Key.Close();

            }
            catch (Exception e1)
            {
            }

            return ls_Location;
        }

    }
}
