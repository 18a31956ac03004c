using System;
using System.Collections.Generic;
using System.Management;  
using System.Runtime.InteropServices;
using System.Diagnostics;


namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Useful class for extracting the OS version
    /// </summary>
    public class OSCustomVersion
    {
        #region Properties

        /// <summary>
        /// Enumerator contains host OS version.
        /// </summary>
        public enum OSVersions
        {
            /// <summary>
            /// Undefined OS
            /// </summary>
            Undefined,
            /// <summary>
            /// Windows 95 OS
            /// </summary>
            Windows95,
            /// <summary>
            /// Windows 98 OS
            /// </summary>
            Windows98,
            /// <summary>
            /// Windows Millenium OS
            /// </summary>
            WindowsME,
            /// <summary>
            /// Windows NT 3.5.1 OS
            /// </summary>
            WindowsNT351,
            /// <summary>
            /// Windows NT 4.0 OS
            /// </summary>
            WindowsNT40,
            /// <summary>
            /// Windows Windows 2000 OS
            /// </summary>
            Windows2000,
            /// <summary>
            /// Windows Windows XP OS
            /// </summary>
            WindowsXP,
            /// <summary>
            /// Windows 2003 OS
            /// </summary>
            Windows2003,
            /// <summary>
            /// Windows Vista OS
            /// </summary>
            WindowsVista,
            /// <summary>
            /// Windows Server 2008 OS
            /// </summary>
            WindowsServer2008,
            /// <summary>
            /// Windows Server 2008 R2 OS
            /// </summary>
            WindowsServer2008R2,
            /// <summary>
            /// Windows 7 OS
            /// </summary>
            WindowsSeven,
            /// <summary>
            /// Windows Server 2012 OS
            /// </summary>
            WindowsServer2012,
            /// <summary>
            /// Windows 8 OS
            /// </summary>
            Windows8,
            /// <summary>
            /// Windows 10 OS
            /// </summary>
            Windows10,
            /// <summary>
            /// Windows Server 2016 OS
            /// </summary>
            WindowsServer2016
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns OS caption and version by query win32_operatingsystem wmi
        /// </summary>
        public static KeyValuePair<String, Version> GetOSVersionAndCaption2016()
        {
            // If the query fails or returns no rows, the default pair (null caption, null version)
            // is returned. Any exception is swallowed.
            KeyValuePair<String, Version> osCaptionVersion = new KeyValuePair<String, Version>();

            ManagementObjectSearcher managementObjSearcher =
                                     new ManagementObjectSearcher("SELECT Caption, Version FROM Win32_OperatingSystem");
            try
            {
                foreach (ManagementObject managementObj in managementObjSearcher.Get())
                {
                    String versionStr = managementObj["Version"].ToString();
                    String captionStr = managementObj["Caption"].ToString();

                    // If several rows come back, the last one wins.
                    osCaptionVersion = new KeyValuePair<String, Version>(captionStr, new Version(versionStr));
                }
            }
            catch { }

            return osCaptionVersion;
        }

        /// <summary>
        /// Returns the host OS version, detected from the platform, the version numbers and the product type
        /// </summary>
        public static OSVersions GetOSVersion()
        {
            OperatingSystem osInfo = Environment.OSVersion;
            OSVERSIONINFOEX osVersionInfo = new OSVERSIONINFOEX();
            // GetVersionEx reads dwOSVersionInfoSize to tell which structure it was given, so it
            // must be set before the call.
            osVersionInfo.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            if (GetVersionEx(ref osVersionInfo))
            {
                // Major and minor come from Environment.OSVersion. Only the product type is taken
                // from the native call.
                int marjorVersion = osInfo.Version.Major;
                int minorVersion = osInfo.Version.Minor;
                byte productType = osVersionInfo.wProductType;

                switch (osInfo.Platform)
                {
                    case PlatformID.Win32Windows:
                        // On the Win32Windows platform, minor versions 0, 10 and 90 under major 4
                        // separate 95, 98 and ME.
                        if (marjorVersion == 4)
                        {
                            if (minorVersion == 0)
                                return OSVersions.Windows95;
                            else if (minorVersion == 10)
                                return OSVersions.Windows98;
                            else if (minorVersion == 90)
                                return OSVersions.WindowsME;
                        }
                        break;
                    case PlatformID.Win32NT:
                        
                        switch (marjorVersion)
                        {
                            // Any minor version under major 3 maps to NT 3.51.
                            case 3:
                                return OSVersions.WindowsNT351;

                            case 4:
                                return OSVersions.WindowsNT40;

                            case 5:
                                if (minorVersion == 0)
                                    return OSVersions.Windows2000;
                                else if (minorVersion == 1)
                                    return OSVersions.WindowsXP;
                                else if (minorVersion == 2)
                                    return OSVersions.Windows2003;
                                break;
                            case 6:
                                // product type 1 = VER_NT_WORKSTATION
                                if (minorVersion == 0 && productType == 1)
                                    return OSVersions.WindowsVista;
                                if (minorVersion == 0 && productType > 1)
                                    return OSVersions.WindowsServer2008;
                                if (minorVersion == 1 && productType == 1)
                                    return OSVersions.WindowsSeven;
                                else if (minorVersion == 1 && productType > 1)
                                    return OSVersions.WindowsServer2008R2;
                                if (minorVersion == 2 && productType == 1)
                                    return OSVersions.Windows8;
                                else if (minorVersion == 2 && productType > 1)
                                    return OSVersions.WindowsServer2012;
                                break;
                            case 10:
                                if (minorVersion == 0 && productType == 1)
                                    return OSVersions.Windows10;
                                else if (minorVersion == 0 && productType > 1)
                                    return OSVersions.WindowsServer2016;
                                break;
                        }

                        break;
                }
            }
            // Reached when GetVersionEx fails or no platform and version combination matches.
            return OSVersions.Undefined;
        }

        /// <summary>
        /// Checks if it is 32 bit processor, 64 bit processor and 32 bit process running on 64 bit processor.
        /// </summary>
        public static Boolean IsOS64Bit()
        {
            // 64 bit process
            if (IntPtr.Size == 8)
            {
                return true;
            }
                // 32 bit process running on 64 bit processor
            else if (IntPtr.Size == 4 && Is32BitProcessOn64BitProcessor())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 'False' if the process is 32 bit. 'True' if the process is 64 bit.
        /// </summary>
        public static Boolean IsProcessRunning64Bit()
        {
            // Reports only the bitness of this process, not of the OS.
            if (IntPtr.Size == 8)
            {
                return true;
            }

            return false;
        }

        static IsWow64ProcessDelegate GetIsWow64ProcessDelegate()
        {
            // IsWow64Process is looked up at run time, so an OS that does not export it yields
            // null here instead of a load failure.
            IntPtr handle = LoadLibrary("kernel32");

            if (handle != IntPtr.Zero)
            {
                IntPtr fnPtr = GetProcAddress(handle, "IsWow64Process");

                if (fnPtr != IntPtr.Zero)
                {
                    // The delegate signature has to match IsWow64Process(HANDLE, PBOOL). A
                    // delegate bool marshals as the 4-byte Win32 BOOL.
                    return (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(IsWow64ProcessDelegate));
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves windows OS version and product type from OSVERSIONINFOEX
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        [DllImport("kernel32", SetLastError = true)]
        public static extern IntPtr LoadLibrary(
        [MarshalAs(UnmanagedType.LPStr)]string libraryName);

        [DllImport("kernel32", SetLastError = true)]
        public static extern IntPtr GetProcAddress(
        IntPtr hwnd,
        [MarshalAs(UnmanagedType.LPStr)]string procedureName);

        #region Private Methods

        /// <summary>
        /// The function's return value reports whether the call itself succeeded. The WOW64 answer
        /// arrives in the out parameter.
        /// </summary>
        private delegate bool IsWow64ProcessDelegate([In] IntPtr handle, [Out] out bool isWow64Process);
        private static bool Is32BitProcessOn64BitProcessor()
        {
            IsWow64ProcessDelegate fnDelegate = GetIsWow64ProcessDelegate();

            if (fnDelegate == null)
            {
                return false;
            }

            Boolean isWow64;
            bool retVal = fnDelegate.Invoke(Process.GetCurrentProcess().Handle, out isWow64);
            // A failed call counts as not running under WOW64.
            if (retVal == false)
            {
                return false;
            }
            else
            {
                return isWow64;
            }

        } 
        #endregion Private Methods

        #endregion Methods

        #region Structs
        // This struct is poorly designed because it is used for 2 purpose 
        // 1) To retrieve the windows version
        // 2) To retrieve the product name

        private struct OSVERSIONINFOEX
        {
            /// <summary>
            /// Fields must stay in native order, since structs default to sequential layout. With
            /// the default ANSI charset, szCSDVersion takes 128 bytes as the ANSI form of the
            /// structure expects.
            /// </summary>
            public int dwOSVersionInfoSize;
            public int dwMajorVersion;
            public int dwMinorVersion;
            public int dwBuildNumber;
            public int dwPlatformId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion;
            public short wServicePackMajor;
            public short wServicePackMinor;
            public short wSuiteMask;
            public byte wProductType;
            public byte wReserved;
        } 
        #endregion Structs
    }
}
