/*
 * The two tasks' start and stop against their settings nodes: the diagnostics task when disabled
 * and the starliner task following its enable flag.
 */
#region Assemblies
using Xunit;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary.Tests
{
    public class ExtAppTaskTests
    {
        [Fact]
        public void DiagnosticsTaskDisabledDoesNotStartAndStopsWithoutTimer()
        {
            TestSettings.UseDataFolder("""{ "externalProviders": { "TaExtAppDiagTestsSupport": { "v1": { "enable": false } } } }""");
            var task = new DiagnosticsTestsTask();
            var loader = new ExtProvidersConfigLoader();

            Assert.False(task.StartTask(loader));
            Assert.True(task.StopTask(loader));
        }

        [Fact]
        public void StarlinerTaskFollowsItsEnableFlag()
        {
            TestSettings.UseDataFolder("""{ "externalProviders": { "TaExtAppStarlinerSupport": { "v1": { "enable": true } } } }""");
            var task = new StartlinerTask();
            var loader = new ExtProvidersConfigLoader();
            Assert.True(task.StartTask(loader));

            TestSettings.WriteConfig("""{ "externalProviders": { "TaExtAppStarlinerSupport": { "v1": { "enable": false } } } }""");
            Assert.False(task.StartTask(loader));
            Assert.True(task.StopTask(loader));
        }
    }
}
