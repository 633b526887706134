/*
 * Task with only a configuration check and no work. StartTask returns the enable flag of the
 * starliner settings node, and StopTask only logs and returns true. It has no timer or state.
 */
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;


namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class StartlinerTask : IExtAppTask
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(StartlinerTask));

        public TASK_TYPE TaskType { get; set; } = TASK_TYPE.EVENTMONITOR;
        public string TaskName { get; set; } = "DiagnosticsTests";
        public bool StartTask(ExtProvidersConfigLoader pExtAppConfigloader)
        {
            bool bRet = true;
            // A missing settings node yields a default object with Enable false, so StartTask
            // returns false.
            ConfigExtAppStarliner configExtAppStarliner = pExtAppConfigloader.GetExtAppStarlinerConfig("v1");
            if (configExtAppStarliner.Enable == false)
            {
                LOG.Info("ExtAppStarliner is NOT enabled for run");
                bRet = false;
                return bRet;
            }
            else
                LOG.Info("ExtAppStarliner IS enabled for run");
            return bRet;
        }

        public bool StopTask(ExtProvidersConfigLoader pExtAppConfigloader)
        {
            bool bRet = true;            
            LOG.Info("ExtAppStarliner IS Stopped");
            return bRet;
        }
    }
}
