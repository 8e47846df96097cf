/*
 * Licensing states stored as int values, starting from Unknown = 0.
 */
using System;
namespace MinoNix.Hip.Workstation.Framework
{
	[Serializable]
	public enum LicensingType : int
	{
		Unknown =0,
		InTrial,
		ExpiredTrial,
		Registered
	}
}
