/*
 * The short host that does the monitoring service's part: it logs to the console, loads the
 * orchestrator, subscribes it to the settings publisher, notifies once, and stops it when Enter
 * is pressed or the input ends.
 */
#region Assemblies
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons.Helper.Resolver;
using IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary;
using log4net.Config;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Example
{
    public static class Program
    {
        public static void Main()
        {
            BasicConfigurator.Configure();

            var publisher = new ProviderConfigResolverPublisher();
            var orchestrator = new HPExternalAppOrchestrator();
            orchestrator.Load();
            publisher.Subscribe(orchestrator);
            orchestrator.Start();

            publisher.Notify();

            Console.WriteLine($"{orchestrator.Name} is running; press Enter to stop.");
            Console.ReadLine();
            orchestrator.Stop();
            Console.WriteLine($"{orchestrator.Name} stopped.");
        }
    }
}
