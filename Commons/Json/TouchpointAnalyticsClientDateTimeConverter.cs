/*
 * Writes and reads dates in one fixed round-trip format, local date and time to the tick without a
 * zone, so a value reads back as the one written.
 */
#region Assemblies
using System.Globalization;
using Newtonsoft.Json.Converters;
#endregion

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Json
{
    public class TouchpointAnalyticsClientDateTimeConverter : IsoDateTimeConverter
    {
        public TouchpointAnalyticsClientDateTimeConverter()
        {
            DateTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff";
            Culture = CultureInfo.InvariantCulture;
        }
    }
}
