/*
 * Contract the monitoring service uses to load, start and stop an orchestrator.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces.Monitor
{
    public interface IServiceMonitorOrchestrator
    {
        string Name { get; }
        bool Load();
        bool Start();
        bool Stop();
    }
}
