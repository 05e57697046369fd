// Client proxy of the SharePoint Views web service (<web>/_vti_bin/Views.asmx), written in the
// form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSViews
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Views.asmx: the views of a list and the schema of one view.
    /// </summary>
    [WebServiceBinding(Name = "ViewsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class Views : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetViewCollection", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetViewCollection(string listName)
        {
            object[] results = this.Invoke("GetViewCollection", new object[] { listName });
            return (XmlNode)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetView", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetView(string listName, string viewName)
        {
            object[] results = this.Invoke("GetView", new object[] { listName, viewName });
            return (XmlNode)results[0];
        }
    }
}
