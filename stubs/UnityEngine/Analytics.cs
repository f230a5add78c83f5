// Stand-in for the Unity Cloud Analytics plugin (UnityEngine.Cloud.Analytics): records the events it is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
	public enum AnalyticsResult
	{
		Ok = 0, NotInitialized = 1, AnalyticsDisabled = 2, TooManyItems = 3, SizeLimitReached = 4, TooManyRequests = 5,
		InvalidData = 6, UnsupportedPlatform = 7
	}

	public static class UnityAnalytics
	{
		private static bool s_Started;

		/// <summary>
		/// appId is ignored and Ok is always returned; the plugin uses the id to start its service
		/// session.
		/// </summary>
		public static AnalyticsResult StartSDK(string appId)
		{
			s_Started = true;
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (!s_Started)
			{
				return AnalyticsResult.NotInitialized;
			}
			string values = eventData == null ? "" : string.Join(",", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			Host.Records.Add(("analytics " + customEventName + " " + values).TrimEnd());
			return AnalyticsResult.Ok;
		}
	}
}
