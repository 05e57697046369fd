using System;
using System.IO;
using Xunit;

// The tests share one configuration folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utility.Tests
{
    /// <summary>
    /// Points the user's application data folder (XDG_CONFIG_HOME under Mono) at a folder of the
    /// tests' own, and starts each test without configuration files.
    /// </summary>
    public abstract class ConfigFolder
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "Utility.Tests." + Guid.NewGuid().ToString("N"));

        static ConfigFolder()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
        }

        protected ConfigFolder()
        {
            string lstrDataPath = Helper.GetFenroDorDataPath();
            if (!lstrDataPath.StartsWith(Root))
            {
                throw new InvalidOperationException("The configuration folder is not the tests' own: " + lstrDataPath);
            }
            Directory.Delete(lstrDataPath, true);
        }
    }
}
