/*
 * Test helpers: points TA_COMMON_DATA_FOLDER at a fresh folder holding the given
 * TaConfiguration.json, captures log4net messages in a MemoryAppender, and builds a test-only
 * access token carrying entitlements. The settings are process-wide, so tests run one at a time.
 */
#region Assemblies
using System;
using System.IO;
using System.Linq;
using System.Text;
using log4net.Appender;
using log4net.Config;
using Xunit;
#endregion

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary.Tests
{
    public static class TestSettings
    {
        private static readonly Lazy<MemoryAppender> _appender = new Lazy<MemoryAppender>(() =>
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(TestSettings).Assembly), appender);
            return appender;
        });

        public static string UseDataFolder(string configJson)
        {
            string folder = Path.Combine(Path.GetTempPath(), "ta-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("TA_COMMON_DATA_FOLDER", folder);
            WriteConfig(configJson);
            return folder;
        }

        public static void WriteConfig(string configJson)
        {
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("TA_COMMON_DATA_FOLDER"), "TaConfiguration.json"), configJson);
        }

        public static void ClearLog() => _appender.Value.Clear();

        public static string[] LogMessages() => _appender.Value.GetEvents().Select(e => e.RenderedMessage).ToArray();

        public static string Token(params string[] entitlements)
        {
            string payload = "{\"entitlements\":[" + string.Join(",", entitlements.Select(e => "\"" + e + "\"")) + "]}";
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            return "eyJhbGciOiJub25lIn0." + encoded + ".";
        }
    }
}
