/*
 * Settings as the loader reads them from TaConfiguration.json: defaults for a missing or
 * unconvertible node, the JSON names of a present node, a changed file seen on the next call, and
 * the diagnostics settings log line.
 */
#region Assemblies
using Xunit;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary.Tests
{
    public class ExtProvidersConfigLoaderTests
    {
        [Fact]
        public void MissingOrUnconvertibleNodeGivesDefaults()
        {
            TestSettings.UseDataFolder("""{ "externalProviders": { "TaExtAppDiagTestsSupport": { "v1": "not settings" } } }""");
            var loader = new ExtProvidersConfigLoader();

            ConfigExtAppDiagTests diag = loader.GetExtAppDiagTestsConfig();
            Assert.False(diag.Enable);
            Assert.Equal(15, diag.TestRunTimer);
            Assert.Equal(1, diag.TestRunPerDay);
            Assert.False(loader.GetExtAppMainConfig().Enable);
            Assert.False(loader.GetExtAppStarlinerConfig().Enable);
        }

        [Fact]
        public void PresentNodeIsReadByJsonNamesAndChangesAreSeen()
        {
            TestSettings.UseDataFolder("""
                { "externalProviders": {
                    "v1": { "enable": true, "entitlements": [ "Diagnostics" ] },
                    "TaExtAppDiagTestsSupport": { "v1": { "enable": true, "testRunTimer": 5, "testRunPerDay": 3,
                      "testList": { "7": { "name": "Battery", "id": 7, "pkgName": "pkg", "pkgVer": "2", "available": true, "userContext": true } } } } } }
                """);
            var loader = new ExtProvidersConfigLoader();

            ConfigExtAppDiagTests diag = loader.GetExtAppDiagTestsConfig();
            Assert.True(diag.Enable);
            Assert.Equal(5, diag.TestRunTimer);
            Assert.Equal(3, diag.TestRunPerDay);
            PkgModel test = diag.TestList["7"];
            Assert.Equal(("Battery", 7, "pkg", "2", true, true), (test.name, test.id, test.pkgName, test.pkgVer, test.available, test.userContext));
            Assert.Equal(new[] { "Diagnostics" }, loader.GetExtAppMainConfig().Entitlements);

            TestSettings.WriteConfig("""{ "externalProviders": { "v1": { "enable": false } } }""");
            Assert.False(loader.GetExtAppMainConfig().Enable);
        }

        [Fact]
        public void DiagTestsToStringHasSettingsAndOneLinePerTest()
        {
            var config = new ConfigExtAppDiagTests();
            config.TestList["101"] = new PkgModel() { id = 101, name = "A", available = true };
            config.TestList["102"] = new PkgModel() { id = 102, name = "B" };

            string[] lines = config.ToString().Split('\n');

            Assert.Equal("enable = False; TestRunTimer = 15; TestRunPerDay = 1", lines[0]);
            Assert.Equal(3, lines.Length);
            Assert.Contains("101 - " + config.TestList["101"].ToString(), lines);
            Assert.Contains("102 - " + config.TestList["102"].ToString(), lines);
        }
    }
}
