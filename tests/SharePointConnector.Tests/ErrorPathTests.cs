/*
 * Checks how the connector's jobs report refusals from the server. UnknownTargets wraps each job
 * in a lambda that takes the site URL, so one theory runs every job against a library, file or
 * view the site lacks and expects null rather than an exception. GetListItem is the exception to
 * this: for an unknown library it throws. The other tests expect null, false or an error text when
 * a file is not checked out, when a file to check out is missing, and when an upload goes into a
 * folder that does not exist.
 */
using System;
using Xunit;

namespace SharePointConnector.Tests
{
    /// <summary>What the jobs give when the server refuses: unknown libraries and files, files not checked out.</summary>
    public class ErrorPathTests : StandInFixture
    {
        public static TheoryData<string, Func<string, object>> UnknownTargets()
        {
            // Holds the list name written by both property lambdas; its value is never checked.
            string lstrList;
            return new TheoryData<string, Func<string, object>>
            {
                { "properties, unknown library", s => Connector.GetFileProperties(s, s + "/Nope/a.txt", User, Password, Domain, out lstrList) },
                { "properties, unknown file", s => Connector.GetFileProperties(s, s + "/Docs/gone.txt", User, Password, Domain, out lstrList) },
                { "versions, unknown file", s => Connector.GetVersions(s, s + "/Docs/gone.txt", User, Password, Domain) },
                { "views, unknown library", s => Connector.GetAllViews(s, "Nope", User, Password, Domain) },
                { "view, unknown view", s => Connector.GetViewDetails(s, "Docs", Guid.NewGuid().ToString("B"), User, Password, Domain) },
                { "content type, unknown library", s => Connector.GetPropertiesContentType(s, s + "/Nope/a.txt", "0x0101", User, Password, Domain) },
            };
        }

        [Theory]
        [MemberData(nameof(UnknownTargets))]
        public void UnknownLibraryOrFile_GivesNull(string pstrCase, Func<string, object> pfnJob)
        {
            Assert.Null(pfnJob(Site));
        }

        [Fact]
        public void GetListItem_OfUnknownLibrary_Throws()
        {
            Assert.ThrowsAny<Exception>(() => Connector.GetListItem(Site, Site + "/Nope", User, Password, Domain));
        }

        [Fact]
        public void CheckInOrDiscard_OfFileNotCheckedOut_AndCheckOutOfMissingFile_AreRefused()
        {
            string lstrMessage;
            Upload(Site + "/Docs", "free.txt", "free");

            Assert.Null(Connector.CheckInFile(Site, User, Password, Domain, Site + "/Docs/free.txt", "done", "Major", out lstrMessage));
            // Discarding a checkout of a file that is not checked out gives false rather than
            // null.
            Assert.False(Connector.DiscardheckOutFile(Site, User, Password, Domain, Site + "/Docs/free.txt", out lstrMessage));
            Assert.False(Connector.CheckOutFile(Site, User, Password, Domain, Site + "/Docs/gone.txt", string.Empty, out lstrMessage));
        }

        [Fact]
        public void UploadFile_IntoMissingFolder_GivesFalseAndServerMessage()
        {
            string lstrError = string.Empty;
            Connector.GetListItems(Site, Site + "/Docs", false, true, User, Password, Domain);

            Assert.False(Connector.UploadFile(Site, LocalFile("lost.txt", "lost"), Site + "/Docs/Missing", User, Password, Domain, ref lstrError));
            // The error text carries the server's HTTP 409 Conflict status.
            Assert.Contains("409", lstrError);
        }

        [Fact]
        public void SPUploadFile_IntoMissingFolder_GivesFalse()
        {
            string lstrURL;
            Assert.False(Connector.SPUploadFile(Site, LocalFile("lost.txt", "lost"), Site + "/Docs/Missing", User, Password, Domain, out lstrURL));
        }
    }
}
