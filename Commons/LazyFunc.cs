/*
 * A lazily computed value: the function given at construction runs once, on the first use of
 * Value, and its result is kept.
 */
#region Assemblies
using System;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    public class LazyFunc<T> : Lazy<T>
    {
        public LazyFunc(Func<T> valueFactory) : base(valueFactory)
        {
        }
    }
}
