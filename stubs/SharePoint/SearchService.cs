// Stand-in for SharePoint's search web services (search.asmx and spsearch.asmx): QueryEx takes a
// QueryPacket, in SQL syntax (MSSQLFT: the selected columns, site and CONTAINS term) or as keywords
// (STRING: "term* IsDocument:1"), looks for the term in the names and text of the files held, and
// answers with a DataSet "Results" holding the table "RelevantResults".
namespace SharePointStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Linq;

    public static class SearchService
    {
        private static readonly string[] KeywordColumns = { "WorkId", "Rank", "Title", "Author", "Size", "Path", "Write", "SiteName", "FileExtension", "IsDocument" };

        public static string Invoke(SiteState pState, SoapCall pobjCall)
        {
            // Only QueryEx is answered here. Any other operation of SharePoint's search services,
            // such as Query or Status, becomes a SOAP fault, where SharePoint would serve it.
            if (pobjCall.Operation != "QueryEx")
                throw new SpException("The search service has no operation " + pobjCall.Operation);
            XElement lxText;
            try
            {
                lxText = XDocument.Parse(pobjCall.Text("queryXml") ?? string.Empty).Descendants().First(e => e.Name.LocalName == "QueryText");
            }
            catch (Exception)
            {
                throw new SpException("The query packet is not valid.");
            }
            string lstrQuery = lxText.Value;
            bool lblnSql = ((string)lxText.Attribute("type") ?? string.Empty).Equals("MSSQLFT", StringComparison.OrdinalIgnoreCase);
            string[] larrColumns;
            string lstrTerm, lstrSite = null;
            if (lblnSql)
            {
                Match lobjSelect = Regex.Match(lstrQuery, @"^\s*select\s+(.+?)\s+from\s", RegexOptions.IgnoreCase);
                Match lobjTerm = Regex.Match(lstrQuery, @"CONTAINS\s*\(\s*'((?:[^']|'')*)'\s*\)", RegexOptions.IgnoreCase);
                Match lobjSite = Regex.Match(lstrQuery, @"\bsite""?\s*=\s*'([^']*)'", RegexOptions.IgnoreCase);
                if (!lobjSelect.Success || !lobjTerm.Success)
                    throw new SpException("Your query is malformed. Please rephrase your query.");
                larrColumns = lobjSelect.Groups[1].Value.Split(',').Select(c => c.Trim().ToUpperInvariant()).ToArray();
                lstrTerm = lobjTerm.Groups[1].Value.Replace("''", "'");
                if (lobjSite.Success)
                    lstrSite = SiteState.ToPath(lobjSite.Groups[1].Value);
            }
            else
            {
                larrColumns = KeywordColumns;
                // The IsDocument filter is removed, not applied. Folders are skipped anyway
                // further down, and every row reports IsDocument as true.
                lstrTerm = Regex.Replace(lstrQuery, @"\bIsDocument:\S*", string.Empty, RegexOptions.IgnoreCase);
            }
            lstrTerm = Uri.UnescapeDataString(lstrTerm).Trim().Trim('"').TrimEnd('*').Trim();

            DataTable ldtResults = new DataTable("RelevantResults");
            foreach (string lstrColumn in larrColumns)
                ldtResults.Columns.Add(lstrColumn, ColumnType(lstrColumn));
            string lstrRest;
            IEnumerable<SpWeb> lWebs = lstrSite == null ? pState.AllWebs() : pState.AllWebs(pState.FindWeb(lstrSite, out lstrRest));
            // Hits come straight from the items in memory, so a file stored a moment ago is found
            // at once. SharePoint finds only what its crawl has indexed.
            foreach (SpWeb lWeb in lWebs)
                foreach (SpList lList in lWeb.Lists)
                    foreach (SpItem lItem in lList.Items.Where(i => !i.IsFolder && Found(i, lstrTerm)))
                        ldtResults.Rows.Add(larrColumns.Select(c => Value(pobjCall, lList, lItem, c)).ToArray());

            DataSet ldsResults = new DataSet("Results");
            ldsResults.Tables.Add(ldtResults);
            ldsResults.AcceptChanges();
            StringBuilder lsbXml = new StringBuilder();
            using (XmlWriter lobjWriter = XmlWriter.Create(lsbXml, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
            {
                lobjWriter.WriteStartElement(pobjCall.Operation + "Result", pobjCall.Namespace);
                ldsResults.WriteXmlSchema(lobjWriter);
                ldsResults.WriteXml(lobjWriter, XmlWriteMode.DiffGram);
                lobjWriter.WriteEndElement();
            }
            return lsbXml.ToString();
        }

        private static bool Found(SpItem pItem, string pstrTerm)
        {
            return pstrTerm.Length > 0 && (pItem.Name.IndexOf(pstrTerm, StringComparison.OrdinalIgnoreCase) >= 0
                || Encoding.UTF8.GetString(pItem.Content).IndexOf(pstrTerm, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        private static Type ColumnType(string pstrColumn)
        {
            switch (pstrColumn.ToUpperInvariant())
            {
                case "WORKID":
                case "SIZE": return typeof(long);
                case "RANK": return typeof(int);
                case "WRITE": return typeof(DateTime);
                case "ISDOCUMENT": return typeof(bool);
                case "AUTHOR": return typeof(string[]);
            }
            return typeof(string);
        }

        private static object Value(SoapCall pobjCall, SpList pList, SpItem pItem, string pstrColumn)
        {
            string lstrURL = pobjCall.BaseURL + "/" + Uri.EscapeUriString(SiteState.ServerRelative(pList, pItem));
            int lintDot = pItem.Name.LastIndexOf('.');
            string lstrTitle;
            switch (pstrColumn.ToUpperInvariant())
            {
                case "WORKID": return (long)pItem.Id;
                // Every hit gets the same rank, 1000, where SharePoint computes a relevance rank
                // for each result. The row order is therefore just the order of webs, lists and
                // items.
                case "RANK": return 1000;
                case "TITLE": return pItem.Values.TryGetValue("Title", out lstrTitle) && !string.IsNullOrEmpty(lstrTitle) ? lstrTitle : lintDot < 0 ? pItem.Name : pItem.Name.Substring(0, lintDot);
                case "FILENAME": return pItem.Name;
                case "AUTHOR": return new[] { pItem.Author };
                case "SIZE": return (long)pItem.Content.Length;
                case "PATH":
                case "URL": return lstrURL;
                case "WRITE": return pItem.Modified;
                case "SITENAME": return pobjCall.WebURL(pList.Web);
                case "FILEEXTENSION": return lintDot < 0 ? string.Empty : pItem.Name.Substring(lintDot + 1);
                case "ISDOCUMENT": return true;
            }
            return DBNull.Value;
        }
    }
}
