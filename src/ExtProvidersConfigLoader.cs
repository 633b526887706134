/*
 * Gives the orchestrator its task list and reads the three settings nodes. Each getter builds a
 * node path from a fixed prefix and the version, converts that node to the matching settings
 * class, and returns a new default object when the node is missing. A caller therefore never
 * receives null, and a missing node reads as disabled.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Configuration;
#endregion


namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class ExtProvidersConfigLoader
    {
        /// <summary>
        /// The configuration singleton is fetched lazily, on the first use of Value.
        /// </summary>
        private static readonly LazyFunc<TaConfigurationFile> _taConfig = new LazyFunc<TaConfigurationFile>(() => TaConfigurationFile.Instance);

        public ExtProvidersConfigLoader() { }

        /// <summary>
        /// Returns a new list holding one DiagnosticsTestsTask; StartlinerTask is not included, so
        /// the orchestrator never runs it.
        /// </summary>
        public IEnumerable<IExtAppTask> LoadExtAppTasks()
        {
            var providersList = new List<IExtAppTask>()
            {                
                new DiagnosticsTestsTask(),
            };
            return providersList;
        }

        public ConfigExtAppProvider GetExtAppMainConfig(string version = "v1")
        {
            String sNode = "externalProviders." + version;
            // With the default version this reads the node "externalProviders.v1".
            var ret = _taConfig.Value.ReadObject(sNode)?.ConvertFromObject<ConfigExtAppProvider>(true);
            if (ret == null)
                ret = new ConfigExtAppProvider();
            return ret;
        }

        public ConfigExtAppDiagTests GetExtAppDiagTestsConfig(string version = "v1")
        {
            String sNode = "externalProviders.TaExtAppDiagTestsSupport." + version;
            // With the default version this reads "externalProviders.TaExtAppDiagTestsSupport.v1";
            // a default object has Enable false and the default timer and limit.
            var ret = _taConfig.Value.ReadObject(sNode)?.ConvertFromObject<ConfigExtAppDiagTests>(true);
            if (ret == null)
                ret = new ConfigExtAppDiagTests();
            return ret;
        }

        public ConfigExtAppStarliner GetExtAppStarlinerConfig(string version = "v1")
        {
            String sNode = "externalProviders.TaExtAppStarlinerSupport." + version;
            // With the default version this reads "externalProviders.TaExtAppStarlinerSupport.v1".
            var ret = _taConfig.Value.ReadObject(sNode)?.ConvertFromObject<ConfigExtAppStarliner>(true);
            if (ret == null)
                ret = new ConfigExtAppStarliner();
            return ret;
        }
    }
}
