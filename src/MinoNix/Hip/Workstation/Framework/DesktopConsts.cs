using System;

namespace MinoNix.Hip.Workstation.Framework
{
	public static class DesktopConsts
	{
		/// <summary>
		/// Normal detects and prompts, Fingerprint saves what it sees as allowed rules, AllowAll
		/// lets everything pass and saves nothing.
		/// </summary>
		[Serializable]
		public enum AntiHookRunningModes
		{
			Normal,
			Fingerprint,
			AllowAll
		}

		/// <summary>
		/// What happens to a new event: Advanced prompts, HighSecurity blocks,
		/// LowRiskFriendlyEnvironment allows.
		/// </summary>
		[Serializable]
		public enum AntiHookSecurityModes
		{
			Advanced,
			HighSecurity,
			LowRiskFriendlyEnvironment
		}
	}
}
