/*
 * Publishes a change of the provider settings: Notify calls Notified(this) on every subscriber,
 * in the order they subscribed.
 */
#region Assemblies
using System.Collections.Generic;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Helper.Resolver
{
    public class ProviderConfigResolverPublisher : IPublisher<ProviderConfigResolverPublisher>
    {
        private readonly List<ISubscriber<ProviderConfigResolverPublisher>> _subscribers = new List<ISubscriber<ProviderConfigResolverPublisher>>();

        public void Subscribe(ISubscriber<ProviderConfigResolverPublisher> subscriber)
        {
            lock (_subscribers)
            {
                _subscribers.Add(subscriber);
            }
        }

        public void Notify()
        {
            List<ISubscriber<ProviderConfigResolverPublisher>> subscribers;
            lock (_subscribers)
            {
                subscribers = new List<ISubscriber<ProviderConfigResolverPublisher>>(_subscribers);
            }
            subscribers.ForEach(subscriber => subscriber.Notified(this));
        }
    }
}
