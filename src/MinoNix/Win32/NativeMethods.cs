/*
 * Declares kernel32 entry points for creating, signalling, waiting on and closing event handles,
 * and for finding a process's session.
 */
using System;
using System.Runtime.InteropServices;

using mssec = Microsoft.Win32.Security;

namespace MinoNix.Win32
{
	/// <summary>
	/// Win32 functions used by the framework and its clients.
	/// </summary>
	public static class NativeMethods
	{
		/// <summary>
		/// On failure the call returns a zero handle, and because SetLastError is set,
		/// Marshal.GetLastWin32Error gives the cause.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateEvent(mssec.SecurityAttributes lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool SetEvent(IntPtr hEvent);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);

		/// <summary>
		/// nCount must not exceed the length of lpHandles; the result is a signalled index offset
		/// from WAIT_OBJECT_0, or a timeout or failure code.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern uint WaitForMultipleObjects(uint nCount, IntPtr[] lpHandles, bool bWaitAll, uint dwMilliseconds);

		[DllImport("kernel32.dll")]
		public static extern uint GetCurrentProcessId();

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool ProcessIdToSessionId(uint dwProcessId, out uint pSessionId);
	}
}
