/*
 * Settings for all external-app tasks: a master enable flag and the entitlement names that must
 * overlap the user's before any task runs.
 */
#region Assemblies
using System.Collections.Generic;
using Newtonsoft.Json;
#endregion


namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class ConfigExtAppProvider
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("entitlements")]
        public List<string> Entitlements { get; set; } = new List<string>();
    }
}
