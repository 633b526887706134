/*
 * Settings for the diagnostics tests, read from the configuration through Newtonsoft.Json: an
 * enable flag, the timer interval, the daily test limit and the tests themselves, keyed by test
 * id. The ToString override builds a log line from the settings and from each test's own ToString.
 */
#region Assemblies
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Newtonsoft.Json;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class ConfigExtAppDiagTests
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// Minutes between scheduler ticks; defaults to 15 when the setting is absent.
        /// </summary>
        [JsonProperty("testRunTimer")]
        public long TestRunTimer { get; set; } = 15;

        /// <summary>
        /// Largest number of tests that may be recorded in the cache for one calendar day; defaults
        /// to 1.
        /// </summary>
        [JsonProperty("testRunPerDay")]
        public long TestRunPerDay { get; set; } = 1;

        /// <summary>
        /// Keys are the test ids that the scheduler returns and writes to its cache; only entries
        /// whose available flag is true are ever picked.
        /// </summary>
        [JsonProperty("testList")]
        public ConcurrentDictionary<string, PkgModel> TestList { get; set; } = new ConcurrentDictionary<string, PkgModel>();

        public override string ToString()
        {
            string testStr = "enable = " + Enable.ToString() + "; TestRunTimer = " + TestRunTimer.ToString() + "; TestRunPerDay = " + TestRunPerDay.ToString();
            object testStrLock = new object();

            // The items are visited in parallel, so the order of the appended lines is not fixed;
            // the lock keeps the concatenations from interleaving, and a failing item is skipped.
            Parallel.ForEach(TestList, item =>
            {
                try
                {
                    lock (testStrLock)
                    {
                        testStr += "\n" + item.Key + " - " + item.Value.ToString();
                    }
                }
                catch (Exception ) { }
            });

            return testStr;
        }
    }

    /// <summary>
    /// One diagnostic test entry from the testList setting.
    /// </summary>
    public class PkgModel
    {
        public string name { get; set; } = string.Empty;
        public int id { get; set; }
        public string pkgName { get; set; } = string.Empty;
        public string pkgVer { get; set; } = string.Empty;
        public bool available { get; set; }
        public bool userContext { get; set; }

        public override string ToString()
        {
            return " =>id = " + id.ToString() + "; name = "
                        + name + "; available = " + available.ToString()
                        + "pkgName = " + pkgName
                        + "; pkgVer = " + pkgVer + "; userContext = " + userContext.ToString();
        }
    }
}
