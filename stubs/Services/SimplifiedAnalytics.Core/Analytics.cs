// Stand-in for SimplifiedAnalytics.Core (the analytics service client): instead of posting to the endpoint,
// AnalyticsManager appends each event as one JSON line (its type name, then its public fields and properties)
// to analytics.jsonl in Application.persistentDataPath, so a run can be checked.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace SimplifiedAnalytics.Core
{
    public abstract class AnalyticsEvent
    {
        public string Name { get; private set; }

        public void SetName(string name) => Name = name;

        public override string ToString() => ToJson();

        internal string ToJson()
        {
            var json = JObject.FromObject(this);
            json.AddFirst(new JProperty("Type", GetType().Name));
            return json.ToString(Formatting.None);
        }
    }

    public class AnalyticsManager
    {
        public const string FileName = "analytics.jsonl";

        // Timeout, retries and endpoint belong to the network client, which this stand-in does not have.
        public AnalyticsManager(int timeout, int retryAmount, string endPointUrl) { }

        public void SendEvent(AnalyticsEvent analyticsEvent)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, FileName), analyticsEvent.ToJson() + "\n");
        }
    }
}
