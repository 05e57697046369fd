using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SharePointStandIn;
using Xunit;

// The connector keeps its state in statics (cache, internal list name, tokens), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SharePointConnector.Tests
{
    /// <summary>
    /// Starts the SharePoint stand-in in this process for each test, on a free port, with the
    /// tests' own seed; the connector is then driven as the UI drives it, against Site.
    /// </summary>
    public abstract class StandInFixture : IDisposable
    {
        protected const string User = "alice", Password = "secret", Domain = "";

        private const string Seed =
            "<Seed><Web Title='Home'><Web Name='team' Title='Team Site'>" +
            "<List Title='Docs' EnableVersioning='TRUE' EnableMinorVersion='TRUE'><Folder Name='Reports'/><View DisplayName='Mine' Fields='LinkFilename;Editor'/></List>" +
            "<List Title='Documents' Url='Shared Documents'/>" +
            "<List Title='Approvals' EnableVersioning='TRUE' EnableModeration='TRUE' ValidationFormula='=[Status]&lt;&gt;\"\"' ValidationMessage='Choose a status'>" +
            "<Field Name='Status' Type='Choice' Choices='Draft;Final'/></List>" +
            "<List Title='Style Library'/><List Title='Tasks' ServerTemplate='107'/>" +
            "<List Title='ClientUpdates' ServerTemplate='100'><Item Title='FenroDor' ClientVersion='2.0.0'/>" +
            "<Item Title='FenroDor' ClientVersion='2.1.0' ReleaseNote='Faster sync' DownloadURL='http://example.invalid/setup.exe' Revision='7'/>" +
            "<Item Title='Other' ClientVersion='9.0'/></List>" +
            "<Web Name='sub' Title='Sub Site'/></Web>" +
            "<Web Name='portal' Title='Portal' norvevikURL='/nv/portal'><List Title='Docs'><Folder Name='Reports'/></List></Web></Web></Seed>";

        private static readonly string Root = Path.Combine(Path.GetTempPath(), "SharePointConnector.Tests." + Guid.NewGuid().ToString("N"));

        protected readonly StandInServer Server;
        /// <summary>The team site, as an account holds it.</summary>
        protected readonly string Site;

        static StandInFixture()
        {
            // Utility writes its log and configuration files under the user's application data folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Directory.CreateDirectory(Path.Combine(Root, "in"));
            File.WriteAllText(Path.Combine(Root, "seed.xml"), Seed);
        }

        protected StandInFixture()
        {
            Server = new StandInServer(FreePort(), Path.Combine(Root, "seed.xml"), User, Password);
            Server.Start();
            Site = Server.BaseURL + "/team";
            // Should a test fail, a server error is then logged rather than shown in a box that blocks the run.
            Connector.mblnIsOkClick = true;
            // Opening a site in the side panel lists its sub-sites and libraries first.
            Connector.SiteDocLibraries(Site, User, Password, Domain);
        }

        /// <summary>A loopback port where nothing listens.</summary>
        protected static int FreePort()
        {
            TcpListener lobjPort = new TcpListener(IPAddress.Loopback, 0);
            lobjPort.Start();
            int lintPort = ((IPEndPoint)lobjPort.LocalEndpoint).Port;
            lobjPort.Stop();
            return lintPort;
        }

        /// <summary>Writes a local file whose Windows path ends in "name", as the UI hands it over.</summary>
        protected static string LocalFile(string pstrName, string pstrText)
        {
            // Mono reads the backslash as a separator under MONO_IOMAP=all, else as part of the name; the
            // connector takes the part after the last backslash either way.
            string lstrPath = Path.Combine(Root, "in\\" + pstrName);
            File.WriteAllText(lstrPath, pstrText);
            return lstrPath;
        }

        /// <summary>Uploads a file with a PUT, as the save and drag-and-drop paths do.</summary>
        protected void Upload(string pstrFolderURL, string pstrName, string pstrText)
        {
            string lstrError = string.Empty;
            // The upload names the library by the internal name of the one last listed, so the folder is
            // listed first, as the side panel shows it before a file is dropped in (recursively, which
            // leaves the cache alone).
            Connector.GetListItems(Site, pstrFolderURL, false, true, User, Password, Domain);
            Assert.True(Connector.UploadFile(Site, LocalFile(pstrName, pstrText), pstrFolderURL, User, Password, Domain, ref lstrError), lstrError);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
