// Client proxy of the SharePoint Versions web service (<web>/_vti_bin/Versions.asmx), written in
// the form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSVersions
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Versions.asmx: a file's versions, deleting and restoring them.
    /// </summary>
    [WebServiceBinding(Name = "VersionsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class Versions : SoapHttpClientProtocol
    {
        /// <summary>
        /// Holds the completion delegate. DeleteAllVersionsAsync creates it on first use and reuses
        /// it after.
        /// </summary>
        private System.Threading.SendOrPostCallback DeleteAllVersionsOperationCompleted;

        /// <summary>
        /// Same document/literal, wrapped binding as the rest: one wrapper element named after the
        /// operation, one child per parameter.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetVersions", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetVersions(string fileName)
        {
            // fileName is the only child element; index 0 of the answer is the result element.
            object[] results = this.Invoke("GetVersions", new object[] { fileName });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// fileVersion is sent as text, in whatever form the caller supplies.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/DeleteVersion", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode DeleteVersion(string fileName, string fileVersion)
        {
            // fileName is sent before fileVersion, matching the parameter order.
            object[] results = this.Invoke("DeleteVersion", new object[] { fileName, fileVersion });
            return (XmlNode)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/RestoreVersion", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode RestoreVersion(string fileName, string fileVersion)
        {
            // Same two values, in the same order as DeleteVersion.
            object[] results = this.Invoke("RestoreVersion", new object[] { fileName, fileVersion });
            // The returned node is handed back unparsed.
            return (XmlNode)results[0];
        }

        /// <summary>
        /// The operation DeleteAllVersionsAsync sends; Invoke finds its SOAP binding here.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/DeleteAllVersions", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode DeleteAllVersions(string fileName)
        {
            // The async call below passes this same operation name, so both reach the server the
            // same way.
            object[] results = this.Invoke("DeleteAllVersions", new object[] { fileName });
            // The result element is returned to synchronous callers only; the async path never
            // sees it.
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Sends DeleteAllVersions without waiting for the answer.
        /// </summary>
        public void DeleteAllVersionsAsync(string fileName)
        {
            // Because the delegate is built only once, every later call passes the same instance.
            if (this.DeleteAllVersionsOperationCompleted == null)
            {
                // Binds the empty handler below, which ignores whatever it receives.
                this.DeleteAllVersionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteAllVersionsOperationCompleted);
            }
            // InvokeAsync returns as soon as the request starts. The result, or any exception from
            // the call, goes only to the callback; the user state is null.
            this.InvokeAsync("DeleteAllVersions", new object[] { fileName }, this.DeleteAllVersionsOperationCompleted, null);
        }

        /// <summary>
        /// Nothing waits for the answer, so it is dropped.
        /// </summary>
        private void OnDeleteAllVersionsOperationCompleted(object arg)
        {
        }
    }
}
