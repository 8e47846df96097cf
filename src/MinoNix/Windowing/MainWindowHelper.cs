/*
 * Supplies an owner window handle for dialogs: the current process's main window, or the desktop
 * window when the process has none.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MinoNix.Windowing
{
	public class MainWindowHelper : IWin32Window
	{
		public MainWindowHelper()
		{
		}

		#region Dll Imports
		[DllImport("user32.dll")]
		private static extern IntPtr GetDesktopWindow();
		#endregion

		#region IWin32Window Members

		public IntPtr Handle
		{
			get
			{
				IntPtr handle;
				handle=Process.GetCurrentProcess().MainWindowHandle;
				// MainWindowHandle is zero when the process has no main window.
				if(handle==IntPtr.Zero) 
				{
					handle=GetDesktopWindow();
				}
				return handle;
			}
		}

		#endregion
	}
}
