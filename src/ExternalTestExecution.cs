/*
 * One cache record: a test key and when it last ran, with the date stored under "DT" through the
 * client's date converter.
 */
using System;
using IXVEVO.TouchpointAnalyticsClient.Commons.Json;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.HPExtAppFrameworkLibrary
{
    public class ExternalTestExecution
    {
        public ExternalTestExecution() { }
        public string Name { get; set; }

        [JsonConverter(typeof(TouchpointAnalyticsClientDateTimeConverter))]
        [JsonProperty("DT")]
        public DateTime ExecutionDate { get; set; }
    }
}
