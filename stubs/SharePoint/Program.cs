// Stand-in for a SharePoint server, run on its own:
//   mono SharePointStandIn.exe PORT SEEDFILE USER PASSWORD
// serves http://127.0.0.1:PORT/ until Enter is pressed or the process is ended.
namespace SharePointStandIn
{
    using System;
    using System.Threading;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: SharePointStandIn PORT SEEDFILE USER PASSWORD");
                return 2;
            }
            using (StandInServer lobjServer = new StandInServer(int.Parse(args[0]), args[1], args[2], args[3]))
            {
                lobjServer.Start();
                Console.WriteLine("SharePoint stand-in at " + lobjServer.BaseURL + "/ (user " + args[2] + ")");
                // Without a console to read (started in the background), wait until ended.
                if (Console.In.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
