/*
 * Reads a drive's volume serial number through kernel32 GetVolumeInformation and formats it as two
 * groups of four hex digits. The C: drive's serial is read once, when the type is first used, and
 * kept in a static field that the encryption helper mixes into its salt.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MinoNix.Tools
{
	/// <summary>
	/// Reads the serial number of a volume.
	/// </summary>
	public class VolumeSerialReader
	{
		[DllImport("kernel32.dll",EntryPoint="GetVolumeInformation")]
		private static extern long GetVolumeInformation(string PathName, 
			StringBuilder VolumeNameBuffer,
			uint VolumeNameSize,
			ref uint VolumeSerialNumber,
			ref uint MaximumComponentLength,
			ref uint FileSystemFlags,
			StringBuilder FileSystemNameBuffer,
			uint FileSystemNameSize);

		/// <summary>
		/// Computed once per process, so any later change to the volume is not seen.
		/// </summary>
		public static readonly string VolumeSerialOfCDrive = GetVolumeSerial("C");
	
		public static string GetVolumeSerial(string strDriveLetter)
		{
			uint uiSerialNum = 0;
			uint uiMaxComLen = 0;
			StringBuilder sbVolNameBuf = new StringBuilder(256);
			uint uiVolFlags = 0;
			StringBuilder sbFileSystemNameBuf = new StringBuilder(256);

			//append :\ to the drive letter
			strDriveLetter+=":\\";
			
			// The return value is not checked, so on failure the serial stays 0 and the result is
			// "0000-0000".
			GetVolumeInformation(strDriveLetter,sbVolNameBuf,(uint)sbVolNameBuf.Capacity,ref uiSerialNum,ref uiMaxComLen,ref uiVolFlags,sbFileSystemNameBuf,(uint)sbFileSystemNameBuf.Capacity);

			// Eight uppercase hex digits, then a hyphen after the fourth: 0x1A2B3C4D becomes
			// "1A2B-3C4D".
			string strFmtVolSerial = string.Format("{0:X8}", uiSerialNum);
			strFmtVolSerial = strFmtVolSerial.Insert(4, "-").Trim();
			return strFmtVolSerial;
		}
	}
}
