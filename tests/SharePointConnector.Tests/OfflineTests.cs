/*
 * Tests the connector's static helpers that need no server, so this class has no fixture. Each
 * test feeds them URLs, hand-built XML or ready-made exceptions and checks the plain result.
 * GetListNameFromURL splits an item URL into its library and the path inside the site. NodeReader
 * turns a list-items reply into tables. GetErrorMessage reduces each kind of failure to the text
 * shown to the user.
 */
using System;
using System.Data;
using System.Web.Services.Protocols;
using System.Xml;
using SharePointConnector;
using Utility;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>
    /// The connector's jobs that need no server: reading list names from URLs, turning service
    /// replies into tables, and the messages for failed calls.
    /// </summary>
    public class OfflineTests
    {
        /// <summary>
        /// The library is the first path segment after the site, even when the item's scheme
        /// differs from the site's. A _vti_history/512 segment, the history id of version 1.0 since
        /// 1 times 512 plus 0 is 512, is skipped, so the path maps back to MyDocs.
        /// </summary>
        [Theory]
        [InlineData("http://srv/sites/a", "http://srv/sites/a/Shared Documents/Sub/file.txt", "Shared Documents", "Shared Documents/Sub/file.txt")]
        [InlineData("http://srv/sites/a", "http://srv/sites/a/Docs", "Docs", "Docs")]
        [InlineData("http://srv/sites/a", "https://srv/sites/a/Docs/f.txt", "Docs", "Docs/f.txt")]
        [InlineData("http://srv/sites/a", "http://srv/sites/a/_vti_history/512/MyDocs/f.txt", "MyDocs", "MyDocs/f.txt")]
        public void GetListNameFromURL_GivesLibraryAndFolder(string site, string item, string list, string folder)
        {
            string lstrFolder;
            Assert.Equal(list, Connector.GetListNameFromURL(site, item, out lstrFolder));
            Assert.Equal(folder, lstrFolder);
        }

        [Fact]
        public void NodeReader_PutsListItemRowsInSecondTable()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<listitems xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'>" +
                        "<rs:data ItemCount='2'><z:row ows_ID='1' ows_LinkFilename='a.txt'/><z:row ows_ID='2' ows_LinkFilename='b.txt'/></rs:data></listitems>");

            // The rs:data attributes become table 0, one row with ItemCount as the string "2";
            // each z:row becomes a row of table 1, with its attributes as columns.
            DataSet ds = Connector.NodeReader(doc.DocumentElement);

            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal("2", ds.Tables[0].Rows[0]["ItemCount"]);
            Assert.Equal("b.txt", ds.Tables[1].Rows[1]["ows_LinkFilename"]);
        }

        /// <summary>
        /// Four kinds of failure. A SOAP fault gives the errorstring from its detail, not its
        /// generic message. An HTTP 401 text maps to Constants.UNAUTHORIZED. A wrong content type
        /// keeps only the first line, dropping the HTML body. A timeout passes its message through
        /// unchanged.
        /// </summary>
        public static TheoryData<Exception, string> ErrorKinds()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement detail = doc.CreateElement("detail");
            detail.InnerXml = "<errorstring xmlns='http://schemas.microsoft.com/sharepoint/soap/'>List does not exist.</errorstring>";
            return new TheoryData<Exception, string>
            {
                { new SoapException("Exception of type 'Microsoft.SharePoint.SoapServer.SoapServerException' was thrown.", SoapException.ServerFaultCode, "", detail), "List does not exist." },
                { new InvalidOperationException("The request failed with HTTP status 401: Unauthorized."), Constants.UNAUTHORIZED },
                { new InvalidOperationException("Client found response content type of 'text/html', but expected 'text/xml'.\r\nThe request failed with the error message:\r\n--\r\n<html><body>Sign in</body></html>\r\n--."), "Client found response content type of 'text/html', but expected 'text/xml'." },
                { new TimeoutException("The operation has timed out"), "The operation has timed out" },
            };
        }

        [Theory]
        [MemberData(nameof(ErrorKinds))]
        public void GetErrorMessage_TellsErrorKindsApart(Exception ex, string message)
        {
            Assert.Equal(message, Connector.GetErrorMessage(ex));
        }
    }
}
