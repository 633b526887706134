/*
 * Pairs a task with the orchestrator's flag for whether it started.
 */
namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    internal class ExtAppProviderTask
    {
        public bool ProviderStarted { get; set; }
        public IExtAppTask ExtAppTask { get; set; }
    }
}
