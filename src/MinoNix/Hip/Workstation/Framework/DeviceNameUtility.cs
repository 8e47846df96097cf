using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace MinoNix.Hip.Workstation.Framework
{
    /// <summary>
    /// Provide utility to manipulare device name and drive letters.
    /// </summary>
    public sealed class DeviceNameUtility
    {
        /// <summary>
        /// The global instance of the class.
        /// </summary>
        public static readonly DeviceNameUtility Instance = new DeviceNameUtility();
        
        const UInt32 ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError=true)]
        static extern UInt32 GetLogicalDriveStrings(UInt32 nBufferLength, [Out] Char[] lpBuffer);
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern UInt32 QueryDosDevice(string lpDeviceName, IntPtr lpTargetPath, UInt32 ucchMax);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern int GetLastError();

        Dictionary<string, string> _driveToDeviceName;
        Dictionary<string, string> _deviceNameToDrive;
        object _myLock = new object();

        #region constructor
        /// <summary>
        /// The constructor is private, so the mapping is read once, when Instance is created, and
        /// drives added later are not seen.
        /// </summary>
        DeviceNameUtility()
        {
            _driveToDeviceName = new Dictionary<string, string>();
            _deviceNameToDrive = new Dictionary<string, string>();
            MapDriveLettersToDeviceNames();
        }        
        #endregion

        static string QueryDosDeviceDrive(string drive)
        {
            UInt32 returnLength = 0;
            UInt32 bufferSize = 1024;
            IntPtr ptrAllocatedMemory;
            string deviceName = string.Empty;
            string[] sArr = null;

            // The loop repeats only after an insufficient-buffer error, and any other failure
            // throws a Win32Exception.
            while (returnLength == 0)
            {
                // Allocate buffer space to pointer
                ptrAllocatedMemory = Marshal.AllocHGlobal((int)bufferSize);
                if (ptrAllocatedMemory != IntPtr.Zero)
                {
                    try
                    {
                        // Fetch dos name
                        returnLength = QueryDosDevice(drive, ptrAllocatedMemory, bufferSize / sizeof(Char));
                        if (returnLength > 0)
                        {
                            // The buffer holds a null-separated list of targets, and only the
                            // first entry is kept as the device name.
                            sArr = Marshal.PtrToStringUni(ptrAllocatedMemory, (int)returnLength).Split(new Char[] { '\0' });
                            // Get the device name
                            if (sArr.Length > 0)
                                deviceName = sArr[0];
                            break;
                        }
                        else
                        {
                            // Buffer is too small.  Will resize buffer and try again.
                            if (GetLastError() == ERROR_INSUFFICIENT_BUFFER)
                                bufferSize = bufferSize * 1024;
                            else
                                // Some unknown error has occurred.
                                throw new System.ComponentModel.Win32Exception(GetLastError());
                        }
                    }
                    finally
                    {
                        // Free memory
                        Marshal.FreeHGlobal(ptrAllocatedMemory);
                    }
                }
                else
                    throw new OutOfMemoryException();
            }

            return deviceName;
        }

        void MapDriveLettersToDeviceNames()
        {
            // Both dictionaries are always changed under the same lock, so each forward entry and
            // its reverse entry appear together to the lookup methods.
            lock(_myLock)
            {
                _driveToDeviceName.Clear();
                _deviceNameToDrive.Clear();
            }

            Char[] allBuffer = new Char[4096];
            UInt32 returnSize = GetLogicalDriveStrings(4096, allBuffer);
            // A zero return leaves both maps empty, and every lookup then returns an empty string.
            if(returnSize == 0)
                return;

            int startPos = 0;
            // returnSize counts characters without the final terminating null, so the loop stops
            // at the last entry's null.
            for(int i=0; i<returnSize; i++)
            {
                if(allBuffer[i] == 0)
                {
                    // Entries arrive as "C:\" followed by a null, and the length i - startPos - 1
                    // drops the trailing backslash. For a buffer "C:\\0D:\\0", the first entry has
                    // startPos 0 and i 3, so length 2 gives "C:".
                    string driveName = new string(allBuffer, startPos, i - startPos - 1);
                    string dosDeviceName = QueryDosDeviceDrive(driveName);
                    lock(_myLock)
                    {
                        // Dictionary.Add throws ArgumentException on a duplicate key, so two drive
                        // letters reporting the same device name would stop construction.
                        _driveToDeviceName.Add(driveName, dosDeviceName);
                        _deviceNameToDrive.Add(dosDeviceName, driveName);
                    }
                    startPos = i + 1;
                }
            }
        }

        /// <summary>
        /// Convert device name to drive name.
        /// </summary>
        /// <param name="deviceName">Specify device name.</param>
        /// <returns>It will return drive name.</returns>
        /// <remarks>This method is thread safe.</remarks>
        public string ToDriveName(string deviceName)
        {
            string driveName = string.Empty;

            lock (_myLock)
            {
                // The first device name that the path starts with, followed by a separator or
                // nothing, wins in dictionary enumeration order ("\Device\HarddiskVolume1" is no
                // prefix of "\Device\HarddiskVolume10\x"). An empty string is returned when
                // nothing matches.
                foreach (var dosDeviceName in _deviceNameToDrive)
                {
                    //
                    // Why we use StartsWith(string, StringComparion) ?
                    //	but not IndexOf(string, StringComparison) != -1?
                    //
                    // Because, consider the path "C:\Temp" and the prefix "C:", 
                    // IndexOf will return a position which greater than zero.
                    // Actually, we only want to know the path is begin the pattern or not.
                    //
                    if ((deviceName + "\\").StartsWith(dosDeviceName.Key + "\\", StringComparison.InvariantCultureIgnoreCase))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(deviceName.Remove(0, dosDeviceName.Key.Length));
                        // The remaining path keeps its leading separator.
                        // "\Device\HarddiskVolume2\Temp" with key "\Device\HarddiskVolume2" and
                        // value "C:" becomes "C:\Temp".
                        sb.Insert(0, dosDeviceName.Value);

                        driveName = sb.ToString();
                        break;
                    }
                }
            }

            return driveName;
        }

        /// <summary>
        /// Convert drive name to device name.
        /// </summary>
        /// <param name="driveName">Specify drive name.</param>
        /// <returns>It will return device name.</returns>
        /// <remarks>This method is thread safe.</remarks>
        public string ToDeviceName(string driveName)
        {
            string deviceName = string.Empty;

            lock (_myLock)
            {
                foreach (var drive in _driveToDeviceName)
                {
                    //
                    // Why we use StartsWith(string, StringComparion) ?
                    //	but not IndexOf(string, StringComparison) != -1?
                    //
                    // Because, consider the path "C:\Temp" and the prefix "C:", 
                    // IndexOf will return a position which greater than zero.
                    // Actually, we only want to know the path is begin the pattern or not.
                    //
                    if (driveName.StartsWith(drive.Key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(driveName.Remove(0, drive.Key.Length));
                        // "C:\Temp" with key "C:" and value "\Device\HarddiskVolume2" becomes
                        // "\Device\HarddiskVolume2\Temp".
                        sb.Insert(0, drive.Value);

                        deviceName = sb.ToString();
                        break;
                    }
                }
            }

            return deviceName;
        }
    }
}
