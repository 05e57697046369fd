// Stand-in for SharePoint's Lists.asmx: list collection, list items (rs:data/z:row rows with ows_
// attributes, filtered by the CAML query, folder and scope given, limited to the ViewFields named), changes since a change token,
// check-out/check-in, content approval through UpdateListItems, and content types.
namespace SharePointStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public static class ListsService
    {
        private static readonly XNamespace Sp = WebsService.Sp;
        private static readonly XNamespace Rs = "urn:schemas-microsoft-com:rowset";
        private static readonly XNamespace Z = "#RowsetSchema";

        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            SpList lList;
            SpItem lItem;
            switch (pobjCall.Operation)
            {
                case "GetListCollection":
                    return StandInServer.Result(pobjCall, new XElement(Sp + "Lists", pobjCall.Web.Lists.Select(l => ListNode(pobjCall, l))));
                case "GetListAndView":
                    lList = pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
                    return StandInServer.Result(pobjCall, new XElement(Sp + "ListAndView", FullListNode(pobjCall, lList),
                        ViewsService.ViewNode(lList, ViewsService.FindView(lList, pobjCall.Text("viewName")), true)));
                case "GetListItems":
                    return StandInServer.Result(pobjCall, ListItems(pState, pobjCall, false));
                case "GetListItemChangesSinceToken":
                    return StandInServer.Result(pobjCall, ListItems(pState, pobjCall, true));
                case "CheckOutFile":
                    lItem = pState.FindFile(pobjCall.Text("pageUrl"), pobjCall.Web, out lList);
                    if (lItem.CheckedOutBy != null)
                        throw new SpException("The file \"" + lItem.Path + "\" is checked out for editing by " + lItem.CheckedOutBy + ".");
                    lItem.CheckedOutBy = pState.User;
                    lItem.CheckoutContent = lItem.Content;
                    pState.Record(lList, lItem, "Update");
                    return StandInServer.Result(pobjCall, "true");
                case "CheckInFile":
                    lItem = pState.FindFile(pobjCall.Text("pageUrl"), pobjCall.Web, out lList);
                    if (lItem.CheckedOutBy == null)
                        throw new SpException("The file \"" + lItem.Path + "\" is not checked out.");
                    string lstrType = pobjCall.Text("CheckinType");
                    if (lstrType != "0" && lstrType != "1" && lstrType != "2")
                        throw new SpException("Invalid check-in type.");
                    // 0 minor, 1 major, 2 overwrite the current version.
                    if (lstrType == "2")
                        lItem.CheckinComment = pobjCall.Text("comment") ?? string.Empty;
                    else
                        pState.NewVersion(lList, lItem, lstrType == "1", pobjCall.Text("comment"));
                    lItem.CheckedOutBy = null;
                    lItem.CheckoutContent = null;
                    pState.Record(lList, lItem, "Update");
                    return StandInServer.Result(pobjCall, "true");
                case "UndoCheckOut":
                    lItem = pState.FindFile(pobjCall.Text("pageUrl"), pobjCall.Web, out lList);
                    if (lItem.CheckedOutBy == null)
                        throw new SpException("The file \"" + lItem.Path + "\" is not checked out.");
                    lItem.Content = lItem.CheckoutContent;
                    lItem.CheckedOutBy = null;
                    lItem.CheckoutContent = null;
                    pState.Record(lList, lItem, "Update");
                    return StandInServer.Result(pobjCall, "true");
                case "UpdateListItems":
                    if (string.IsNullOrEmpty(pobjCall.Text("listName")))
                        return StandInServer.Result(pobjCall, Follow(pState, pobjCall));
                    lList = pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
                    return StandInServer.Result(pobjCall, UpdateListItems(pState, pobjCall, lList));
                case "GetListContentTypes":
                    lList = pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
                    return StandInServer.Result(pobjCall, new XElement(Sp + "ContentTypes", new XAttribute("ContentTypeOrder", DocumentTypeId(lList)),
                        new XAttribute("BestMatch", DocumentTypeId(lList)),
                        ContentTypeNode(pobjCall, lList, "Document", DocumentTypeId(lList)),
                        ContentTypeNode(pobjCall, lList, "Folder", "0x0120" + Hex(lList.Id))));
                case "GetListContentType":
                    lList = pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
                    string lstrId = pobjCall.Text("contentTypeId") ?? string.Empty;
                    if (!lstrId.Equals(DocumentTypeId(lList), StringComparison.OrdinalIgnoreCase))
                        throw new SpException("The content type " + lstrId + " does not exist in this list.");
                    return StandInServer.Result(pobjCall, ContentTypeNode(pobjCall, lList, "Document", lstrId).Add2(
                        new XElement(Sp + "Folder", new XAttribute("TargetName", "Forms/Document")), FieldsNode(lList)));
            }
            throw new SpException("Lists.asmx has no operation " + pobjCall.Operation);
        }

        private static XElement Add2(this XElement px, params object[] parrContent)
        {
            px.Add(parrContent);
            return px;
        }

        #region Lists
        private static XElement ListNode(SoapCall pobjCall, SpList pList)
        {
            string lstrRoot = "/" + SiteState.ServerRelative(pList, null);
            bool lblnLibrary = pList.ServerTemplate == 101 || pList.ServerTemplate == 109;
            // Description is always written empty here, whereas SharePoint returns the list's own
            // description.
            return new XElement(Sp + "List",
                new XAttribute("DocTemplateUrl", lblnLibrary ? lstrRoot + "/Forms/template.dotx" : string.Empty),
                new XAttribute("DefaultViewUrl", lstrRoot + (lblnLibrary ? "/Forms/AllItems.aspx" : "/AllItems.aspx")),
                new XAttribute("ID", "{" + pList.Id.ToString().ToUpper() + "}"),
                new XAttribute("Title", pList.Title),
                new XAttribute("Description", string.Empty),
                new XAttribute("Name", "{" + pList.Id.ToString().ToUpper() + "}"),
                new XAttribute("BaseType", lblnLibrary ? "1" : "0"),
                new XAttribute("ServerTemplate", pList.ServerTemplate),
                new XAttribute("Created", pList.Created.ToString("yyyyMMdd HH:mm:ss")),
                new XAttribute("Modified", pList.Modified.ToString("yyyyMMdd HH:mm:ss")),
                new XAttribute("ItemCount", pList.Items.Count),
                new XAttribute("EnableVersioning", pList.Versioning ? "True" : "False"),
                new XAttribute("EnableMinorVersion", pList.MinorVersions ? "True" : "False"),
                new XAttribute("EnableModeration", pList.Moderation ? "True" : "False"),
                new XAttribute("RootFolder", lstrRoot),
                new XAttribute("WebFullUrl", "/" + pList.Web.Path),
                new XAttribute("WebId", pList.Web.Id),
                Norvevik(pobjCall, pList, null, true));
        }

        /// <summary>
        /// For a list or item of a web with a second (norvevik) address: that address, the parent's
        /// address and, when asked, the absolute URL, as the ows_ attributes of that server.
        /// </summary>
        private static XAttribute[] Norvevik(SoapCall pobjCall, SpList pList, SpItem pItem, bool pblnAbsUrl)
        {
            SpWeb lWeb = pList.Web;
            if (lWeb.NorvevikPath == null)
                return null;
            string lstrInWeb = pList.RootName + (pItem == null || pItem.Path.Length == 0 ? string.Empty : "/" + pItem.Path);
            string lstrParent = pItem == null ? string.Empty : pItem.Dir.Length == 0 ? "/" + pList.RootName : "/" + pList.RootName + "/" + pItem.Dir;
            return new[]
            {
                new XAttribute("ows_norvevikURL", pobjCall.BaseURL + "/" + Uri.EscapeUriString(lWeb.NorvevikPath + "/" + lstrInWeb)),
                new XAttribute("ows_parentURL", pobjCall.WebURL(lWeb) + Uri.EscapeUriString(lstrParent)),
                pblnAbsUrl ? new XAttribute("ows_EncodedAbsUrl", pobjCall.WebURL(lWeb) + "/" + Uri.EscapeUriString(lstrInWeb)) : null
            };
        }

        /// <summary>A List node with its fields and, when it has one, its validation formula and message.</summary>
        private static XElement FullListNode(SoapCall pobjCall, SpList pList)
        {
            return ListNode(pobjCall, pList).Add2(FieldsNode(pList), pList.ValidationFormula.Length == 0 ? null
                : new XElement(Sp + "Validation", new XAttribute("Message", pList.ValidationMessage), pList.ValidationFormula));
        }

        private static XElement FieldsNode(SpList pList)
        {
            return new XElement(Sp + "Fields", pList.Fields.Select(f => new XElement(Sp + "Field",
                new XAttribute("ID", "{" + f.Id + "}"), new XAttribute("Type", f.Type), new XAttribute("Name", f.Name),
                new XAttribute("StaticName", f.Name), new XAttribute("DisplayName", f.DisplayName),
                f.Required ? new XAttribute("Required", "TRUE") : null,
                f.ReadOnly ? new XAttribute("ReadOnly", "TRUE") : null,
                f.Hidden ? new XAttribute("Hidden", "TRUE") : null,
                f.Choices.Length == 0 ? null : new XElement(Sp + "CHOICES", f.Choices.Select(c => new XElement(Sp + "CHOICE", c))))));
        }

        private static string Hex(Guid pId)
        {
            return pId.ToString("N").ToUpper();
        }

        private static string DocumentTypeId(SpList pList)
        {
            return "0x010100" + Hex(pList.Id);
        }

        private static XElement ContentTypeNode(SoapCall pobjCall, SpList pList, string pstrName, string pstrId)
        {
            return new XElement(Sp + "ContentType", new XAttribute("Name", pstrName), new XAttribute("ID", pstrId),
                new XAttribute("Description", pstrName == "Folder" ? "Create a new folder." : "Create a new document."),
                new XAttribute("Scope", pobjCall.BaseURL + "/" + Uri.EscapeUriString(SiteState.ServerRelative(pList, null))),
                new XAttribute("Version", "0"));
        }
        #endregion

        #region Items
        /// <summary>
        /// The listitems node of GetListItems, or of GetListItemChangesSinceToken: that one has a
        /// Changes node (LastChangeToken, and the ids deleted since the token given) before rs:data,
        /// set apart by whitespace as SharePoint writes it, and lists only what changed since the token.
        /// </summary>
        private static XElement ListItems(SiteState pState, SoapCall pobjCall, bool pblnChanges)
        {
            // The list with the empty name: the changes in the folders the user follows on this web.
            bool lblnFollowed = pblnChanges && string.IsNullOrEmpty(pobjCall.Text("listName"));
            SpList lList = lblnFollowed ? null : pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
            XElement lxOptions = pobjCall.Node("queryOptions");
            XElement lxQuery = pobjCall.Node("query");
            string lstrFolder = lxOptions == null ? null : (string)lxOptions.Elements().FirstOrDefault(e => e.Name.LocalName == "Folder");
            XElement lxAttributes = lxOptions == null ? null : lxOptions.Elements().FirstOrDefault(e => e.Name.LocalName == "ViewAttributes");
            string lstrScope = lxAttributes == null ? string.Empty : (string)lxAttributes.Attribute("Scope") ?? string.Empty;
            XElement lxUtc = lxOptions == null ? null : lxOptions.Elements().FirstOrDefault(e => e.Name.LocalName == "DateInUtc");
            bool lblnUtc = lxUtc != null && lxUtc.Value.Trim().Equals("TRUE", StringComparison.OrdinalIgnoreCase);
            int lintLimit;
            if (!int.TryParse(pobjCall.Text("rowLimit"), out lintLimit) || lintLimit <= 0)
                lintLimit = 100;

            string lstrDir = string.Empty;
            if (!string.IsNullOrEmpty(lstrFolder) && !lblnFollowed)
            {
                string lstrInList;
                SpList lFolderList = pState.Locate(lstrFolder, lList.Web, out lstrInList);
                if (lFolderList != lList || (lstrInList.Length > 0 && (SiteState.FindItem(lList, lstrInList) == null || !SiteState.FindItem(lList, lstrInList).IsFolder)))
                    throw new SpException("The folder " + lstrFolder + " does not exist in the list " + lList.Title + ".");
                lstrDir = lstrInList;
            }
            XElement lxWhere = lxQuery == null ? null : lxQuery.Elements().FirstOrDefault(e => e.Name.LocalName == "Where");
            long llngSince = -1;
            string lstrToken = pobjCall.Text("changeToken");
            if (pblnChanges && !string.IsNullOrEmpty(lstrToken))
                llngSince = SiteState.TokenSeq(lstrToken);

            XElement lxOrder = lxQuery == null ? null : lxQuery.Elements().FirstOrDefault(e => e.Name.LocalName == "OrderBy");
            // Only the first FieldRef of OrderBy is used, and any further sort fields are ignored,
            // whereas SharePoint sorts by each FieldRef it is given, in turn.
            XElement lxOrderRef = lxOrder == null ? null : lxOrder.Elements().FirstOrDefault();
            List<KeyValuePair<SpList, SpItem>> lItems = (lblnFollowed
                    ? pobjCall.Web.Lists.SelectMany(l => l.Items.Where(i => Followed(pobjCall.Web, l, i)).Select(i => new KeyValuePair<SpList, SpItem>(l, i)))
                    : lList.Items.Where(i => InScope(i, lstrDir, lstrScope)).Select(i => new KeyValuePair<SpList, SpItem>(lList, i)))
                .Where(p => lxWhere == null || Matches(pState, p.Key, p.Value, lxWhere.Elements().First()))
                .Where(p => p.Value.ChangeSeq > llngSince)
                .OrderBy(p => p.Value.IsFolder ? 0 : 1).ThenBy(p => p.Value.Name, StringComparer.OrdinalIgnoreCase).ToList();
            if (lxOrderRef != null)
            {
                string lstrField = (string)lxOrderRef.Attribute("Name");
                Func<KeyValuePair<SpList, SpItem>, string> lfnKey = p => lstrField == "ID" ? p.Value.Id.ToString("D10") : FieldValue(pState, p.Key, p.Value, lstrField);
                // Keys are compared as text without case, so only ID is padded to sort as a
                // number. Another numeric or date field sorts by its characters, for example "10"
                // before "9", whereas SharePoint orders such fields by their type.
                lItems = ("FALSE".Equals((string)lxOrderRef.Attribute("Ascending"), StringComparison.OrdinalIgnoreCase)
                    ? lItems.OrderByDescending(lfnKey, StringComparer.OrdinalIgnoreCase) : lItems.OrderBy(lfnKey, StringComparer.OrdinalIgnoreCase)).ToList();
            }
            // Rows past the row limit are dropped, and rs:data gets no
            // ListItemCollectionPositionNext. SharePoint sets that attribute so that a caller can
            // ask for the next page.
            lItems = lItems.Take(lintLimit).ToList();

            XElement lxFields = pobjCall.Node("viewFields");
            string[] larrFields = lxFields == null ? new string[0] : lxFields.Elements().Where(e => e.Name.LocalName == "FieldRef")
                .Select(e => "ows_" + System.Xml.XmlConvert.EncodeLocalName((string)e.Attribute("Name"))).ToArray();
            XElement lxData = new XElement(Rs + "data", new XAttribute("ItemCount", lItems.Count),
                lItems.Select(p => OnlyFields(Row(pState, pobjCall, p.Key, p.Value, lblnUtc, !pblnChanges || lblnFollowed), larrFields)));
            XElement lxItems = new XElement(Sp + "listitems",
                new XAttribute(XNamespace.Xmlns + "s", "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882"),
                new XAttribute(XNamespace.Xmlns + "dt", "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882"),
                new XAttribute(XNamespace.Xmlns + "rs", Rs.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "z", Z.NamespaceName));
            if (!pblnChanges)
            {
                lxItems.Add(lxData);
                return lxItems;
            }
            XElement lxChanges = new XElement(Sp + "Changes", new XAttribute("LastChangeToken", pState.Token(lblnFollowed ? pobjCall.Web.Id : lList.Id)),
                pState.Changes.Where(c => (lblnFollowed ? Followed(pobjCall.Web, c.List, c.Item) : c.List == lList) && c.Type == "Delete" && c.Seq > llngSince && llngSince >= 0)
                    .Select(c => new XElement(Sp + "Id", new XAttribute("ChangeType", "Delete"), new XAttribute("UniqueId", "{" + c.Item.UniqueId + "}"), c.Item.Id)));
            lxItems.Add(new XText("\n"), lxChanges, new XText("\n"), lxData, new XText("\n"));
            return lxItems;
        }

        /// <summary>The fields SharePoint returns in each row whatever the ViewFields name.</summary>
        private static readonly string[] AlwaysFields = { "ows_ID", "ows_UniqueId", "ows_FileRef", "ows_FileLeafRef", "ows_FSObjType", "ows_Modified", "ows_owshiddenversion", "ows__ModerationStatus", "ows__Level" };

        /// <summary>A row with only the fields the ViewFields name, besides those always returned; all of them when none is named.</summary>
        private static XElement OnlyFields(XElement pxRow, string[] parrFields)
        {
            if (parrFields.Length > 0)
                pxRow.Attributes().Where(a => !parrFields.Contains(a.Name.LocalName) && !AlwaysFields.Contains(a.Name.LocalName)).Remove();
            return pxRow;
        }

        /// <summary>Scope "" or "None": the folder's own children; "RecursiveAll": everything under it; "Recursive": the files under it.</summary>
        private static bool InScope(SpItem pItem, string pstrDir, string pstrScope)
        {
            bool lblnUnder = pstrDir.Length == 0 || pItem.Dir.Equals(pstrDir, StringComparison.OrdinalIgnoreCase)
                || pItem.Dir.StartsWith(pstrDir + "/", StringComparison.OrdinalIgnoreCase);
            if (pstrScope.Equals("RecursiveAll", StringComparison.OrdinalIgnoreCase))
                return lblnUnder;
            if (pstrScope.Equals("Recursive", StringComparison.OrdinalIgnoreCase))
                return lblnUnder && !pItem.IsFolder;
            return pItem.Dir.Equals(pstrDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether an item lies in a folder the user follows on the web.</summary>
        private static bool Followed(SpWeb pWeb, SpList pList, SpItem pItem)
        {
            string lstrDir = "/" + SiteState.ServerRelative(pList, null) + (pItem.Dir.Length == 0 ? string.Empty : "/" + pItem.Dir);
            return pList.Web == pWeb && pWeb.Followed.Any(f => lstrDir.Equals(f, StringComparison.OrdinalIgnoreCase) || lstrDir.StartsWith(f + "/", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A field's value as CAML compares it.</summary>
        public static string FieldValue(SiteState pState, SpList pList, SpItem pItem, string pstrField)
        {
            switch (pstrField)
            {
                case "FileLeafRef": return pItem.Name;
                case "FileRef": return "/" + SiteState.ServerRelative(pList, pItem);
                case "FileDirRef": return "/" + SiteState.ServerRelative(pList, null) + (pItem.Dir.Length == 0 ? string.Empty : "/" + pItem.Dir);
                case "FSObjType": return pItem.IsFolder ? "1" : "0";
                case "ID": return pItem.Id.ToString();
                case "ContentType": return pItem.IsFolder ? "Folder" : "Document";
                case "Editor": return pItem.Editor;
                case "Author": return pItem.Author;
                case "CheckoutUser": return pItem.CheckedOutBy ?? string.Empty;
                case "_ModerationStatus": return pItem.ModerationStatus.ToString();
                case "_UIVersionString": return pItem.Label;
                case "Modified": return pItem.Modified.ToString("yyyy-MM-ddTHH:mm:ssZ");
                case "Created": return pItem.Created.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }
            string lstrValue;
            return pItem.Values.TryGetValue(pstrField, out lstrValue) ? lstrValue ?? string.Empty : string.Empty;
        }

        /// <summary>The CAML Where conditions: Eq, Neq, Contains, BeginsWith, IsNull, IsNotNull, And, Or; text compared without case.</summary>
        private static bool Matches(SiteState pState, SpList pList, SpItem pItem, XElement pxCondition)
        {
            string lstrOp = pxCondition.Name.LocalName;
            if (lstrOp == "And")
                return pxCondition.Elements().All(c => Matches(pState, pList, pItem, c));
            if (lstrOp == "Or")
                return pxCondition.Elements().Any(c => Matches(pState, pList, pItem, c));
            XElement lxRef = pxCondition.Elements().First(e => e.Name.LocalName == "FieldRef");
            XElement lxValue = pxCondition.Elements().FirstOrDefault(e => e.Name.LocalName == "Value");
            string lstrField = FieldValue(pState, pList, pItem, (string)lxRef.Attribute("Name"));
            string lstrValue = lxValue == null ? string.Empty : lxValue.Elements().Any(e => e.Name.LocalName == "UserID") ? pState.User : lxValue.Value;
            switch (lstrOp)
            {
                case "Eq": return lstrField.Equals(lstrValue, StringComparison.OrdinalIgnoreCase);
                case "Neq": return !lstrField.Equals(lstrValue, StringComparison.OrdinalIgnoreCase);
                case "Contains": return lstrField.IndexOf(lstrValue, StringComparison.OrdinalIgnoreCase) >= 0;
                case "BeginsWith": return lstrField.StartsWith(lstrValue, StringComparison.OrdinalIgnoreCase);
                case "IsNull": return lstrField.Length == 0;
                case "IsNotNull": return lstrField.Length > 0;
            }
            // Gt, Lt, Geq, Leq and any other CAML operator not handled above throw here, whereas
            // SharePoint evaluates them.
            throw new SpException("Unsupported CAML condition " + lstrOp + ".");
        }

        /// <summary>
        /// One z:row. Lookup-style values come as "id;#value". GetListItems rows carry the
        /// absolute URL (ows_EncodedAbsUrl); change rows carry only the FileRef path, as a list's
        /// change feed does.
        /// </summary>
        private static XElement Row(SiteState pState, SoapCall pobjCall, SpList pList, SpItem pItem, bool pblnUtc, bool pblnAbsUrl)
        {
            string lstrPrefix = pItem.Id + ";#";
            string lstrServerRel = SiteState.ServerRelative(pList, pItem);
            Func<DateTime, string> lfnDate = d => pblnUtc ? d.ToString("yyyy-MM-ddTHH:mm:ssZ") : d.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            // Author, Editor and the checked-out user always get the lookup id 1 before ";#",
            // whereas SharePoint writes each user's own id from the site's user list.
            XElement lxRow = new XElement(Z + "row",
                new XAttribute("ows_ContentType", pItem.IsFolder ? "Folder" : "Document"),
                new XAttribute("ows_ID", pItem.Id),
                new XAttribute("ows_UniqueId", lstrPrefix + "{" + pItem.UniqueId + "}"),
                new XAttribute("ows_FileLeafRef", lstrPrefix + pItem.Name),
                new XAttribute("ows_LinkFilename", pItem.Name),
                new XAttribute("ows_FileRef", lstrPrefix + lstrServerRel),
                new XAttribute("ows_FileDirRef", lstrPrefix + lstrServerRel.Substring(0, lstrServerRel.LastIndexOf('/'))),
                new XAttribute("ows_ServerUrl", "/" + lstrServerRel),
                new XAttribute("ows_FSObjType", lstrPrefix + (pItem.IsFolder ? "1" : "0")),
                new XAttribute("ows_Created", lfnDate(pItem.Created)),
                new XAttribute("ows_Modified", lfnDate(pItem.Modified)),
                new XAttribute("ows_Author", "1;#" + pItem.Author),
                new XAttribute("ows_Editor", "1;#" + pItem.Editor),
                new XAttribute("ows_CheckedOutUserId", lstrPrefix + (pItem.CheckedOutBy == null ? string.Empty : "1")),
                new XAttribute("ows_CheckedOutTitle", lstrPrefix + pItem.CheckedOutBy),
                new XAttribute("ows_LinkCheckedOutTitle", lstrPrefix + pItem.CheckedOutBy),
                new XAttribute("ows__Level", pItem.CheckedOutBy != null ? "255" : pItem.Minor > 0 ? "2" : "1"),
                new XAttribute("ows__UIVersionString", pItem.Label),
                new XAttribute("ows_owshiddenversion", pItem.HiddenVersion),
                new XAttribute("ows__ModerationStatus", pItem.ModerationStatus));
            if (pblnAbsUrl)
                lxRow.Add(new XAttribute("ows_EncodedAbsUrl", pobjCall.BaseURL + "/" + Uri.EscapeUriString(lstrServerRel)));
            if (pList.Web.NorvevikPath != null)
                lxRow.Add(Norvevik(pobjCall, pList, pItem, false), pblnAbsUrl ? new XAttribute("ows_Login", pItem.Editor) : null);
            if (!pItem.IsFolder)
            {
                int lintDot = pItem.Name.LastIndexOf('.');
                lxRow.Add(new XAttribute("ows_DocIcon", lintDot < 0 ? string.Empty : pItem.Name.Substring(lintDot + 1)),
                    new XAttribute("ows_File_x0020_Size", lstrPrefix + pItem.Content.Length),
                    new XAttribute("ows_FileSizeDisplay", pItem.Content.Length));
            }
            if (pItem.CheckedOutBy != null)
                lxRow.Add(new XAttribute("ows_CheckoutUser", "1;#" + pItem.CheckedOutBy));
            if (pItem.ModerationComments.Length > 0)
                lxRow.Add(new XAttribute("ows__ModerationComments", pItem.ModerationComments));
            foreach (KeyValuePair<string, string> lPair in pItem.Values)
                lxRow.Add(new XAttribute("ows_" + System.Xml.XmlConvert.EncodeLocalName(lPair.Key), lPair.Value ?? string.Empty));
            return lxRow;
        }
        #endregion

        #region Updates
        /// <summary>
        /// UpdateListItems: runs each Method of the batch on the item of its ID. Moderate sets the
        /// approval status and comments, Update the fields given (FileLeafRef renames a file),
        /// Delete removes the file or the folder with what it holds.
        /// </summary>
        private static XElement UpdateListItems(SiteState pState, SoapCall pobjCall, SpList pList)
        {
            XElement lxResults = new XElement(Sp + "Results");
            XElement lxBatch = pobjCall.Node("updates");
            foreach (XElement lxMethod in lxBatch.Elements().Where(e => e.Name.LocalName == "Method"))
            {
                Dictionary<string, string> lFields = lxMethod.Elements().Where(e => e.Name.LocalName == "Field")
                    .ToDictionary(e => (string)e.Attribute("Name"), e => e.Value, StringComparer.OrdinalIgnoreCase);
                string lstrCmd = (string)lxMethod.Attribute("Cmd");
                string lstrCode = "0x00000000", lstrError = null, lstrId;
                lFields.TryGetValue("ID", out lstrId);
                SpItem lItem = pList.Items.FirstOrDefault(i => i.Id.ToString() == (lstrId ?? string.Empty).Trim());
                if (lItem == null)
                {
                    lstrCode = "0x81020016";
                    lstrError = "Item does not exist. It may have been deleted by another user.";
                }
                else if (lstrCmd == "Moderate" && !pList.Moderation)
                {
                    lstrCode = "0x81020015";
                    lstrError = "Content approval is not enabled for the list.";
                }
                else if (lstrCmd == "Moderate")
                {
                    string lstrStatus, lstrComments;
                    int lintStatus;
                    if (!lFields.TryGetValue("_ModerationStatus", out lstrStatus) || !int.TryParse(lstrStatus, out lintStatus) || lintStatus < 0 || lintStatus > 3)
                    {
                        lstrCode = "0x80070057";
                        lstrError = "Invalid approval status.";
                    }
                    else
                    {
                        lItem.ModerationStatus = lintStatus;
                        lItem.ModerationComments = lFields.TryGetValue("_ModerationComments", out lstrComments) ? lstrComments : string.Empty;
                        pState.Record(pList, lItem, "Update");
                    }
                }
                else if (lstrCmd == "Delete")
                {
                    pState.Delete(pList, lItem);
                }
                else if (lstrCmd == "Update")
                {
                    foreach (KeyValuePair<string, string> lPair in lFields.Where(f => f.Key != "ID" && f.Key != "FileRef"))
                    {
                        SpField lField = pList.Fields.FirstOrDefault(f => f.Name.Equals(lPair.Key, StringComparison.OrdinalIgnoreCase));
                        if (lField == null || (lField.Name == "FileLeafRef" && (lItem.IsFolder || lPair.Value.Trim().Length == 0)))
                        {
                            lstrCode = "0x80070057";
                            lstrError = "The field " + lPair.Key + " cannot be set.";
                        }
                        else if (lField.Name == "FileLeafRef")
                            lItem.Name = lPair.Value.Trim();
                        else
                            lItem.Values[lField.Name] = lPair.Value;
                    }
                    pState.Record(pList, lItem, "Update");
                }
                else
                {
                    // New also reaches this branch and fails as unsupported, whereas SharePoint's
                    // UpdateListItems creates an item for Cmd="New".
                    lstrCode = "0x80070057";
                    lstrError = "The command " + lstrCmd + " is not supported.";
                }
                XElement lxResult = new XElement(Sp + "Result", new XAttribute("ID", (string)lxMethod.Attribute("ID") + "," + lstrCmd), new XElement(Sp + "ErrorCode", lstrCode));
                if (lstrError != null)
                    lxResult.Add(new XElement(Sp + "ErrorText", lstrError));
                else if (lstrCmd != "Delete")
                    lxResult.Add(Row(pState, pobjCall, pList, lItem, false, true));
                lxResults.Add(lxResult);
            }
            return lxResults;
        }

        /// <summary>
        /// UpdateListItems on the list with the empty name: New follows the folder (or library) its
        /// FileRef names, Delete stops following it.
        /// </summary>
        private static XElement Follow(SiteState pState, SoapCall pobjCall)
        {
            XElement lxResults = new XElement(Sp + "Results");
            foreach (XElement lxMethod in pobjCall.Node("updates").Elements().Where(e => e.Name.LocalName == "Method"))
            {
                string lstrCmd = (string)lxMethod.Attribute("Cmd"), lstrInList = null, lstrError = null;
                XElement lxRef = lxMethod.Elements().FirstOrDefault(e => (string)e.Attribute("Name") == "FileRef");
                SpList lList = lxRef == null ? null : pState.Locate(lxRef.Value, pobjCall.Web, out lstrInList);
                SpItem lFolder = lList == null || lstrInList.Length == 0 ? null : SiteState.FindItem(lList, lstrInList);
                if (lList == null || lList.Web != pobjCall.Web || (lstrInList.Length > 0 && (lFolder == null || !lFolder.IsFolder)))
                    lstrError = "The folder " + (lxRef == null ? string.Empty : lxRef.Value) + " does not exist.";
                else if (lstrCmd != "New" && lstrCmd != "Delete")
                    lstrError = "The command " + lstrCmd + " is not supported.";
                else
                {
                    string lstrPath = "/" + SiteState.ServerRelative(lList, lFolder);
                    pobjCall.Web.Followed.RemoveAll(f => f.Equals(lstrPath, StringComparison.OrdinalIgnoreCase));
                    if (lstrCmd == "New")
                        pobjCall.Web.Followed.Add(lstrPath);
                }
                lxResults.Add(new XElement(Sp + "Result", new XAttribute("ID", (string)lxMethod.Attribute("ID") + "," + lstrCmd),
                    new XElement(Sp + "ErrorCode", lstrError == null ? "0x00000000" : "0x81020030"),
                    lstrError == null ? null : new XElement(Sp + "ErrorText", lstrError)));
            }
            return lxResults;
        }
        #endregion
    }
}
