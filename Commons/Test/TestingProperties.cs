/*
 * Switches for testing, read from the testingProperties node of the settings file on each use.
 */
#region Assemblies
using IXVEVO.TouchpointAnalyticsClient.Commons.Configuration;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Test
{
    public class TestingProperties
    {
        public static TestingProperties Instance { get; } = new TestingProperties();

        private TestingProperties() { }

        /// <summary>
        /// Whether the diagnostics task records the tests it picks in its cache; false when missing.
        /// </summary>
        public bool TestWriteDiagTestCacheEnable =>
            TaConfigurationFile.Instance.ReadObject("testingProperties.testWriteDiagTestCacheEnable").ConvertFromObject<bool>(true);
    }
}
