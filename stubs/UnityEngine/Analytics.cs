// Stand-in for the Unity engine, written from this project's calls: Unity's analytics service as a plain
// record of the custom events and transactions sent, which a host or a test reads.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public class AnalyticsEvent
    {
        public string name;
        public IDictionary<string, object> data;
        public override string ToString() => name + " {" + string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }

    public class AnalyticsTransaction
    {
        public string productId;
        public decimal amount;
        public string currency, receipt, signature;
        public override string ToString() => productId + " " + amount + " " + currency;
    }

    public static class Analytics
    {
        public static readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();
        public static readonly List<AnalyticsTransaction> transactions = new List<AnalyticsTransaction>();

        internal static void Clear() { events.Clear(); transactions.Clear(); }

        /// <summary>
        /// Always returns Ok and keeps the event in memory, where Unity's service sends it and can
        /// return other results, such as when an event has too many parameters.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var e = new AnalyticsEvent { name = customEventName, data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>()) };
            events.Add(e);
            Debug.Log("Analytics event: " + e);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            var t = new AnalyticsTransaction { productId = productId, amount = amount, currency = currency, receipt = receiptPurchaseData, signature = signature };
            transactions.Add(t);
            Debug.Log("Analytics transaction: " + t);
            return AnalyticsResult.Ok;
        }
    }
}
