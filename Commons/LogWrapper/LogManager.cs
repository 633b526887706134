/*
 * Hands out the logger for a type: log4net's logger of that type, wrapped as ILog.
 */
#region Assemblies
using System;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public static class LogManager
    {
        public static ILog GetLogger(Type type)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(type));
        }
    }
}
