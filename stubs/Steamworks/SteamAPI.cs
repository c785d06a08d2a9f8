// Stand-in for Steamworks.NET (SteamAPI, call handles and CallResult): nothing is sent anywhere.
// An asynchronous call finishes at once; its result waits for the next SteamAPI.RunCallbacks().
using System.Collections.Generic;

namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
	}

	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value)
		{
			m_SteamAPICall = value;
		}
	}

	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}

		public override string ToString()
		{
			return m_AppId.ToString();
		}
	}

	public struct RemoteStorageFileWriteAsyncComplete_t
	{
		public const int k_iCallback = 1331;
		public EResult m_eResult;
	}

	interface IPendingCallResult
	{
		ulong Handle { get; }
		void Dispatch(object result);
	}

	public sealed class CallResult<T> : IPendingCallResult
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;
		ulong m_hAPICall;

		CallResult(APIDispatchDelegate func)
		{
			m_Func = func;
		}

		public static CallResult<T> Create(APIDispatchDelegate func = null)
		{
			return new CallResult<T>(func);
		}

		// Waits for the given call; a later Set replaces the call waited for.
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
				m_Func = func;
			m_hAPICall = hAPICall.m_SteamAPICall;
			SteamAPI.Watch(this);
		}

		ulong IPendingCallResult.Handle => m_hAPICall;

		void IPendingCallResult.Dispatch(object result)
		{
			m_hAPICall = 0;
			m_Func?.Invoke((T)result, false);
		}
	}

	public static class SteamAPI
	{
		static ulong s_LastCall;
		static readonly Dictionary<ulong, object> s_Results = new Dictionary<ulong, object>();
		static readonly List<IPendingCallResult> s_Waiting = new List<IPendingCallResult>();

		public static bool Init()
		{
			return true;
		}

		// Hands every finished call's result to the CallResult set on it.
		public static void RunCallbacks()
		{
			foreach (IPendingCallResult waiting in s_Waiting.ToArray())
			{
				object result;
				if (s_Results.Remove(waiting.Handle, out result))
				{
					s_Waiting.Remove(waiting);
					waiting.Dispatch(result);
				}
			}
		}

		internal static SteamAPICall_t Finish(object result)
		{
			s_LastCall++;
			s_Results[s_LastCall] = result;
			return new SteamAPICall_t(s_LastCall);
		}

		internal static void Watch(IPendingCallResult callResult)
		{
			if (!s_Waiting.Contains(callResult))
				s_Waiting.Add(callResult);
		}

		internal static void Reset()
		{
			s_LastCall = 0;
			s_Results.Clear();
			s_Waiting.Clear();
		}
	}
}
