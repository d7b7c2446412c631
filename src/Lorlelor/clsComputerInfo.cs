using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Management;

namespace Lorlelor
{
    /// <summary>
    /// Returns Operating System Information
    /// </summary>
    public static class clsComputerInfo
    {
        /// <summary>
        /// Gets the Major Version of the Windows Operating System.
        /// Returns zero (0) if an error occurs.
        /// </summary>
        public static uint WinMajorVersion
        {
            get
            {
                // The easy way is to use the OSVersion property, 
                // but under Windows 8.1(or Windows 10), it returns 6.2(out of date) instead of 6.3 correct ver. or 10 ver.
                // Windows10 output OSVersion 6.3 too, so we use registry for win10 instead to avoid confused
                dynamic value;
                // CurrentMajorVersionNumber is read first. When it is absent, the major part of
                // the CurrentVersion string is used instead.
                if (GetRegistryValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", out value))
                {
                    // The raw registry value is held as dynamic, so this cast is resolved at
                    // runtime.
                    return (uint)value;
                }

                if (!GetRegistryValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", out value))
                {
                    return 0;
                }

                // else let's examine the version string
                string[] verstr = ((string)value).Split('.');
                if (verstr.Length != 2)
                {
                    return 0;
                }

                uint ver;
                if (!uint.TryParse(verstr[0], out ver))
                {
                    return 0;
                }

                return ver;
            }
        }

        /// <summary>
        /// Gets the Minor Version of the Windows Operating System.
        /// Returns zero (0) if an error occurs.  This is because
        /// even if the minor version is not present in the registry
        /// the property will default to zero (0) so we do not need
        /// to explicitly catch and return this default value.
        /// </summary>
        public static uint WinMinorVersion
        {
            get
            {
                dynamic value;
                // This mirrors WinMajorVersion but reads CurrentMinorVersionNumber and the second
                // part of the string, so "6.3" gives 3.
                if (GetRegistryValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", "CurrentMinorVersionNumber", out value))
                {
                    return (uint)value;
                }

                if (!GetRegistryValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion", "CurrentVersion", out value))
                {
                    return 0;
                }

                // else let's examine the version string
                string[] verstr = ((string)value).Split('.');
                if (verstr.Length != 2)
                {
                    return 0;
                }

                uint ver;
                if (!uint.TryParse(verstr[1], out ver))
                {
                    return 0;
                }

                return ver;
            }
        }
        /// <summary>
        /// Gets the OS Info of Windows Server products
        /// If it is a server, will print out 1
        /// else(client), will print out 0
        /// </summary>
        public static uint IsServer
        {
            get
            {
                dynamic instance;
                // A ProductType of "WinNT" means client (0). Any other stored value means server
                // (1). If the value is missing or unreadable, the result is 0.
                if (GetRegistryValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", out instance))
                {
                    if (instance.Equals("WinNT"))
                        return 0;
                    else
                        return 1;
                }
                return 0;
            }
        }
        /// <summary>
        /// Use registry API to read defined key value
        /// </summary>
        /// <param name="path">Enter the registry path</param>
        /// <param name="key">Enter the key to have reading</param>
        /// <param name="value">Pass a object to get the directed value</param>
        /// <returns></returns>
        private static bool GetRegistryValue(string path, string key, out dynamic value)
        {
            // value is null on every false return, so callers must only use it after a true
            // result.
            value = null;
            try
            {
                using (RegistryKey rkey = Registry.LocalMachine.OpenSubKey(path.Substring(path.IndexOf('\\') + 1)))
                {
                    if (rkey == null)
                        return false;
                    value = rkey.GetValue(key);
                    // A key that exists without the named value returns false.
                    return value != null;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
