/*
 * Extension methods shared by the client's libraries: converting a configuration node to a
 * settings class through Newtonsoft.Json, and putting strings in one case and sorting them.
 */
#region Assemblies
using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons.Enums;
using Newtonsoft.Json.Linq;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    public static class CommonsExtensions
    {
        /// <summary>
        /// Converts a node, such as the JToken that ReadObject returns, to T so that its
        /// [JsonProperty] names apply. With bDefaultOnError a node that cannot be converted gives
        /// default(T); otherwise the error is thrown.
        /// </summary>
        public static T ConvertFromObject<T>(this object node, bool bDefaultOnError)
        {
            try
            {
                JToken token = node as JToken ?? JToken.FromObject(node);
                return token.ToObject<T>();
            }
            catch (Exception)
            {
                if (!bDefaultOnError)
                    throw;
                return default(T);
            }
        }

        /// <summary>
        /// Each item in the given case, sorted ordinally, ascending unless descending is true.
        /// </summary>
        public static IEnumerable<string> SortItems(this IEnumerable<string> items, StringValueCaseTypeEnum caseType, bool descending)
        {
            var cased = items.Select(item => caseType == StringValueCaseTypeEnum.Lower ? item?.ToLower() : item);
            return descending ? cased.OrderByDescending(item => item, StringComparer.Ordinal)
                              : cased.OrderBy(item => item, StringComparer.Ordinal);
        }
    }
}
