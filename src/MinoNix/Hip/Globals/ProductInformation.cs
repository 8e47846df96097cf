using System;

namespace MinoNix.Hip.Globals
{
	/// <summary>
	/// Names and version of the product, shared by the service, the GUI and the installer.
	/// </summary>
	public static class ProductInformation
	{
		/// <summary>
		/// Also the AssemblyVersion of the strong-named assemblies (build/AssemblyVersion.cs).
		/// </summary>
		public const string FullVersion = "2.0.0.0";

		public static readonly Version Version = new Version(FullVersion);

		public static readonly string MajorMinorVersion = string.Format("{0}.{1}", Version.Major, Version.Minor);

		public const bool IsRtm = false;

		public static readonly DateTime BetaValidUntil = new DateTime(2006, 12, 31, 23, 59, 59);

		public const string ShortProductName = "MinoNix HIP Workstation";

		public static readonly string ShortProductNameAndMajorMinorVersion = string.Format("{0} {1}", ShortProductName, MajorMinorVersion);

		public static readonly string FrontendTitle = ShortProductNameAndMajorMinorVersion;

		public static readonly string DesktopTitle = "HIP Workstation";

		public const string HelpFileName = "HipWorkstation.chm";

		/// <summary>
		/// Days a fresh install runs before it must be registered.
		/// </summary>
		public const int TrialDays = 30;
	}
}
