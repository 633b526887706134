/*
 * The scheduler's rules over a cache file of its own: the daily limit, all run today, never-run
 * first, unavailable tests, the rotation and its archive, an unreadable cache, and the cache
 * update with its dates read back through the date converter.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary.Tests
{
    public class DiagTestSchedularTests
    {
        private static readonly DateTime Yesterday = DateTime.Now.AddDays(-1);

        private readonly string _cacheFile = Path.Combine(TestSettings.UseDataFolder("{}"), "ExternalAppCache", "diagtestrexecutions.json");

        private static ConfigExtAppDiagTests Config(long perDay, params string[] availableIds)
        {
            var config = new ConfigExtAppDiagTests() { TestRunPerDay = perDay };
            foreach (string id in new[] { "A", "B", "C", "D" })
                config.TestList[id] = new PkgModel() { name = id, available = availableIds.Contains(id) };
            return config;
        }

        private void WriteCache(params (string name, DateTime date)[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_cacheFile));
            File.WriteAllText(_cacheFile, JsonConvert.SerializeObject(entries.Select(e => new ExternalTestExecution() { Name = e.name, ExecutionDate = e.date }).ToList()));
        }

        private List<ExternalTestExecution> ReadCache() => JsonConvert.DeserializeObject<List<ExternalTestExecution>>(File.ReadAllText(_cacheFile));

        private string[] Picked(ConfigExtAppDiagTests config) => new DiagTestSchedular(config, _cacheFile).GetListOfTestToRun().Keys.OrderBy(k => k).ToArray();

        [Fact]
        public void DailyLimitCountsOnlyTodaysEntries()
        {
            WriteCache(("A", Yesterday), ("B", Yesterday));
            Assert.Equal(new[] { "C" }, Picked(Config(1, "A", "B", "C")));

            WriteCache(("A", DateTime.Now));
            Assert.Empty(Picked(Config(1, "A", "B", "C")));
        }

        [Fact]
        public void NothingWhenEveryAvailableTestRanToday()
        {
            WriteCache(("A", DateTime.Now), ("B", DateTime.Now));
            Assert.Empty(Picked(Config(5, "A", "B")));
        }

        [Fact]
        public void NeverRunAvailableTestsComeFirstAndUnavailableNever()
        {
            // D is unavailable and never run; A ran yesterday.
            WriteCache(("A", Yesterday));
            Assert.Equal(new[] { "B", "C" }, Picked(Config(3, "A", "B", "C")));
        }

        [Fact]
        public void RotationArchivesCacheAndCarriesTodaysEntries()
        {
            WriteCache(("A", DateTime.Now), ("B", Yesterday));
            string oldCache = File.ReadAllText(_cacheFile);

            string[] picked = Picked(Config(2, "A", "B"));

            DateTime today = DateTime.Now.Date;
            string archive = Path.Combine(Path.GetDirectoryName(_cacheFile), $"diagtestrexecutions.json_{today.Day}_{today.Month}_{today.Year}.json");
            Assert.Equal(oldCache, File.ReadAllText(archive));
            Assert.Equal(new[] { "A" }, ReadCache().Select(e => e.Name));
            Assert.Single(picked);
            Assert.DoesNotContain("C", picked);
        }

        [Fact]
        public void UnreadableCacheCountsAsEmpty()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_cacheFile));
            File.WriteAllText(_cacheFile, "not json");
            Assert.Single(Picked(Config(1, "A", "B")));
        }

        [Fact]
        public void UpdateRedatesAddsAndKeepsEntries()
        {
            DateTime kept = new DateTime(2026, 12, 20, 10, 30, 15, 123).AddTicks(4567);
            WriteCache(("A", Yesterday), ("B", kept));

            new DiagTestSchedular(Config(1, "A", "B", "C"), _cacheFile).UpdateSuccessfullTestInCache(new List<string>() { "A", "C" });

            Dictionary<string, DateTime> cache = ReadCache().ToDictionary(e => e.Name, e => e.ExecutionDate);
            Assert.Equal(new[] { "A", "B", "C" }, cache.Keys.OrderBy(k => k));
            Assert.Equal(DateTime.Now.Date, cache["A"].Date);
            Assert.Equal(DateTime.Now.Date, cache["C"].Date);
            Assert.Equal(kept, cache["B"]);
        }

        [Fact]
        public void ToConcurrentDictionaryIgnoresCaseAndDropsBlankKeys()
        {
            var pairs = new[] { KeyValuePair.Create("a", 1), KeyValuePair.Create("A", 2), KeyValuePair.Create(" ", 3), KeyValuePair.Create<string, int>(null, 4) };

            var result = pairs.ToConcurrentDictionary();

            Assert.Single(result);
            Assert.Equal(2, result["a"]);
        }
    }
}
