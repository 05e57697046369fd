// Stand-in for SharePoint's Webs.asmx, Views.asmx, Versions.asmx and Copy.asmx: the operations the
// connector calls, answered in the shapes SharePoint gives, from the in-memory SiteState.
namespace SharePointStandIn
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public static class WebsService
    {
        public static readonly XNamespace Sp = "http://schemas.microsoft.com/sharepoint/soap/";

        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            string lstrRest;
            switch (pobjCall.Operation)
            {
                case "GetWeb":
                    string lstrURL = pobjCall.Text("webUrl");
                    SpWeb lWeb = string.IsNullOrEmpty(lstrURL) || lstrURL == "." ? pobjCall.Web : pState.FindWeb(SiteState.ToPath(lstrURL), out lstrRest);
                    return StandInServer.Result(pobjCall, WebNode(pobjCall, lWeb, true));
                case "GetWebCollection":
                    return StandInServer.Result(pobjCall, new XElement(Sp + "Webs", pobjCall.Web.Webs.Select(w => WebNode(pobjCall, w, false))));
                case "WebUrlFromPageUrl":
                    return StandInServer.Result(pobjCall, Esc(pobjCall.WebURL(pState.FindWeb(SiteState.ToPath(pobjCall.Text("pageUrl")), out lstrRest))));
            }
            throw new SpException("Webs.asmx has no operation " + pobjCall.Operation);
        }

        /// <summary>A Web node; a web with a norvevik path also carries ows_norvevikURL and, in a collection, its absolute and parent URLs.</summary>
        private static XElement WebNode(SoapCall pobjCall, SpWeb pWeb, bool pblnFull)
        {
            XElement lxWeb = new XElement(Sp + "Web", new XAttribute("Title", pWeb.Title), new XAttribute("Url", pobjCall.WebURL(pWeb)));
            if (pblnFull)
            {
                // Description and Theme are always empty and Language is always 1033 in this stub,
                // whereas SharePoint's GetWeb reports the web's own description, theme and locale.
                lxWeb.Add(new XAttribute("Description", string.Empty), new XAttribute("Language", "1033"), new XAttribute("Theme", string.Empty),
                    new XAttribute("Id", "{" + pWeb.Id + "}"));
            }
            if (pWeb.NorvevikPath != null)
            {
                lxWeb.Add(new XAttribute("ows_norvevikURL", pobjCall.BaseURL + "/" + Uri.EscapeUriString(pWeb.NorvevikPath)));
                if (!pblnFull)
                    lxWeb.Add(new XAttribute("ows_EncodedAbsUrl", pobjCall.WebURL(pWeb)), new XAttribute("ows_parentURL", pobjCall.WebURL(pWeb.Parent)));
            }
            return lxWeb;
        }

        public static string Esc(string pstrText)
        {
            return System.Security.SecurityElement.Escape(pstrText);
        }
    }

    public static class ViewsService
    {
        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            SpList lList = pState.FindList(pobjCall.Web, pobjCall.Text("listName"));
            switch (pobjCall.Operation)
            {
                case "GetViewCollection":
                    return StandInServer.Result(pobjCall, new XElement(WebsService.Sp + "Views", lList.Views.Select(v => ViewNode(lList, v, false))));
                case "GetView":
                    return StandInServer.Result(pobjCall, ViewNode(lList, FindView(lList, pobjCall.Text("viewName")), true));
            }
            throw new SpException("Views.asmx has no operation " + pobjCall.Operation);
        }

        public static SpView FindView(SpList pList, string pstrView)
        {
            Guid lId;
            if (string.IsNullOrEmpty(pstrView))
                return pList.Views.First(v => v.Default);
            SpView lView = Guid.TryParse(pstrView.Trim('{', '}'), out lId) ? pList.Views.FirstOrDefault(v => v.Id == lId)
                : pList.Views.FirstOrDefault(v => v.DisplayName.Equals(pstrView, StringComparison.OrdinalIgnoreCase));
            if (lView == null)
                throw new SpException("The view " + pstrView + " does not exist.");
            return lView;
        }

        /// <summary>A View node; the full form carries its query, fields and row limit.</summary>
        public static XElement ViewNode(SpList pList, SpView pView, bool pblnFull)
        {
            XNamespace lnsSp = WebsService.Sp;
            XElement lxView = new XElement(lnsSp + "View",
                new XAttribute("Name", "{" + pView.Id.ToString().ToUpper() + "}"),
                pView.Default ? new XAttribute("DefaultView", "TRUE") : null,
                new XAttribute("Type", "HTML"),
                new XAttribute("DisplayName", pView.DisplayName),
                new XAttribute("Url", "/" + SiteState.ServerRelative(pList, null) + "/Forms/" + pView.DisplayName.Replace(" ", string.Empty) + ".aspx"),
                new XAttribute("Level", "1"), new XAttribute("BaseViewID", "1"), new XAttribute("ContentTypeID", "0x"));
            if (pblnFull)
            {
                // Every full view in this stub gets the same query ordered by FileLeafRef and a
                // paged row limit of 30, whereas SharePoint's GetView returns the view's own
                // query, sort and row limit.
                lxView.Add(new XElement(lnsSp + "Query", new XElement(lnsSp + "OrderBy", new XElement(lnsSp + "FieldRef", new XAttribute("Name", "FileLeafRef")))),
                    new XElement(lnsSp + "ViewFields", pView.Fields.Select(f => new XElement(lnsSp + "FieldRef", new XAttribute("Name", f)))),
                    new XElement(lnsSp + "RowLimit", new XAttribute("Paged", "TRUE"), "30"));
            }
            return lxView;
        }
    }

    public static class VersionsService
    {
        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            SpList lList;
            SpItem lItem = pState.FindFile(pobjCall.Text("fileName"), pobjCall.Web, out lList);
            string lstrLabel = (pobjCall.Text("fileVersion") ?? string.Empty).TrimStart('@');
            SpVersion lVersion = lItem.History.FirstOrDefault(v => v.Label == lstrLabel);
            switch (pobjCall.Operation)
            {
                case "GetVersions":
                    break;
                case "RestoreVersion":
                    if (lVersion == null)
                        throw new SpException("Version " + lstrLabel + " does not exist.");
                    pState.NewVersion(lList, lItem, false, string.Empty);
                    lItem.Content = lVersion.Content;
                    pState.Record(lList, lItem, "Update");
                    break;
                case "DeleteVersion":
                    if (lVersion == null)
                        throw new SpException(lstrLabel == lItem.Label ? "The current version cannot be deleted." : "Version " + lstrLabel + " does not exist.");
                    lItem.History.Remove(lVersion);
                    break;
                case "DeleteAllVersions":
                    lItem.History.Clear();
                    break;
                default:
                    throw new SpException("Versions.asmx has no operation " + pobjCall.Operation);
            }
            return StandInServer.Result(pobjCall, Results(pobjCall, lList, lItem));
        }

        /// <summary>The results node: list, versioning and settings, then the current version (marked "@") and the older ones, newest first.</summary>
        private static XElement Results(SoapCall pobjCall, SpList pList, SpItem pItem)
        {
            XNamespace lnsSp = WebsService.Sp;
            string lstrWeb = pobjCall.WebURL(pList.Web);
            string lstrFile = pobjCall.BaseURL + "/" + Uri.EscapeUriString(SiteState.ServerRelative(pList, pItem));
            XElement lxResults = new XElement(lnsSp + "results",
                new XElement(lnsSp + "list", new XAttribute("id", "{" + pList.Id + "}")),
                new XElement(lnsSp + "versioning", new XAttribute("enabled", pList.Versioning ? "1" : "0")),
                new XElement(lnsSp + "settings", new XAttribute("url", lstrWeb + "/_layouts/LstSetng.aspx?List={" + pList.Id + "}")),
                Version(lnsSp, "@" + pItem.Label, lstrFile, pItem.Modified, pItem.Editor, pItem.Content.Length, pItem.CheckinComment));
            foreach (SpVersion lVersion in pItem.History.AsEnumerable().Reverse())
            {
                string[] larrParts = lVersion.Label.Split('.');
                int lintId = int.Parse(larrParts[0]) * 512 + int.Parse(larrParts[1]);
                string lstrURL = lstrWeb + "/_vti_history/" + lintId + "/" + Uri.EscapeUriString(pList.RootName + "/" + pItem.Path);
                lxResults.Add(Version(lnsSp, lVersion.Label, lstrURL, lVersion.Created, lVersion.CreatedBy, lVersion.Content.Length, lVersion.Comments));
            }
            return lxResults;
        }

        private static XElement Version(XNamespace pnsSp, string pstrLabel, string pstrURL, DateTime pdtCreated, string pstrBy, long plngSize, string pstrComments)
        {
            return new XElement(pnsSp + "result", new XAttribute("version", pstrLabel), new XAttribute("url", pstrURL),
                new XAttribute("created", pdtCreated.ToString("yyyy-MM-ddTHH:mm:ssZ")), new XAttribute("createdBy", pstrBy),
                new XAttribute("size", plngSize), new XAttribute("comments", pstrComments ?? string.Empty));
        }
    }

    public static class CopyService
    {
        /// <summary>CopyIntoItems: stores the stream at each destination URL.</summary>
        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            if (pobjCall.Operation != "CopyIntoItems")
                throw new SpException("Copy.asmx has no operation " + pobjCall.Operation);
            byte[] labytContent = Convert.FromBase64String(pobjCall.Text("Stream") ?? string.Empty);
            XElement lxResults = new XElement(pobjCall.Body.Name.Namespace + "Results");
            foreach (XElement lxURL in pobjCall.Param("DestinationUrls").Elements())
            {
                XElement lxResult = new XElement(pobjCall.Body.Name.Namespace + "CopyResult", new XAttribute("DestinationUrl", lxURL.Value));
                try
                {
                    // The Fields parameter of the call is never read in this stub, so no column
                    // values are set on the stored file, unlike SharePoint's CopyIntoItems, which
                    // applies the given field values to each destination item.
                    pState.PutFile(lxURL.Value, null, labytContent);
                    lxResult.Add(new XAttribute("ErrorCode", "Success"));
                }
                catch (SpException lobjException)
                {
                    lxResult.Add(new XAttribute("ErrorCode", "DestinationInvalid"), new XAttribute("ErrorMessage", lobjException.Message));
                }
                lxResults.Add(lxResult);
            }
            return StandInServer.Result(pobjCall, "0") + lxResults.ToString(SaveOptions.DisableFormatting);
        }
    }
}
