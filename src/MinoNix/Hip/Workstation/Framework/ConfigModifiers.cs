namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
	/// This enumeration types the 3 instances of the 
	/// Workstation Framework that can issue change requests
	/// or receive change requests.
	/// </summary>
	public enum ConfigModifiers : int
	{
		/// <summary>
		/// This instance is the Service instance
		/// </summary>
		Service,
		/// <summary>
		/// This instance is the desktop user interface instance
		/// </summary>
		Desktop,
		/// <summary>
		/// This instance is the Editor instance
		/// </summary>
		Editor
	}
}
