/*
 * Runs the diagnostics scheduler on a timer. StartTask checks the diagnostics enable flag, then
 * stores the settings and the cache file path in fields and starts a timer. The timer callback
 * reads those fields on each tick, builds a fresh DiagTestSchedular, logs the tests it picks and,
 * when a testing switch allows, records them in the cache as run. StopTask stops the timer.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons.Test;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Properties;
using IXVEVO.TouchpointAnalyticsClient.Commons.Utils;

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class DiagnosticsTestsTask : IExtAppTask
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(DiagnosticsTestsTask));
        TimerActionUtils _stateTimer;
        ConfigExtAppDiagTests configExtAppDiagTests;
        string CacheFilePath;

        public TASK_TYPE TaskType { get; set; } = TASK_TYPE.PROVIDER;
        public string TaskName { get; set; } = "DiagnosticsTests";

        public bool StartTask(ExtProvidersConfigLoader pExtAppConfigloader)
        {
            LOG.Info("StartTask(): Start");
            bool bRet = true;
            ConfigExtAppDiagTests configExtAppDiagTestsLocal = pExtAppConfigloader.GetExtAppDiagTestsConfig("v1");
            // Returning false without creating a timer leaves the orchestrator's started flag
            // false for this task.
            if (configExtAppDiagTestsLocal.Enable == false)
            {
                LOG.Info("ExtAppDiagTests is NOT enabled for run");
                bRet = false;
                return bRet;
            }
            else
                LOG.Info("ExtAppDiagTests IS enabled for run");

            string strTestExternalConfigurstion = configExtAppDiagTestsLocal.ToString() + "\n" + configExtAppDiagTestsLocal.TestList.ToString();
            LOG.InfoFormat("Diagnostics Test Configuration = {0} ", strTestExternalConfigurstion);
            // The cache file sits under the common data folder, so every tick reads and writes the
            // same history.
            CacheFilePath = TouchpointAnalyticsClientConstants.CommonDataFolderPath + @"\ExternalAppCache\diagtestrexecutions.json";

            configExtAppDiagTests = configExtAppDiagTestsLocal;
            // The timer is given a one-minute due time and an interval of TestRunTimer minutes, 15
            // unless configured.
            TimeSpan dueTime = TimeSpan.FromMinutes(1);
            TimeSpan interval = TimeSpan.FromMinutes(configExtAppDiagTestsLocal.TestRunTimer);
            // Each successful start replaces the timer field, which is why the orchestrator calls
            // StopTask before restarting a running task.
            _stateTimer = new TimerActionUtils(dueTime, interval, OnTimerScheduleTest, null);

            _stateTimer.Start();
            LOG.Info("StartTask(): Timer Started!");
            LOG.Info($"Set up a OnTimerScheduleTest that triggers in every {configExtAppDiagTestsLocal.TestRunTimer} minutes.");
            LOG.Info("StartTask(): End");
            return bRet;
        }

        public bool StopTask(ExtProvidersConfigLoader pExtAppConfigloader)
        {
            LOG.Info("StopTask(): Begin");
            bool bRet = true;
            // The timer is null when StartTask never got past the enable check; the method still
            // returns true.
            if (_stateTimer != null)
            {
                _stateTimer.Stop();
                LOG.Info("DiagnosticsTestsTask IS Stopped");
            }
            else
                LOG.Info("ExtAppDiagTests WAS NOT enabled for run");

            LOG.Info("StopTask(): End");
            return bRet;
        }

        private void OnTimerScheduleTest()
        {
            LOG.Info("OnTimerScheduleTest(): Begin");
            try
            {
                LOG.Info("OnTimerScheduleTest(): IS RUNNING. LIVE.");

                // A new scheduler is built on every tick, so the cache file is re-read each time
                // and the settings stored by the last StartTask are used.
                DiagTestSchedular diagTestSchedular = new DiagTestSchedular(configExtAppDiagTests, CacheFilePath);
                ConcurrentDictionary<string, PkgModel> upcomingTests = diagTestSchedular.GetListOfTestToRun();
                string testIds = string.Join(", ", upcomingTests.Keys);
                LOG.Info($"Scheduled Tests => {testIds}");
                // Only when this switch is on are the picked tests written to the cache; with it
                // off, the cache never changes and later ticks pick the same tests.
                if (TestingProperties.Instance.TestWriteDiagTestCacheEnable)
                {
                    if (upcomingTests.Keys.Count > 0)
                    {
                        diagTestSchedular.UpdateSuccessfullTestInCache(upcomingTests.Keys?.ToList());
                    }

                }

            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown out of the callback.
                LOG.Error($"Error during OnTimerScheduleTest(). Error Message:{e.Message}");
            }
            LOG.Info("OnTimerScheduleTest(): End.");

        }
    }
}
