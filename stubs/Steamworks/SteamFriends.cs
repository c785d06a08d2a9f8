// Stand-in for Steamworks.NET (SteamFriends and SteamUtils): fixed placeholder answers.
namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return "Player";
		}
	}

	public static class SteamUtils
	{
		// 480 is Steam's public test app id; no real app id is known to the stand-in.
		public static AppId_t GetAppID()
		{
			return new AppId_t(480);
		}
	}
}
