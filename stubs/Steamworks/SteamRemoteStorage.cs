// Stand-in for Steamworks.NET (SteamRemoteStorage): the cloud files are kept in memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamRemoteStorage
	{
		static readonly Dictionary<string, byte[]> s_Files = new Dictionary<string, byte[]>();

		// The file is stored at once; the RemoteStorageFileWriteAsyncComplete_t result is delivered
		// by the next SteamAPI.RunCallbacks().
		public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData)
		{
			byte[] copy = new byte[cubData];
			Array.Copy(pvData, copy, (int)cubData);
			s_Files[pchFile] = copy;
			return SteamAPI.Finish(new RemoteStorageFileWriteAsyncComplete_t { m_eResult = EResult.k_EResultOK });
		}

		public static bool FileExists(string pchFile)
		{
			return s_Files.ContainsKey(pchFile);
		}

		public static bool FileDelete(string pchFile)
		{
			return s_Files.Remove(pchFile);
		}

		public static int GetFileSize(string pchFile)
		{
			byte[] data;
			return s_Files.TryGetValue(pchFile, out data) ? data.Length : 0;
		}

		// Returns the number of bytes copied (0 for a missing file).
		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			byte[] data;
			if (!s_Files.TryGetValue(pchFile, out data))
				return 0;
			int count = Math.Min(Math.Min(cubDataToRead, data.Length), pvData.Length);
			Array.Copy(data, pvData, count);
			return count;
		}

		internal static void Reset()
		{
			s_Files.Clear();
		}
	}
}
