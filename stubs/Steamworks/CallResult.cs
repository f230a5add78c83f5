// Stand-in for Steamworks.NET's CallResult<T>: its delegate gets the call's result on SteamAPI.RunCallbacks.
namespace Steamworks
{
	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private APIDispatchDelegate m_Func;
		private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		public CallResult(APIDispatchDelegate func = null)
		{
			m_Func = func;
		}

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				m_Func = func;
			}
			// A result still awaited for an earlier call is no longer wanted.
			SteamAPI.s_Waiting.Remove(m_hAPICall.m_SteamAPICall);
			m_hAPICall = hAPICall;
			if (hAPICall.m_SteamAPICall != SteamAPICall_t.Invalid.m_SteamAPICall)
			{
				SteamAPI.s_Waiting[hAPICall.m_SteamAPICall] = result =>
				{
					m_hAPICall = SteamAPICall_t.Invalid;
					if (m_Func != null)
					{
						m_Func((T)result, false);
					}
				};
			}
		}
	}
}
