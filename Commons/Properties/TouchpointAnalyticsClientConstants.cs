/*
 * Constants of the client. CommonDataFolderPath is read on each use: the folder in the
 * TA_COMMON_DATA_FOLDER variable when it is set, else TouchpointAnalyticsClient under the common
 * application data folder.
 */
#region Assemblies
using System;
using System.IO;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Properties
{
    public static class TouchpointAnalyticsClientConstants
    {
        public static string CommonDataFolderPath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("TA_COMMON_DATA_FOLDER");
                if (!string.IsNullOrEmpty(folder))
                    return folder;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TouchpointAnalyticsClient");
            }
        }
    }
}
