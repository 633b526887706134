/*
 * A subscriber that a publisher calls back when it notifies.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    public interface ISubscriber<T>
    {
        void Notified(IPublisher<T> publisher);
    }
}
