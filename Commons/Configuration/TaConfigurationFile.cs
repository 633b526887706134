/*
 * The client's settings file, TaConfiguration.json in the common data folder. ReadObject reads the
 * file on every call and returns the JSON at a dotted path, or null when the file or the node is
 * missing or the file does not parse.
 */
#region Assemblies
using System;
using System.IO;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Properties;
using IXVEVO.TouchpointAnalyticsClient.Commons.Utils;
using Newtonsoft.Json.Linq;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Configuration
{
    public class TaConfigurationFile
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(TaConfigurationFile));

        public static TaConfigurationFile Instance { get; } = new TaConfigurationFile();

        private TaConfigurationFile() { }

        public object ReadObject(string node)
        {
            FileInfo file = new FileInfo(Path.Combine(TouchpointAnalyticsClientConstants.CommonDataFolderPath, "TaConfiguration.json"));
            if (!file.Exists)
                return null;
            try
            {
                return JObject.Parse(FileSystemUtils.ReadLineWithPermission(file)).SelectToken(node);
            }
            catch (Exception ex)
            {
                LOG.Error($"Error in reading {file.FullName}. Reason:: {ex.Message}");
                return null;
            }
        }
    }
}
