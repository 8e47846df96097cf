/*
 * Resolves a string SID such as "S-1-1-0" to the account name the local system reports for it, by
 * calling advapi32 through P/Invoke. GetName turns the string into a native SID, calls
 * LookupAccountSid twice, first to learn the needed buffer lengths and then to fill the buffers,
 * and releases the native SID on every exit path. Failures surface as a plain Exception carrying
 * the Win32 error message.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;
using System.Management;
using Microsoft.Win32;

namespace MinoNix.Security.Utilities
{
    public static class SecurityUtils
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool LookupAccountSid(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            IntPtr sid,
            [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder name,
            ref int cbName,
            StringBuilder referencedDomainName,
            ref int cbReferencedDomainName,
            out int use);

        private enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LookupAccountName(
          [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
          [In, MarshalAs(UnmanagedType.LPTStr)] string accountName,
          IntPtr sid,
          ref int cbSid,
          StringBuilder referencedDomainName,
          ref int cbReferencedDomainName,
          out int use
        );

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool ConvertSidToStringSid(
            IntPtr sid, 
            [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

        [DllImport("advapi32.dll", SetLastError = true, CharSet=CharSet.Unicode)]
        internal static extern bool ConvertStringSidToSid(
             [In, MarshalAs(UnmanagedType.LPTStr)] string pStringSid,
             ref IntPtr sid);
    
        public static string GetName(string sid)
        {
            IntPtr pSid = IntPtr.Zero;
            int cchName = 0, cchReferencedDomainName = 0;
            int eUse;

            // On success this allocates a native SID that this method owns; pSid is released
            // before every return or throw below.
            bool bSuccess = ConvertStringSidToSid(sid, ref pSid);
            if( ! bSuccess )
            {
                 // The error code is read straight after the failing call, before any other call
                 // can replace the last error.
                 int nErrorCode = Marshal.GetLastWin32Error();
                 Marshal.FreeHGlobal(pSid);
                 throw ( new Exception(new Win32Exception(nErrorCode).Message) );
            }

            StringBuilder sbReferencedDomainName  = new StringBuilder();
            StringBuilder sbName = new StringBuilder();

            // With zero-length buffers this call is expected to fail and write the required
            // lengths into cchName and cchReferencedDomainName; its result is overwritten by the
            // second call.
            bool bSucceed = LookupAccountSid(null, pSid, sbName, ref cchName, sbReferencedDomainName, ref cchReferencedDomainName, out eUse);

            // Sized from the lengths the first call reported, so the second call has room for both
            // strings.
            sbReferencedDomainName = new StringBuilder(cchReferencedDomainName);
            sbName= new StringBuilder(cchName);

            //Second call to get these account info strings
            bSucceed = LookupAccountSid(null, pSid, sbName, ref cchName, sbReferencedDomainName, ref cchReferencedDomainName, out eUse);

            if (!bSucceed)
            {
                int nErrorCode = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(pSid);
                throw (new Exception(new Win32Exception(nErrorCode).Message));
            }

            Marshal.FreeHGlobal(pSid);
            // Only the account name is returned; the domain name is fetched and then dropped.
            return sbName.ToString();
        }

        public static string GetEveryoneName()
        {
            // WorldSid is a “Well-Known SID” (always the same) - The “Everyone” SID doesn’t change
            const string WorldSid = "S-1-1-0";
            return GetName(WorldSid);
        }

    }
}
