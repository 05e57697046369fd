// Stand-in for the content a SharePoint server keeps: webs, lists and document libraries with their
// settings (versioning, minor versions, content approval), fields, views, folders, files with their
// versions, check-outs and approval status, and the change log that change tokens point into.
// Everything lives in memory; the webs, lists and folders it starts with come from a seed file.
namespace SharePointStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>A web (site or sub-site). Path is server-relative without slashes, "" for the root.</summary>
    public class SpWeb
    {
        public Guid Id = Guid.NewGuid();
        public string Path = string.Empty;
        public string Title = string.Empty;
        /// <summary>A second server-relative path that reaches the same web, reported as ows_norvevikURL.</summary>
        public string NorvevikPath;
        public SpWeb Parent;
        public List<SpWeb> Webs = new List<SpWeb>();
        public List<SpList> Lists = new List<SpList>();
        /// <summary>The folders the user follows on this web (server-relative), whose changes the list with the empty name reports.</summary>
        public List<string> Followed = new List<string>();
    }

    /// <summary>A list or document library.</summary>
    public class SpList
    {
        public Guid Id = Guid.NewGuid();
        public Guid DefaultViewId = Guid.NewGuid();
        public string Title;
        public string RootName;
        public int ServerTemplate = 101;
        public bool Versioning, MinorVersions, Moderation;
        public string ValidationFormula = string.Empty, ValidationMessage = string.Empty;
        public SpWeb Web;
        public int NextId = 1;
        public DateTime Created = DateTime.UtcNow, Modified = DateTime.UtcNow;
        public List<SpItem> Items = new List<SpItem>();
        public List<SpField> Fields = new List<SpField>();
        public List<SpView> Views = new List<SpView>();
    }

    public class SpField
    {
        public Guid Id = Guid.NewGuid();
        public string Name, DisplayName, Type = "Text";
        public bool Required, ReadOnly, Hidden;
        public string[] Choices = new string[0];
    }

    public class SpView
    {
        public Guid Id = Guid.NewGuid();
        public string DisplayName;
        public bool Default;
        public string[] Fields;
    }

    /// <summary>A file or folder. Dir is the folder path inside the list ("" at its root).</summary>
    public class SpItem
    {
        public int Id;
        public Guid UniqueId = Guid.NewGuid();
        public string Dir = string.Empty, Name;
        public bool IsFolder;
        public byte[] Content = new byte[0];
        public int Major = 1, Minor;
        public int HiddenVersion = 1;
        public DateTime Created = DateTime.UtcNow, Modified = DateTime.UtcNow;
        public string Author, Editor, CheckedOutBy, CheckinComment = string.Empty;
        /// <summary>The content as it was when the file was checked out, put back by an undo.</summary>
        public byte[] CheckoutContent;
        /// <summary>0 approved, 1 rejected, 2 pending, 3 draft.</summary>
        public int ModerationStatus;
        public string ModerationComments = string.Empty;
        public long ChangeSeq;
        public List<SpVersion> History = new List<SpVersion>();
        public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string Path { get { return Dir.Length == 0 ? Name : Dir + "/" + Name; } }
        public string Label { get { return Major + "." + Minor; } }
    }

    public class SpVersion
    {
        public string Label, CreatedBy, Comments;
        public byte[] Content;
        public DateTime Created;
    }

    public class SpChange
    {
        public long Seq;
        public SpList List;
        public SpItem Item;
        public string Type;
    }

    /// <summary>Raised for a request the server refuses; becomes a SOAP fault or an HTTP status.</summary>
    public class SpException : Exception
    {
        public int Status;
        public SpException(string message, int status = 500) : base(message) { Status = status; }
    }

    /// <summary>
    /// The whole server's content and the operations on it. Callers hold the lock of this object.
    /// </summary>
    public class SiteState
    {
        public SpWeb Root;
        public string User;
        public long ChangeSeq;
        public List<SpChange> Changes = new List<SpChange>();

        #region Seed
        /// <summary>
        /// Reads the seed: nested Web elements (Name = path segment, Title, optional norvevikURL =
        /// another server-relative path for the web), List elements (Title, Url = root folder name,
        /// ServerTemplate, EnableVersioning, EnableMinorVersion, EnableModeration) with optional
        /// Field, View and Folder children.
        /// </summary>
        public SiteState(string pstrSeedFile, string pstrUser)
        {
            User = pstrUser;
            XElement lxRoot = XDocument.Load(pstrSeedFile).Root;
            XElement lxWeb = lxRoot.Name.LocalName == "Web" ? lxRoot : lxRoot.Element("Web");
            Root = ReadWeb(lxWeb, null);
        }

        private SpWeb ReadWeb(XElement pxWeb, SpWeb pParent)
        {
            SpWeb lWeb = new SpWeb { Parent = pParent, Title = (string)pxWeb.Attribute("Title") ?? string.Empty };
            string lstrName = ((string)pxWeb.Attribute("Name") ?? string.Empty).Trim('/');
            lWeb.Path = pParent == null || pParent.Path.Length == 0 ? lstrName : pParent.Path + "/" + lstrName;
            string lstrAlias = (string)pxWeb.Attribute("norvevikURL");
            if (!string.IsNullOrEmpty(lstrAlias))
                lWeb.NorvevikPath = lstrAlias.Trim('/');
            foreach (XElement lxList in pxWeb.Elements("List"))
                lWeb.Lists.Add(ReadList(lxList, lWeb));
            foreach (XElement lxChild in pxWeb.Elements("Web"))
                lWeb.Webs.Add(ReadWeb(lxChild, lWeb));
            return lWeb;
        }

        private SpList ReadList(XElement pxList, SpWeb pWeb)
        {
            SpList lList = new SpList { Web = pWeb, Title = (string)pxList.Attribute("Title") };
            lList.RootName = (string)pxList.Attribute("Url") ?? lList.Title;
            lList.ServerTemplate = (int?)pxList.Attribute("ServerTemplate") ?? 101;
            lList.Versioning = Flag(pxList, "EnableVersioning");
            lList.MinorVersions = Flag(pxList, "EnableMinorVersion");
            lList.Moderation = Flag(pxList, "EnableModeration");
            lList.ValidationFormula = (string)pxList.Attribute("ValidationFormula") ?? string.Empty;
            lList.ValidationMessage = (string)pxList.Attribute("ValidationMessage") ?? string.Empty;
            lList.Fields.Add(new SpField { Name = "FileLeafRef", DisplayName = "Name", Type = "File", Required = true });
            lList.Fields.Add(new SpField { Name = "Title", DisplayName = "Title" });
            foreach (XElement lxField in pxList.Elements("Field"))
            {
                lList.Fields.Add(new SpField
                {
                    Name = (string)lxField.Attribute("Name"),
                    DisplayName = (string)lxField.Attribute("DisplayName") ?? (string)lxField.Attribute("Name"),
                    Type = (string)lxField.Attribute("Type") ?? "Text",
                    Required = Flag(lxField, "Required"),
                    Hidden = Flag(lxField, "Hidden"),
                    Choices = ((string)lxField.Attribute("Choices") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                });
            }
            lList.Views.Add(new SpView { Id = lList.DefaultViewId, DisplayName = "All Documents", Default = true, Fields = new[] { "DocIcon", "LinkFilename", "Modified", "Editor" } });
            foreach (XElement lxView in pxList.Elements("View"))
                lList.Views.Add(new SpView { DisplayName = (string)lxView.Attribute("DisplayName"), Fields = ((string)lxView.Attribute("Fields") ?? "LinkFilename").Split(';') });
            ReadFolders(pxList, lList, string.Empty);
            // The items of a plain list (not a library): their attributes are their field values.
            foreach (XElement lxItem in pxList.Elements("Item"))
            {
                SpItem lItem = NewItem(lList, string.Empty, lList.NextId + "_.000", false);
                foreach (XAttribute lxValue in lxItem.Attributes())
                    lItem.Values[lxValue.Name.LocalName] = lxValue.Value;
            }
            return lList;
        }

        private void ReadFolders(XElement pxParent, SpList pList, string pstrDir)
        {
            foreach (XElement lxFolder in pxParent.Elements("Folder"))
            {
                SpItem lFolder = NewItem(pList, pstrDir, (string)lxFolder.Attribute("Name"), true);
                ReadFolders(lxFolder, pList, lFolder.Path);
            }
        }

        private static bool Flag(XElement px, string pstrName)
        {
            return string.Equals((string)px.Attribute(pstrName), "TRUE", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Lookup
        public IEnumerable<SpWeb> AllWebs(SpWeb pWeb = null)
        {
            pWeb = pWeb ?? Root;
            yield return pWeb;
            foreach (SpWeb lChild in pWeb.Webs)
                foreach (SpWeb lWeb in AllWebs(lChild))
                    yield return lWeb;
        }

        /// <summary>An absolute URL or server-relative path, unescaped, without leading or trailing slashes.</summary>
        public static string ToPath(string pstrURL)
        {
            string lstrPath = (pstrURL ?? string.Empty).Trim();
            if (lstrPath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || lstrPath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                lstrPath = new Uri(lstrPath).AbsolutePath;
            return Uri.UnescapeDataString(lstrPath).Trim('/');
        }

        private static bool Under(string pstrPath, string pstrPrefix)
        {
            return pstrPrefix.Length == 0 || pstrPath.Equals(pstrPrefix, StringComparison.OrdinalIgnoreCase)
                || pstrPath.StartsWith(pstrPrefix + "/", StringComparison.OrdinalIgnoreCase);
        }

        private static string After(string pstrPath, string pstrPrefix)
        {
            return pstrPrefix.Length == 0 ? pstrPath : pstrPath.Substring(Math.Min(pstrPath.Length, pstrPrefix.Length + 1));
        }

        /// <summary>The deepest web holding a server-relative path (by its own path or its norvevik path), and the rest of the path.</summary>
        public SpWeb FindWeb(string pstrPath, out string pstrRest)
        {
            SpWeb lBest = Root;
            pstrRest = pstrPath;
            int lintBest = -1;
            foreach (SpWeb lWeb in AllWebs())
            {
                foreach (string lstrPrefix in new[] { lWeb.Path, lWeb.NorvevikPath })
                {
                    if (lstrPrefix != null && Under(pstrPath, lstrPrefix) && lstrPrefix.Length > lintBest)
                    {
                        lBest = lWeb;
                        lintBest = lstrPrefix.Length;
                        pstrRest = After(pstrPath, lstrPrefix);
                    }
                }
            }
            return lBest;
        }

        /// <summary>
        /// Resolves a URL (absolute, server-relative with a leading slash, or relative to pWeb) to a
        /// list and the path inside it. Returns null when no list of that web holds it.
        /// </summary>
        public SpList Locate(string pstrURL, SpWeb pWeb, out string pstrInList)
        {
            string lstrRaw = (pstrURL ?? string.Empty).Trim();
            string lstrRest;
            SpWeb lWeb;
            if (pWeb != null && !lstrRaw.StartsWith("/") && !lstrRaw.Contains("://"))
            {
                lWeb = pWeb;
                lstrRest = Uri.UnescapeDataString(lstrRaw).Trim('/');
                // A path that names the web itself first is taken as server-relative.
                if (pWeb.Path.Length > 0 && Under(lstrRest, pWeb.Path))
                    lWeb = FindWeb(lstrRest, out lstrRest);
            }
            else
            {
                lWeb = FindWeb(ToPath(lstrRaw), out lstrRest);
            }
            string lstrRoot = lstrRest.Split('/')[0];
            SpList lList = lWeb.Lists.FirstOrDefault(l => l.RootName.Equals(lstrRoot, StringComparison.OrdinalIgnoreCase));
            pstrInList = lList == null ? null : After(lstrRest, lstrRoot);
            return lList;
        }

        /// <summary>A list of a web by title, GUID or root folder name (as Lists.asmx takes it).</summary>
        public SpList FindList(SpWeb pWeb, string pstrName)
        {
            string lstrName = (pstrName ?? string.Empty).Trim();
            Guid lId;
            SpList lList = Guid.TryParse(lstrName.Trim('{', '}'), out lId)
                ? pWeb.Lists.FirstOrDefault(l => l.Id == lId)
                : pWeb.Lists.FirstOrDefault(l => l.Title.Equals(lstrName, StringComparison.OrdinalIgnoreCase))
                  ?? pWeb.Lists.FirstOrDefault(l => l.RootName.Equals(lstrName, StringComparison.OrdinalIgnoreCase));
            if (lList == null)
                throw new SpException("List does not exist. The page you selected contains a list that does not exist.  It may have been deleted by another user.");
            return lList;
        }

        public static SpItem FindItem(SpList pList, string pstrPath)
        {
            return pList.Items.FirstOrDefault(i => i.Path.Equals(pstrPath ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The file an absolute or relative URL names; throws when there is none.</summary>
        public SpItem FindFile(string pstrURL, SpWeb pWeb, out SpList pList)
        {
            string lstrInList;
            pList = Locate(pstrURL, pWeb, out lstrInList);
            SpItem lItem = pList == null ? null : FindItem(pList, lstrInList);
            if (lItem == null || lItem.IsFolder)
                throw new SpException("The file " + pstrURL + " does not exist.", 404);
            return lItem;
        }

        public static string ServerRelative(SpList pList, SpItem pItem)
        {
            string lstrPath = pList.RootName + (pItem == null || pItem.Path.Length == 0 ? string.Empty : "/" + pItem.Path);
            return pList.Web.Path.Length == 0 ? lstrPath : pList.Web.Path + "/" + lstrPath;
        }
        #endregion

        #region Changes
        public SpItem NewItem(SpList pList, string pstrDir, string pstrName, bool pblnFolder)
        {
            SpItem lItem = new SpItem { Id = pList.NextId++, Dir = pstrDir, Name = pstrName, IsFolder = pblnFolder, Author = User, Editor = User };
            if (!pblnFolder && pList.MinorVersions)
            {
                lItem.Major = 0;
                lItem.Minor = 1;
            }
            if (pList.Moderation)
                lItem.ModerationStatus = pblnFolder ? 0 : lItem.Minor > 0 ? 3 : 2;
            pList.Items.Add(lItem);
            Record(pList, lItem, "Add");
            return lItem;
        }

        public void Record(SpList pList, SpItem pItem, string pstrType)
        {
            SpChange lChange = new SpChange { Seq = ++ChangeSeq, List = pList, Item = pItem, Type = pstrType };
            Changes.Add(lChange);
            if (pItem != null)
            {
                pItem.ChangeSeq = lChange.Seq;
                pItem.Modified = DateTime.UtcNow;
                pItem.Editor = User;
            }
            pList.Modified = DateTime.UtcNow;
        }

        /// <summary>Deletes a file, or a folder with all it holds.</summary>
        public void Delete(SpList pList, SpItem pItem)
        {
            foreach (SpItem lItem in pList.Items.Where(i => i == pItem || i.Dir.Equals(pItem.Path, StringComparison.OrdinalIgnoreCase)
                || i.Dir.StartsWith(pItem.Path + "/", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                pList.Items.Remove(lItem);
                Record(pList, lItem, "Delete");
            }
        }

        /// <summary>A change token in SharePoint's form: version;scope;object id;time;change number.</summary>
        public string Token(Guid pId)
        {
            return "1;3;" + pId + ";" + DateTime.UtcNow.Ticks + ";" + ChangeSeq;
        }

        public static long TokenSeq(string pstrToken)
        {
            long llngSeq;
            string[] larrParts = (pstrToken ?? string.Empty).Split(';');
            if (larrParts.Length < 5 || !long.TryParse(larrParts[4], out llngSeq))
                throw new SpException("The change token is not valid.");
            return llngSeq;
        }

        /// <summary>Moves the current version into the history and numbers the next one.</summary>
        public void NewVersion(SpList pList, SpItem pItem, bool pblnMajor, string pstrComment)
        {
            if (pList.Versioning)
            {
                pItem.History.Add(new SpVersion { Label = pItem.Label, Content = pItem.Content, Created = pItem.Modified, CreatedBy = pItem.Editor, Comments = pItem.CheckinComment });
                if (pblnMajor || !pList.MinorVersions)
                {
                    pItem.Major++;
                    pItem.Minor = 0;
                }
                else
                {
                    pItem.Minor++;
                }
            }
            pItem.HiddenVersion++;
            pItem.CheckinComment = pstrComment ?? string.Empty;
            if (pList.Moderation)
                pItem.ModerationStatus = pItem.Minor > 0 ? 3 : 2;
        }

        /// <summary>Stores a file at a URL, as an HTTP PUT or Copy.asmx does: a new file or a new version.</summary>
        public SpItem PutFile(string pstrURL, SpWeb pWeb, byte[] pabytContent, bool pblnFolder = false)
        {
            string lstrInList;
            SpList lList = Locate(pstrURL, pWeb, out lstrInList);
            if (lList == null || lstrInList.Length == 0)
                throw new SpException("There is no document library at " + pstrURL, 409);
            int lintSlash = lstrInList.LastIndexOf('/');
            string lstrDir = lintSlash < 0 ? string.Empty : lstrInList.Substring(0, lintSlash);
            if (lstrDir.Length > 0)
            {
                SpItem lFolder = FindItem(lList, lstrDir);
                if (lFolder == null || !lFolder.IsFolder)
                    throw new SpException("The folder " + lstrDir + " does not exist.", 409);
                lstrDir = lFolder.Path;
            }
            SpItem lItem = FindItem(lList, lstrInList);
            if (lItem != null && (lItem.IsFolder || pblnFolder))
                throw new SpException("An item of that name exists.", 409);
            if (lItem == null)
            {
                lItem = NewItem(lList, lstrDir, lstrInList.Substring(lintSlash + 1), pblnFolder);
                lItem.Content = pabytContent;
                return lItem;
            }
            // A checked-out file takes the content into its working copy; the version is made at check-in.
            if (lItem.CheckedOutBy == null)
                NewVersion(lList, lItem, false, string.Empty);
            lItem.Content = pabytContent;
            Record(lList, lItem, "Update");
            return lItem;
        }
        #endregion
    }
}
