// Stand-in for the third-party Win32 security wrapper (Microsoft.Win32.Security) that the
// framework names: only the members it calls. The Win32 stand-in ignores the descriptor, as
// Linux has no DACLs on named events.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Win32.Security
{
	/// <summary>An absolute SECURITY_DESCRIPTOR in unmanaged memory.</summary>
	public class SecurityDescriptor : IDisposable
	{
		private IntPtr _handle = Marshal.AllocHGlobal(64);

		internal IntPtr Handle
		{
			get { return _handle; }
		}

		/// <summary>Marks the descriptor as having no DACL (everyone has access) when daclPresent is false.</summary>
		public void SetNullDacl(bool daclDefaulted)
		{
			for (int i = 0; i < 64; i++)
				Marshal.WriteByte(_handle, i, 0);
			Marshal.WriteByte(_handle, 0, 1); // SECURITY_DESCRIPTOR_REVISION
		}

		public void Dispose()
		{
			if (_handle != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_handle);
				_handle = IntPtr.Zero;
			}
		}
	}

	/// <summary>The SECURITY_ATTRIBUTES structure handed to CreateEvent.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public class SecurityAttributes
	{
		private int _length = Marshal.SizeOf(typeof(SecurityAttributes));
		private IntPtr _securityDescriptor;
		private int _inheritHandle;

		public SecurityDescriptor SecurityDescriptor
		{
			set { _securityDescriptor = value == null ? IntPtr.Zero : value.Handle; }
		}
	}
}
