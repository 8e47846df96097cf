/*
 * Bit flags selecting detection areas, one bit each so any subset can be combined; None is 0 and
 * All sets the seven defined bits, 0x7F.
 */
using System;

namespace MinoNix.Hip.Workstation.Framework {
	[Serializable()]
	[Flags]
	public enum DetectedAreas : int {
		None						= 0,
		LaunchingApps				= 1 << 0,   // 0x00000001
		TerminatingApps				= 1 << 1,   // 0x00000002
		ModifyingApps				= 1 << 2,   // 0x00000004
		Registry					= 1 << 3,	// 0x00000008
		Rootkits					= 1 << 4,   // 0x00000010
		DisablingNtServices			= 1 << 5,   // 0x00000020
		WindowsHooks				= 1 << 6,   // 0x00000040

		All = LaunchingApps |
				TerminatingApps | ModifyingApps | 
					Registry | Rootkits | DisablingNtServices |
					WindowsHooks
	}
}
