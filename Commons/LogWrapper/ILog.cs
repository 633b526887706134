/*
 * The logger the client's libraries write to.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public interface ILog
    {
        void Info(object message);
        void InfoFormat(string format, params object[] args);
        void Error(object message);
    }
}
