/*
 * Decides whether the external-app tasks may run and starts or stops them. Load registers the
 * tasks from ExtProvidersConfigLoader, each wrapped with a started flag and keyed by lower-cased
 * name; it must run before Notified for any task to be handled. Each Notified call re-reads the
 * master settings and the user's entitlements and sets the allowed flag. It then restarts every
 * task when allowed, or stops the running ones when not. Start does no work, and Stop stops the
 * running tasks. Notified, Start and Stop all run under one lock.
 */
#region Assemblies
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Enums;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces.Monitor;
using IXVEVO.TouchpointAnalyticsClient.Commons.Helper.Resolver;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Security;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class HPExternalAppOrchestrator : ISubscriber<ProviderConfigResolverPublisher>, IServiceMonitorOrchestrator
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(HPExternalAppOrchestrator));

        private readonly object _opsMutex;
        private readonly ExtProvidersConfigLoader _extAppConfigloader;
        /// <summary>
        /// Set only by Notified; it stays false until the first notification, so Stop does nothing
        /// before then.
        /// </summary>
        private bool _bIsAllowed;
        private readonly ConcurrentDictionary<string, ExtAppProviderTask> _collectionTask;
        public HPExternalAppOrchestrator()
        {
            _opsMutex = new object();
            _extAppConfigloader = new ExtProvidersConfigLoader();
            _collectionTask = new ConcurrentDictionary<string, ExtAppProviderTask>();
        }
        public string Name => nameof(HPExternalAppOrchestrator);

        public bool Load()
        {
            // Only the log line runs under the lock; the registration loop does not.
            lock (_opsMutex)
            {
                LOG.Info("... Loaded HPExternalAppOrchestrator Successfully ...");
            }
            foreach (var extAppTask in _extAppConfigloader.LoadExtAppTasks()?? Enumerable.Empty<IExtAppTask>())
            {
                if (extAppTask != null)
                {
                    string strName = extAppTask.TaskName?.ToLower()?? string.Empty;
                    // A later task with the same lower-cased name replaces an earlier one, and a
                    // null name becomes the empty key.
                    _collectionTask[strName] = 
                    new ExtAppProviderTask() { ExtAppTask = extAppTask };
                }
            }
            return true;
        }
        public void Notified(IPublisher<ProviderConfigResolverPublisher> publisher)
        {
            lock (_opsMutex)
            {
                try
                {
                    bool bIsEnabled = false;
                    // A missing settings node reads as disabled, which keeps every task from
                    // starting.
                    ConfigExtAppProvider configExtAppProvider = _extAppConfigloader.GetExtAppMainConfig("v1");
                    if (configExtAppProvider.Enable == true)
                    {
                        bIsEnabled = true;
                        LOG.Info("HPExternalAppOrchestrator IS enabled for run");
                    }
                    else
                        LOG.Info("HPExternalAppOrchestrator is NOT enabled for run");

                    // Null entitlements become an empty list, which can match nothing, so tasks
                    // are not allowed.
                    List<string> userEntitlements = new JwtTokenInformationHelper().GetEntitlements() ?? new List<string>();
                    List<string> configEntitlements = configExtAppProvider.Entitlements;
                    List<string> sortedUserEntitlements = userEntitlements.SortItems(StringValueCaseTypeEnum.Lower, false).ToList();
                    List<string> sortedConfigEntitlements = configEntitlements.SortItems(StringValueCaseTypeEnum.Lower, false).ToList();

                    // The configured names are lower-cased explicitly before the intersection; one
                    // shared name is enough.
                    var items = sortedUserEntitlements.Intersect(sortedConfigEntitlements.Select(x => x.ToLower()));
                    // Both the master enable flag and at least one shared entitlement are needed.
                    // Example: user entitlements x and y, configured y, and Enable true allow the
                    // tasks.
                    if (items.Count() > 0 && bIsEnabled == true)
                    {
                        _bIsAllowed = true;
                        LOG.Info("HPExternalAppOrchestrator IS available for present entitlement");
                    }
                    else
                    {
                        LOG.Info("HPExternalAppOrchestrator is NOT currently available for present entitlement");
                        _bIsAllowed = false;
                    }
                    var bRet = false;
                    {
                        foreach (var extAppTask in _collectionTask ?? Enumerable.Empty<KeyValuePair<string, ExtAppProviderTask>>())
                        {

                            // A failure in one task is logged so the remaining tasks are still
                            // handled; the flag keeps whatever value it had when the call threw.
                            try
                            {
                                if (_bIsAllowed)
                                {                                    
                                    // A running task is stopped and started again, so every
                                    // notification makes StartTask re-read its settings; for
                                    // example, a changed TestRunTimer takes effect.
                                    if (extAppTask.Value.ProviderStarted == true)
                                    {
                                        extAppTask.Value.ExtAppTask.StopTask(_extAppConfigloader);
                                        extAppTask.Value.ProviderStarted = false;
                                    }
                                    if (extAppTask.Value.ProviderStarted == false)
                                    {
                                        bRet = extAppTask.Value.ExtAppTask.StartTask(_extAppConfigloader);
                                        // A false result, such as from a disabled task, leaves the
                                        // flag false, so later stops skip that task.
                                        extAppTask.Value.ProviderStarted = bRet;
                                    }

                                }
                                else if (extAppTask.Value.ProviderStarted == true)
                                {
                                    // When not allowed, only tasks that did start are stopped.
                                    extAppTask.Value.ExtAppTask.StopTask(_extAppConfigloader);
                                    extAppTask.Value.ProviderStarted = false;
                                }
                            }
                            catch (Exception e)
                            {
                                LOG.Error($"Error during Notified(). Error Message:{e.Message}");
                            }

                        }

                        // Every path through the loop returns here.
                        return;
                    }

                }
                catch (Exception e)
                {
                    // An error before the loop, such as in the entitlement lookup, is logged, and
                    // the running tasks are stopped as if not allowed.
                    LOG.Error($"Error during Notified(). Error Message:{e.Message}");
                    Stop();
                    _bIsAllowed = false;
                    return;
                }
            }            
        }

        /// <summary>
        /// Tasks are started only from Notified, never from here.
        /// </summary>
        public bool Start()
        {
            lock (_opsMutex)
            {
                return true;
            }
        }

        public bool Stop()
        {
            lock (_opsMutex)
            {
                // Tasks are iterated only when the last notification allowed them, because a
                // notification that disallows them already stops the running ones.
                if (_bIsAllowed )
                {
                    foreach (var extAppTask in _collectionTask ?? Enumerable.Empty<KeyValuePair<string, ExtAppProviderTask>>())
                    {

                        try
                        {
                            if (extAppTask.Value.ProviderStarted == true)
                            {
                                extAppTask.Value.ExtAppTask.StopTask(_extAppConfigloader);
                                // Clearing the flag lets a later notification start the task
                                // without calling StopTask first.
                                extAppTask.Value.ProviderStarted = false;
                            }
                            
                        }
                        catch (Exception e)
                        {
                            LOG.Error($"Error during Stop(). Error Message:{e.Message}");
                        }

                    }
                }

            }
            return true;
        }

    }

}
