// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser) over
// the game service: the local user signs in whenever asked, and reported progress is printed and
// acknowledged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("Social: local user signed in");
				callback(true);
			}
		}

		public static ILocalUser localUser { get; private set; } = new LocalUser();

		/// <summary>Host side: signs the local user out, for a fresh session.</summary>
		internal static void Reset() { localUser = new LocalUser(); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: progress " + progress + " reported for " + achievementID);
			callback(true);
		}
	}
}
