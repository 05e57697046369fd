// Client proxy of the SharePoint Copy web service (<web>/_vti_bin/Copy.asmx), written in the
// form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSCopy
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Copy.asmx: puts a file's bytes into one or more destination URLs.
    /// </summary>
    [WebServiceBinding(Name = "CopySoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class Copy : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/CopyIntoItems", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public uint CopyIntoItems(string SourceUrl, [XmlArrayItem(IsNullable = false)] string[] DestinationUrls, [XmlArrayItem(IsNullable = false)] FieldInformation[] Fields, [XmlElement(DataType = "base64Binary")] byte[] Stream, out CopyResult[] Results)
        {
            object[] results = this.Invoke("CopyIntoItems", new object[] { SourceUrl, DestinationUrls, Fields, Stream });
            Results = (CopyResult[])results[1];
            return (uint)results[0];
        }
    }

    /// <summary>
    /// A field value sent with the copied file (the connector sends none).
    /// </summary>
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class FieldInformation
    {
    }

    /// <summary>
    /// The outcome of one destination of CopyIntoItems.
    /// </summary>
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class CopyResult
    {
        /// <summary>
        /// The URL the file was put at.
        /// </summary>
        [XmlAttribute]
        public string DestinationUrl { get; set; }

        /// <summary>
        /// Whether the file was put at DestinationUrl.
        /// </summary>
        [XmlAttribute]
        public CopyErrorCode ErrorCode { get; set; }

        /// <summary>
        /// Why it was not, when ErrorCode is not Success.
        /// </summary>
        [XmlAttribute]
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The outcome codes of one destination of CopyIntoItems.
    /// </summary>
    [XmlType(Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public enum CopyErrorCode
    {
        Success,
        DestinationInvalid,
        DestinationMWS,
        SourceInvalid,
        DestinationCheckedOut,
        InvalidUrl,
        Unknown
    }
}
