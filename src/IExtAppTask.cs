/*
 * Contract the orchestrator uses to start and stop each external-app task.
 */
namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public interface IExtAppTask
    {
        TASK_TYPE TaskType { get; set; }
        string TaskName { get; set; }
        /// <summary>
        /// The orchestrator stores the result as the task's started flag.
        /// </summary>
        bool StartTask(ExtProvidersConfigLoader pExtAppConfigloader);
        bool StopTask(ExtProvidersConfigLoader pExtAppConfigloader);
    }

    public enum TASK_TYPE
    {
        NONE = 0,
        PROVIDER = 1,
        MONITOR = 2,
        EVENTMONITOR = 3
    }
}
