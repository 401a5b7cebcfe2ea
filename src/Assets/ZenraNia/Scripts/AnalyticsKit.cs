/*
 * A thin wrapper over Unity Analytics. The one-argument Post sends an empty data dictionary, and
 * PostTransaction always reports its price in USD with no receipt data.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
namespace ZenraNia
{
    public class AnalyticsKit : MonoBehaviour
    {
        public void Post (string eventName)
        {
            Analytics.CustomEvent(eventName, new Dictionary<string, object>());
        }


        public void Post (string eventName, Dictionary<string, object> eventData)
        {
            Analytics.CustomEvent(eventName, eventData);
        }

        public void PostTransaction ( string productId, decimal price)
        {
            Analytics.Transaction(productId, price, "USD", null, null);
        }

        
    }
}
