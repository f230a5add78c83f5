// Stand-in for Steamworks.NET's SteamAPI, SteamClient, SteamApps, Packsize and DllCheck: a running Steam client.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		private static ulong s_LastCall;
		// Results of asynchronous calls, delivered on the next RunCallbacks, and the CallResults awaiting them.
		private static readonly List<KeyValuePair<ulong, object>> s_Results = new List<KeyValuePair<ulong, object>>();
		internal static readonly Dictionary<ulong, Action<object>> s_Waiting = new Dictionary<ulong, Action<object>>();

		// The game is never started by Steam here, so any real app id asks for a relaunch through Steam.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			return unOwnAppID.m_AppId != AppId_t.Invalid.m_AppId;
		}

		public static bool Init()
		{
			return true;
		}

		public static void Shutdown()
		{
			s_Results.Clear();
			s_Waiting.Clear();
		}

		public static void RunCallbacks()
		{
			List<KeyValuePair<ulong, object>> results = new List<KeyValuePair<ulong, object>>(s_Results);
			s_Results.Clear();
			foreach (KeyValuePair<ulong, object> r in results)
			{
				if (s_Waiting.Remove(r.Key, out Action<object> deliver))
				{
					deliver(r.Value);
				}
			}
		}

		internal static SteamAPICall_t NewCall(object result)
		{
			SteamAPICall_t call = new SteamAPICall_t(++s_LastCall);
			if (result != null)
			{
				s_Results.Add(new KeyValuePair<ulong, object>(call.m_SteamAPICall, result));
			}
			return call;
		}
	}

	public static class SteamClient
	{
		private static SteamAPIWarningMessageHook_t s_WarningHook;

		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
		{
			s_WarningHook = pFunction;
		}
	}

	public static class SteamApps
	{
		/// <summary>The Steam game language, from the STEAM_LANGUAGE environment variable; "english" by default.</summary>
		public static string GetCurrentGameLanguage()
		{
			string language = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
			return string.IsNullOrEmpty(language) ? "english" : language;
		}
	}

	public static class Packsize
	{
		public static bool Test()
		{
			return true;
		}
	}

	public static class DllCheck
	{
		public static bool Test()
		{
			return true;
		}
	}
}
