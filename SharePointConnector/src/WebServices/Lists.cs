// Client proxy of the SharePoint Lists web service (<web>/_vti_bin/Lists.asmx), written in the
// form of a generated web reference: SOAP 1.1, document/literal, wrapped parameters.
namespace SharePointConnector.WSLists
{
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml;

    /// <summary>
    /// Lists.asmx: list collections, list items, their changes, content types and check-in/out.
    /// </summary>
    [WebServiceBinding(Name = "ListsSoap", Namespace = "http://schemas.microsoft.com/sharepoint/soap/")]
    public class Lists : SoapHttpClientProtocol
    {
        /// <summary>
        /// The first argument becomes the SOAPAction header. With Wrapped style the body is one
        /// GetListItems element in RequestNamespace, holding one child element per parameter, named
        /// after that parameter, so renaming a parameter changes the XML the server receives.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListItems", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit, XmlNode queryOptions, string webID)
        {
            // Invoke finds this method by the name given here to read its attribute, and
            // serializes the array by position, so the values must stay in parameter order.
            // rowLimit travels as text, so the caller formats the number.
            object[] results = this.Invoke("GetListItems", new object[] { listName, viewName, query, viewFields, rowLimit, queryOptions, webID });
            // With no out parameters, index 0 holds only the return value: the response's result
            // element, as a raw XmlNode for the caller to walk.
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Same binding rules as above, for an operation with no parameters.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListCollection", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListCollection()
        {
            // An empty array sends an empty GetListCollection wrapper element.
            object[] results = this.Invoke("GetListCollection", new object[0]);
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Takes GetListItems' first six parameters, then a change token and a contains filter,
        /// each as its own child element.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListItemChangesSinceToken", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListItemChangesSinceToken(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit, XmlNode queryOptions, string changeToken, XmlNode contains)
        {
            // Eight values in parameter order, with changeToken between queryOptions and contains;
            // a swap would send each value under the wrong element.
            object[] results = this.Invoke("GetListItemChangesSinceToken", new object[] { listName, viewName, query, viewFields, rowLimit, queryOptions, changeToken, contains });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// Both names go as plain text elements; the answer carries the list and view together in
        /// one node.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListAndView", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListAndView(string listName, string viewName)
        {
            // Two values, listName first, matching the parameter order.
            object[] results = this.Invoke("GetListAndView", new object[] { listName, viewName });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// The updates node is written as literal XML inside the wrapper, not escaped as text.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/UpdateListItems", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode UpdateListItems(string listName, XmlNode updates)
        {
            // The answer's single result element comes back at index 0.
            object[] results = this.Invoke("UpdateListItems", new object[] { listName, updates });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// This operation and the next differ only by the plural, so the name in each Invoke call
        /// must match its own method.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListContentTypes", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListContentTypes(string listName, string contentTypeId)
        {
            // Sent as GetListContentTypes; contentTypeId goes as a plain string.
            object[] results = this.Invoke("GetListContentTypes", new object[] { listName, contentTypeId });
            return (XmlNode)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/GetListContentType", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListContentType(string listName, string contentTypeId)
        {
            // Sent as GetListContentType, singular, to match this method's name.
            object[] results = this.Invoke("GetListContentType", new object[] { listName, contentTypeId });
            return (XmlNode)results[0];
        }

        /// <summary>
        /// CheckinType keeps its capital C, and that spelling is the element name sent.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/CheckInFile", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckInFile(string pageUrl, string comment, string CheckinType)
        {
            // Three strings in parameter order: page URL, comment, then check-in type.
            object[] results = this.Invoke("CheckInFile", new object[] { pageUrl, comment, CheckinType });
            // The answer is unboxed to bool, so a result of any other type throws
            // InvalidCastException.
            return (bool)results[0];
        }

        /// <summary>
        /// checkoutToLocal and lastmodified are strings, so the caller formats the flag and the
        /// time.
        /// </summary>
        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/CheckOutFile", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckOutFile(string pageUrl, string checkoutToLocal, string lastmodified)
        {
            // Values go in parameter order; lastmodified is last.
            object[] results = this.Invoke("CheckOutFile", new object[] { pageUrl, checkoutToLocal, lastmodified });
            return (bool)results[0];
        }

        [SoapDocumentMethod("http://schemas.microsoft.com/sharepoint/soap/UndoCheckOut", RequestNamespace = "http://schemas.microsoft.com/sharepoint/soap/", ResponseNamespace = "http://schemas.microsoft.com/sharepoint/soap/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool UndoCheckOut(string pageUrl)
        {
            // A single value, the page URL.
            object[] results = this.Invoke("UndoCheckOut", new object[] { pageUrl });
            // The bool at index 0 is the service's answer; a false returns normally and raises no
            // exception.
            return (bool)results[0];
        }
    }
}
