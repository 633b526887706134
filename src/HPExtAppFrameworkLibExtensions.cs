/*
 * Converts key-value pairs into a ConcurrentDictionary whose string keys compare
 * case-insensitively; the scheduler uses it to return its chosen tests.
 */
#region Assemblies
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
#endregion


namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public static class HPExtAppFrameworkLibExtensions
    {
        public static ConcurrentDictionary<string, T> ToConcurrentDictionary<T>(
                                this IEnumerable<KeyValuePair<string, T>> collection)
        {
            var concurrentCol = new ConcurrentDictionary<string, T>(StringComparer.OrdinalIgnoreCase);

            foreach (var pair in collection)
            {
                // Null, empty and whitespace keys are skipped, and keys that differ only by case
                // collapse into one entry holding the last value seen.
                if (!string.IsNullOrWhiteSpace(pair.Key))
                {
                    concurrentCol[pair.Key] = pair.Value;
                }
            }
            return concurrentCol;
        }        

    }
}
