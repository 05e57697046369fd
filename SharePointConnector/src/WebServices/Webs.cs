// Client proxy of the SharePoint Webs web service (<web>/_vti_bin/Webs.asmx), written in the
// form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSWebs
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Webs.asmx: a web's properties, its sub-webs and the web that holds a page URL.
    /// </summary>
    [WebServiceBinding(Name = "WebsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class Webs : SoapHttpClientProtocol
    {
        /// <summary>
        /// The name passed to Invoke must equal this method's name, because the protocol finds the
        /// SOAP attribute and parameters by that name; webUrl travels as the one wrapped request
        /// element, and a server fault comes back as a SoapException.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetWeb", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetWeb(string webUrl)
        {
            object[] results = this.Invoke("GetWeb", new object[] { webUrl });
            // The wrapped response holds one result element, which is read as a literal XML node
            // and cast here.
            return (XmlNode)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetWebCollection", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetWebCollection()
        {
            // An empty argument array matches the zero parameters, so which web the answer covers
            // depends only on the proxy's Url.
            object[] results = this.Invoke("GetWebCollection", new object[0]);
            return (XmlNode)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/WebUrlFromPageUrl", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string WebUrlFromPageUrl(string pageUrl)
        {
            object[] results = this.Invoke("WebUrlFromPageUrl", new object[] { pageUrl });
            // Unlike the other calls, this result element is plain text, so it is cast to string.
            return (string)results[0];
        }
    }
}
