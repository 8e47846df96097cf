using System;

namespace MinoNix.Hip.Globals
{
	/// <summary>
	/// The answer to one intercepted request, as decided by the rules or by the user.
	/// </summary>
	[Serializable]
	public struct DotNetUsermodeResponse
	{
		public bool Allow;
		public bool RememberAnswer;
		public bool ApplyToAllForHost;
		public bool ApplyToAllForSubject;
	}
}
