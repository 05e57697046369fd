// Client proxy of the SharePoint search web service (<web>/_vti_bin/spsearch.asmx), written in the
// form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSSP10Search
{
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    /// <summary>
    /// spsearch.asmx: runs a query packet and answers with the results as a DataSet.
    /// </summary>
    [WebServiceBinding(Name = "QueryServiceSoap", Namespace = "urn:Microsoft.Search")]
    public class QueryService : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("urn:Microsoft.Search/QueryEx", RequestNamespace = "urn:Microsoft.Search", ResponseNamespace = "urn:Microsoft.Search", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet QueryEx(string queryXml)
        {
            object[] results = this.Invoke("QueryEx", new object[] { queryXml });
            return (DataSet)results[0];
        }
    }
}
