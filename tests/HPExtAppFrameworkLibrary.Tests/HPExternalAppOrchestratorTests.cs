/*
 * The orchestrator as the monitoring service joins it: Load, subscribe to the settings publisher,
 * Notify, Stop. Covers the allowed path through to the diagnostics cache and the entitlement gate.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IXVEVO.TouchpointAnalyticsClient.Commons.Helper.Resolver;
using IXVEVO.TouchpointAnalyticsClient.Stubs;
using Newtonsoft.Json;
using Xunit;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary.Tests
{
    public class HPExternalAppOrchestratorTests
    {
        private static string Config(bool enable) => $$"""
            {
              "externalProviders": {
                "v1": { "enable": {{enable.ToString().ToLower()}}, "entitlements": [ "Diagnostics" ] },
                "TaExtAppDiagTestsSupport": { "v1": {
                  "enable": true, "testRunTimer": 15, "testRunPerDay": 1,
                  "testList": { "101": { "id": 101, "available": true }, "102": { "id": 102, "available": true } } } }
              },
              "testingProperties": { "testWriteDiagTestCacheEnable": true }
            }
            """;

        private static int Count(string message) => TestSettings.LogMessages().Count(m => m == message);

        [Fact]
        public void AllowedNotificationRunsDiagnosticsAndStopEndsIt()
        {
            string folder = TestSettings.UseDataFolder(Config(true));
            string cacheFile = folder + @"\ExternalAppCache\diagtestrexecutions.json";
            var publisher = new ProviderConfigResolverPublisher();
            var orchestrator = new HPExternalAppOrchestrator();
            SignInSession.AccessToken = TestSettings.Token("diagnostics", "other");
            try
            {
                orchestrator.Load();
                publisher.Subscribe(orchestrator);
                orchestrator.Start();
                publisher.Notify();

                for (int i = 0; i < 90 && !File.Exists(cacheFile); i++)
                    Thread.Sleep(1000);
                Thread.Sleep(500);
                var cache = JsonConvert.DeserializeObject<List<ExternalTestExecution>>(File.ReadAllText(cacheFile));
                Assert.Single(cache);
                Assert.Contains(cache[0].Name, new[] { "101", "102" });
                Assert.Equal(DateTime.Now.Date, cache[0].ExecutionDate.Date);

                TestSettings.ClearLog();
                orchestrator.Stop();
                Assert.Equal(1, Count("DiagnosticsTestsTask IS Stopped"));
            }
            finally
            {
                SignInSession.AccessToken = null;
                orchestrator.Stop();
                File.Delete(cacheFile);
            }
        }

        [Fact]
        public void GateStartsTasksOnlyWhenAllowedAndRestartsOrStopsThem()
        {
            TestSettings.UseDataFolder(Config(true));
            var publisher = new ProviderConfigResolverPublisher();
            var orchestrator = new HPExternalAppOrchestrator();
            orchestrator.Load();
            publisher.Subscribe(orchestrator);
            TestSettings.ClearLog();
            try
            {
                // The stand-in as shipped: no signed-in user, so nothing starts.
                publisher.Notify();
                Assert.Equal(0, Count("StartTask(): Start"));

                SignInSession.AccessToken = TestSettings.Token("Other", "DIAGNOSTICS");
                publisher.Notify();
                Assert.Equal(1, Count("StartTask(): Timer Started!"));

                // A repeat allowed notification stops the running task and starts it again.
                publisher.Notify();
                Assert.Equal(1, Count("DiagnosticsTestsTask IS Stopped"));
                Assert.Equal(2, Count("StartTask(): Timer Started!"));

                // Disabled in the settings: the running task is stopped, and Stop has nothing left.
                TestSettings.WriteConfig(Config(false));
                publisher.Notify();
                orchestrator.Stop();
                Assert.Equal(2, Count("DiagnosticsTestsTask IS Stopped"));
                Assert.Equal(2, Count("StartTask(): Timer Started!"));

                // Broken settings: the errors are logged, and a failed lookup stops the running task.
                TestSettings.WriteConfig(Config(true));
                publisher.Notify();
                TestSettings.WriteConfig(Config(true).Replace("[ \"Diagnostics\" ]", "null"));
                publisher.Notify();
                Assert.Equal(3, Count("DiagnosticsTestsTask IS Stopped"));
                TestSettings.WriteConfig(Config(true).Replace("\"testRunTimer\": 15", "\"testRunTimer\": -5"));
                publisher.Notify();
                Assert.Equal(2, TestSettings.LogMessages().Count(m => m.StartsWith("Error during Notified()")));
            }
            finally
            {
                SignInSession.AccessToken = null;
                orchestrator.Stop();
            }
        }
    }
}
