// Stand-in for Unity's WWW and WWWForm web requests, which the game uses only to ask the licence
// server: nothing is sent anywhere; every request completes at once, without error, and the server's
// reply is always a refusal.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private const string RefusedReply = "refused";

		public WWW(string url)
		{
		}

		public WWW(string url, WWWForm form)
		{
		}

		public string error
		{
			get { return null; }
		}

		public string text
		{
			get { return RefusedReply; }
		}

		public override bool keepWaiting
		{
			get { return false; }
		}
	}

	public class WWWForm
	{
		public void AddField(string fieldName, string value)
		{
		}
	}
}
