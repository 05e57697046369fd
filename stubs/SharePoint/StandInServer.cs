// Stand-in for a SharePoint server on this machine: an HttpListener on 127.0.0.1 that asks for Basic
// credentials, serves the ASMX web services the connector's proxies call (SOAP 1.1, under
// <web>/_vti_bin/*.asmx) and GET/PUT of file URLs, all against the in-memory SiteState.
namespace SharePointStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml.Linq;

    /// <summary>The parsed SOAP request: operation, its namespace, its parameters and the web it was posted to.</summary>
    public class SoapCall
    {
        public string Operation, Namespace;
        public XElement Body;
        public SpWeb Web;
        public string BaseURL;

        /// <summary>A parameter's text, or null when it was not sent.</summary>
        public string Text(string pstrName)
        {
            XElement lx = Param(pstrName);
            return lx == null ? null : lx.Value;
        }

        /// <summary>The element a parameter of type XmlNode carries, or null.</summary>
        public XElement Node(string pstrName)
        {
            XElement lx = Param(pstrName);
            return lx == null ? null : lx.Elements().FirstOrDefault();
        }

        public XElement Param(string pstrName)
        {
            return Body.Elements().FirstOrDefault(e => e.Name.LocalName.Equals(pstrName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The absolute URL of a web.</summary>
        public string WebURL(SpWeb pWeb)
        {
            return BaseURL + (pWeb.Path.Length == 0 ? string.Empty : "/" + Uri.EscapeUriString(pWeb.Path));
        }
    }

    /// <summary>
    /// The server. Start it with a port, a seed file and the one user and password it accepts.
    /// </summary>
    public class StandInServer : IDisposable
    {
        private readonly HttpListener mobjListener = new HttpListener();
        private readonly string mstrUser, mstrPassword;
        private Thread mobjThread;

        public SiteState State;
        public string BaseURL;
        /// <summary>Every request handled, as "METHOD path" or "service.Operation", oldest first.</summary>
        public List<string> Requests = new List<string>();

        public StandInServer(int pintPort, string pstrSeedFile, string pstrUser, string pstrPassword)
        {
            mstrUser = pstrUser;
            mstrPassword = pstrPassword;
            State = new SiteState(pstrSeedFile, pstrUser);
            BaseURL = "http://127.0.0.1:" + pintPort;
            mobjListener.Prefixes.Add(BaseURL + "/");
            mobjListener.AuthenticationSchemes = AuthenticationSchemes.Basic;
            mobjListener.Realm = "SharePoint";
        }

        public void Start()
        {
            mobjListener.Start();
            mobjThread = new Thread(Listen) { IsBackground = true, Name = "SharePointStandIn" };
            mobjThread.Start();
        }

        public void Dispose()
        {
            try { mobjListener.Close(); } catch { }
        }

        private void Listen()
        {
            while (mobjListener.IsListening)
            {
                HttpListenerContext lobjContext;
                try { lobjContext = mobjListener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(lobjContext));
            }
        }

        private void Handle(HttpListenerContext pobjContext)
        {
            HttpListenerResponse lobjResponse = pobjContext.Response;
            try
            {
                HttpListenerBasicIdentity lobjIdentity = pobjContext.User == null ? null : pobjContext.User.Identity as HttpListenerBasicIdentity;
                string lstrName = lobjIdentity == null ? null : lobjIdentity.Name.Substring(lobjIdentity.Name.IndexOf('\\') + 1);
                if (lobjIdentity == null || lstrName != mstrUser || lobjIdentity.Password != mstrPassword)
                {
                    lobjResponse.StatusCode = 401;
                    lobjResponse.AddHeader("WWW-Authenticate", "Basic realm=\"SharePoint\"");
                    Write(lobjResponse, "text/plain", "401 UNAUTHORIZED");
                    return;
                }
                string lstrPath = pobjContext.Request.Url.AbsolutePath;
                int lintVti = lstrPath.IndexOf("/_vti_bin/", StringComparison.OrdinalIgnoreCase);
                // Only POST to a _vti_bin path, PUT, GET and MKCOL are served. Other methods, such
                // as WebDAV's DELETE or PROPFIND, get 405 here, unlike SharePoint, which answers
                // them.
                if (pobjContext.Request.HttpMethod == "POST" && lintVti >= 0)
                    HandleSoap(pobjContext, lstrPath.Substring(0, lintVti), lstrPath.Substring(lintVti + 10));
                else if (pobjContext.Request.HttpMethod == "PUT" || pobjContext.Request.HttpMethod == "GET" || pobjContext.Request.HttpMethod == "MKCOL")
                    HandleFile(pobjContext);
                else
                    lobjResponse.StatusCode = 405;
            }
            catch (Exception lobjException)
            {
                Console.Error.WriteLine(lobjException);
                try { lobjResponse.StatusCode = 500; } catch { }
            }
            finally
            {
                try { lobjResponse.Close(); } catch { }
            }
        }

        #region Files
        private void HandleFile(HttpListenerContext pobjContext)
        {
            HttpListenerRequest lobjRequest = pobjContext.Request;
            string lstrURL = BaseURL + lobjRequest.Url.AbsolutePath;
            lock (State)
            {
                Requests.Add(lobjRequest.HttpMethod + " " + Uri.UnescapeDataString(lobjRequest.Url.AbsolutePath));
                try
                {
                    if (lobjRequest.HttpMethod == "PUT")
                    {
                        MemoryStream lobjBody = new MemoryStream();
                        lobjRequest.InputStream.CopyTo(lobjBody);
                        SpItem lItem = State.PutFile(lstrURL, null, lobjBody.ToArray());
                        pobjContext.Response.StatusCode = lItem.History.Count == 0 && lItem.HiddenVersion == 1 ? 201 : 200;
                    }
                    else if (lobjRequest.HttpMethod == "MKCOL")
                    {
                        // A new folder (AddFolder in the side panel).
                        State.PutFile(lstrURL, null, null, true);
                        pobjContext.Response.StatusCode = 201;
                    }
                    else
                    {
                        SpList lList;
                        byte[] labytContent;
                        // An older version is at <web>/_vti_history/<major * 512 + minor>/<list>/<path>.
                        Match lobjHistory = Regex.Match(lstrURL, "^(.*)/_vti_history/([0-9]+)/(.*)$", RegexOptions.IgnoreCase);
                        if (lobjHistory.Success)
                        {
                            int lintId = int.Parse(lobjHistory.Groups[2].Value);
                            SpItem lItem = State.FindFile(lobjHistory.Groups[1].Value + "/" + lobjHistory.Groups[3].Value, null, out lList);
                            SpVersion lVersion = lItem.History.FirstOrDefault(v => v.Label == (lintId / 512) + "." + (lintId % 512));
                            if (lVersion == null)
                                throw new SpException("No such version.", 404);
                            labytContent = lVersion.Content;
                        }
                        else
                        {
                            labytContent = State.FindFile(lstrURL, null, out lList).Content;
                        }
                        pobjContext.Response.ContentType = "application/octet-stream";
                        pobjContext.Response.OutputStream.Write(labytContent, 0, labytContent.Length);
                    }
                }
                catch (SpException lobjException)
                {
                    // An SpException that keeps the default status 500 is sent as 409 for file
                    // requests. Any other exception reaches Handle and gives 500.
                    pobjContext.Response.StatusCode = lobjException.Status == 500 ? 409 : lobjException.Status;
                }
            }
        }
        #endregion

        #region SOAP
        private void HandleSoap(HttpListenerContext pobjContext, string pstrWebPath, string pstrService)
        {
            XElement lxEnvelope = XDocument.Load(pobjContext.Request.InputStream).Root;
            XElement lxBody = lxEnvelope.Elements().First(e => e.Name.LocalName == "Body").Elements().First();
            string lstrService = pstrService.ToLowerInvariant();
            string lstrRest;
            SoapCall lobjCall = new SoapCall { Operation = lxBody.Name.LocalName, Namespace = lxBody.Name.NamespaceName, Body = lxBody, BaseURL = BaseURL };
            string lstrResult;
            int lintStatus = 200;
            lock (State)
            {
                Requests.Add(lstrService.Replace(".asmx", string.Empty) + "." + lobjCall.Operation);
                // As on SharePoint, _vti_bin answers under any path; the web holding that path is the one served.
                lobjCall.Web = State.FindWeb(SiteState.ToPath(pstrWebPath), out lstrRest);
                try
                {
                    string lstrInner;
                    switch (lstrService)
                    {
                        case "webs.asmx": lstrInner = WebsService.Invoke(State, lobjCall); break;
                        case "lists.asmx": lstrInner = ListsService.Invoke(State, lobjCall); break;
                        case "views.asmx": lstrInner = ViewsService.Invoke(State, lobjCall); break;
                        case "versions.asmx": lstrInner = VersionsService.Invoke(State, lobjCall); break;
                        case "copy.asmx": lstrInner = CopyService.Invoke(State, lobjCall); break;
                        case "search.asmx":
                        case "spsearch.asmx": lstrInner = SearchService.Invoke(State, lobjCall); break;
                        // Only the six services above exist here. Others that SharePoint provides
                        // under _vti_bin, such as UserGroup.asmx or Permissions.asmx, end in a "No
                        // such service" fault.
                        default: throw new SpException("No such service: " + pstrService);
                    }
                    string lstrOp = lobjCall.Operation;
                    lstrResult = "<" + lstrOp + "Response xmlns=\"" + lobjCall.Namespace + "\">" + lstrInner + "</" + lstrOp + "Response>";
                }
                catch (SpException lobjException)
                {
                    lintStatus = 500;
                    lstrResult = Fault(lobjException.Message);
                }
            }
            pobjContext.Response.StatusCode = lintStatus;
            Write(pobjContext.Response, "text/xml; charset=utf-8",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
                + lstrResult + "</soap:Body></soap:Envelope>");
        }

        /// <summary>A SOAP fault as SharePoint sends it: the message in faultstring and in detail/errorstring.</summary>
        private static string Fault(string pstrMessage)
        {
            string lstrMessage = System.Security.SecurityElement.Escape(pstrMessage);
            return "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + lstrMessage + "</faultstring><detail><errorstring xmlns=\""
                + WebsService.Sp.NamespaceName + "\">" + lstrMessage + "</errorstring></detail></soap:Fault>";
        }

        /// <summary>The Result element of an operation around already formed XML content.</summary>
        public static string Result(SoapCall pobjCall, string pstrXml)
        {
            return "<" + pobjCall.Operation + "Result>" + pstrXml + "</" + pobjCall.Operation + "Result>";
        }

        public static string Result(SoapCall pobjCall, XNode pxNode)
        {
            return Result(pobjCall, pxNode.ToString(SaveOptions.DisableFormatting));
        }
        #endregion

        private static void Write(HttpListenerResponse pobjResponse, string pstrType, string pstrText)
        {
            byte[] labytBody = new UTF8Encoding(false).GetBytes(pstrText);
            pobjResponse.ContentType = pstrType;
            pobjResponse.ContentLength64 = labytBody.Length;
            pobjResponse.OutputStream.Write(labytBody, 0, labytBody.Length);
        }
    }
}
