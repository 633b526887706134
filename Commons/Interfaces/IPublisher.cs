/*
 * A publisher that keeps subscribers and calls each of them on Notify.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    public interface IPublisher<T>
    {
        void Subscribe(ISubscriber<T> subscriber);
        void Notify();
    }
}
