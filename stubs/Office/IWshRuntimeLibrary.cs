// Stand-in for IWshRuntimeLibrary, the Windows Script Host object model (wshom.ocx) that the
// installer uses to find the all-users folders and to write shortcuts. A shortcut is saved as a
// small text file naming its target, not in the Windows shortcut (.lnk) format.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    /// <summary>A collection reached by name, such as the special folders.</summary>
    public interface IWshCollection
    {
        object Item(ref object Index);
    }

    public interface IWshShell3
    {
        IWshCollection SpecialFolders { get; }

        object CreateShortcut(string PathLink);
    }

    public interface WshShell : IWshShell3
    {
    }

    public class WshShellClass : WshShell
    {
        public IWshCollection SpecialFolders
        {
            get { return new WshSpecialFolders(); }
        }

        /// <summary>A shortcut to be saved at PathLink; nothing is written until Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string Arguments { get; set; }

        string Description { get; set; }

        string IconLocation { get; set; }

        string TargetPath { get; set; }

        void Save();
    }

    /// <summary>The special folders by their Windows Script Host names; an unknown name gives "".</summary>
    internal class WshSpecialFolders : IWshCollection
    {
        public object Item(ref object Index)
        {
            switch (Index.ToString())
            {
                case "AllUsersDesktop":
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                case "AllUsersStartMenu":
                    return Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
                default:
                    return string.Empty;
            }
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string mstrPathLink;

        internal WshShortcut(string pstrPathLink)
        {
            mstrPathLink = pstrPathLink;
        }

        public string Arguments { get; set; }

        public string Description { get; set; }

        public string IconLocation { get; set; }

        public string TargetPath { get; set; }

        public void Save()
        {
            File.WriteAllLines(mstrPathLink, new[] { TargetPath + " " + Arguments, Description, IconLocation });
        }
    }
}
