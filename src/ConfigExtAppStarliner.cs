/*
 * Settings node holding only the enable flag that StartlinerTask checks.
 */
#region Assemblies
using Newtonsoft.Json;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class ConfigExtAppStarliner
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }
    }
}
