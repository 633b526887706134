/*
 * Chooses which diagnostic tests to run today and keeps their run history in a JSON cache file.
 * GetListOfTestToRun compares today's cache entries with the daily limit, then takes available
 * tests that have no cache entry at all. Once every available test has an entry, it archives the
 * file, keeps only today's entries and starts again from the first available tests.
 * UpdateSuccessfullTestInCache adds or re-dates entries for the given ids and rewrites the whole
 * file. Each instance captures the test list, limit and path at construction.
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using IXVEVO.TouchpointAnalyticsClient.Commons.Utils;
using System.IO;
using IXVEVO.TouchpointAnalyticsClient.Commons.Test;

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class DiagTestSchedular
    {
        static readonly ILog Log = LogManager.GetLogger(typeof(DiagTestSchedular));
        long TestCountPerDay;
        ConcurrentDictionary<string, PkgModel> AllTests;
        string CacheFilePath;
        ConfigExtAppDiagTests configExtAppDiagTest;
        public DiagTestSchedular(ConfigExtAppDiagTests pConfigExtAppDiagTest, string pCacheFilePath)
        {
            configExtAppDiagTest = pConfigExtAppDiagTest;
            // This is the settings object's own dictionary, not a copy.
            AllTests = configExtAppDiagTest.TestList;
            TestCountPerDay = configExtAppDiagTest.TestRunPerDay;
            CacheFilePath = pCacheFilePath;
        }

        /// <summary>
        /// Provide the list of pkgId to run. Straight up upto Configuredfor the day
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<string, PkgModel> GetListOfTestToRun()
        {
            var listOfTestToRun = new ConcurrentDictionary<string, PkgModel>();
            try
            {
                // When no test is available, an empty result is returned before the cache is read.
                var availableTestsCount = AllTests.Where(x => x.Value.available).Count();
                if (availableTestsCount < 1)
                {
                    Log.Info("No Test Available");
                    return listOfTestToRun;
                }

                List<ExternalTestExecution> testeExecutedCache = ReadCachedData();
                // Only entries with today's local date count toward the limit; runs from earlier
                // days do not.
                int testCompletedToday = testeExecutedCache?.Where(data => data.ExecutionDate.Date == DateTime.Now.Date).Count() ?? 0;
                // Example: limit 2 with one entry dated today leaves 1.
                int testsLeftForToday = (int)TestCountPerDay - testCompletedToday;
                // Example: with 3 available tests all run today, nothing more is picked even if
                // the limit is 5.
                if (testCompletedToday >= AllTests.Where(x => x.Value.available).Count())
                {
                    Log.Info("All Available tests are already executed.");
                    return listOfTestToRun;
                }

                if (testsLeftForToday <= 0)
                {
                    Log.Info($"Max Test limit({TestCountPerDay}) reached. No more tests can run today");
                    return listOfTestToRun;
                }

                // Takes available keys minus every name ever cached, whatever its date, limited to
                // the tests left today, in the dictionary's enumeration order, which
                // ConcurrentDictionary does not define; Except compares names case-sensitively.
                // Example: available A, B and C, cache A and B from earlier days, limit 2, gives
                // C.
                var nextAvailableTests = AllTests?.Where(x => x.Value.available)?.Select(x => x.Key)?.Except(testeExecutedCache?.Select(x => x.Name))?.Take(testsLeftForToday)?.ToList();
                // An empty result means every available test already has a cache entry, so the
                // rotation starts over; continuing the example, the next day the cache holds A, B
                // and C, so it is archived and two available tests are returned.
                if (nextAvailableTests.Count == 0)
                {
                    // Scheduler has reached at the end of the test... now reatart and beign from the top. reset the cache...
                    List<ExternalTestExecution> testeExecutedToday = testeExecutedCache?.Where(test => test.ExecutionDate.Date == DateTime.Now.Date).ToList();
                    ClearCacheData(testeExecutedToday);
                    // ToConcurrentDictionary makes keys compare case-insensitively and drops blank
                    // keys.
                    listOfTestToRun = AllTests.Where(x => x.Value.available).Take(testsLeftForToday).ToConcurrentDictionary();
                    return listOfTestToRun;
                }

                // The chosen keys are mapped back to their PkgModel entries.
                listOfTestToRun = AllTests.Where(x => nextAvailableTests.Contains(x.Key)).ToConcurrentDictionary();
            }
            catch (Exception e)
            {
                // On an error the method returns whatever the result held when the error occurred,
                // usually empty.
                Log.Error("Error in Getting tests to run. Reason:: " + e.Message);
            }
            finally
            {
                // The finally block logs the result on every path, early returns included.
                Log.Info("Tests To Run [" + string.Join(", ", listOfTestToRun.Keys) + "]");
            }

            return listOfTestToRun;
        }

        /// <summary>
        /// Move old cache to file <filename > _<ddmmyyyy>.json, and the cache file is deleted to start a new day from the bottom 
        /// </summary>
        /// <param name="testeExecutedToday"></param>
        private void ClearCacheData(List<ExternalTestExecution> testeExecutedToday)
        {
            try
            {
                FileInfo fi = new FileInfo(CacheFilePath);
                DateTime dt = DateTime.Now.Date;
                // The archive name appends the day, month and year, without zero padding, plus
                // ".json" to the full cache file name, extension included.
                string newFileName = $"{fi.Name}_{dt.Date.Day}_{dt.Date.Month}_{dt.Date.Year}.json";
                // File.Move throws if the archive name already exists or the cache is missing; the
                // catch then logs the error, and today's entries are not carried over.
                File.Move(CacheFilePath, Path.Combine(fi.DirectoryName, newFileName));

                if (fi.Exists)
                {
                    FileSystemUtils.DeleteFile(fi);
                }

                // Now the cache file is delted.. PLease carry over the test that ran today.
                UpdateSuccessfullTestInCache(testeExecutedToday.Select(x => x.Name)?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error("Error in ClearCacheData(). Reason:: " + ex.Message);
            }
        }

        /// <summary>
        /// Read cache. If no CacheFile, return empty list, otherwise deserialize contents
        /// </summary>
        /// <returns></returns>
        private List<ExternalTestExecution> ReadCachedData()
        {
            List<ExternalTestExecution> testeExecutedCache = new List<ExternalTestExecution>();
            try
            {
                // A missing file means no history, so every available test counts as never run.
                if (!File.Exists(CacheFilePath))
                {

                    return testeExecutedCache;
                }
                // The whole file is read and deserialized as one JSON list.
                testeExecutedCache = JsonConvert.DeserializeObject<List<ExternalTestExecution>>(FileSystemUtils.ReadLineWithPermission(new FileInfo(CacheFilePath)));

                return testeExecutedCache;
            }
            catch (Exception ex)
            {

                // On a read or parse error the empty list is returned, so scheduling treats the
                // history as empty.
                Log.Error($"Error In Reading Cache data for external test execution: Cache file path:{CacheFilePath}");
                Log.Error($"Reason:: {ex.Message}");
            }
            return testeExecutedCache;
        }

        /// <summary>
        /// Update by TestIDs, triggers in the end of exceution of tests. . if TestId, exsiting data is updated. otwherwise,
        /// date time is updated from the last cached entry.
        /// </summary>
        /// <param name="testIDs"></param>
        public void UpdateSuccessfullTestInCache(List<string> testIDs)
        {
            try
            {
                // This is a full read, modify and rewrite of the cache file.
                List<ExternalTestExecution> testeExecutedCache = ReadCachedData();

                testIDs?.ForEach(id =>
                {
                    // Names match exactly, and an existing entry is re-dated instead of
                    // duplicated, so this method keeps at most one entry per test.
                    var test = testeExecutedCache.Find(data => data.Name == id);
                    if (test != null)
                    {
                        test.ExecutionDate = DateTime.Now;
                    }
                    else
                    {
                        testeExecutedCache.Add(new ExternalTestExecution() { Name = id, ExecutionDate = DateTime.Now });
                    }
                });

                string newData = JsonConvert.SerializeObject(testeExecutedCache);
                // The whole list is written back, so entries not in the given ids keep their old
                // dates.
                FileSystemUtils.WriteLine(new FileInfo(CacheFilePath), newData, false, false);

            }
            catch (Exception e)
            {
                Log.Error("Error in Updating External Test Cashe. Reason::" + e.Message);
            }
        }
    }
}
