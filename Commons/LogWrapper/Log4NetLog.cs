/*
 * ILog over a log4net logger; the host configures log4net.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    internal class Log4NetLog : ILog
    {
        private readonly log4net.ILog _log;

        public Log4NetLog(log4net.ILog log)
        {
            _log = log;
        }

        public void Info(object message) => _log.Info(message);
        public void InfoFormat(string format, params object[] args) => _log.InfoFormat(format, args);
        public void Error(object message) => _log.Error(message);
    }
}
