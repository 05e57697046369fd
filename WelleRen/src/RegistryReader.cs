/*
 * Reads registry values through direct Advapi32 calls and passes KEY_WOW64_64KEY, so a 32-bit
 * process reads the 64-bit registry view. GetOutlookLocation follows two keys under HKLM: it reads
 * the Outlook.Application CLSID, then the default value of that CLSID's LocalServer32 key.
 * RegQueryValue enlarges its buffer until the value fits, then converts the raw bytes according to
 * the registry type reported. Exceptions during the lookup are caught, and the path found so far
 * is returned, empty if none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace WelleRen
{
    public class RegistryReader
    {
        // Const values used in RegOpenKeyEx API for security.
        public const int KEY_READ               = 0x20019;
        public const int KEY_WRITE              = 0x20006;
        public const int KEY_QUERY_VALUE        = 0x0001;
        public const int KEY_SET_VALUE          = 0x0002;
        /// <summary>
        /// These view flags are ORed into the access mask, for example KEY_READ | KEY_WOW64_64KEY
        /// gives 0x20119.
        /// </summary>
        public const int KEY_WOW64_64KEY        = 0x0100;
        public const int KEY_WOW64_32KEY        = 0x0200;

        // Const values used in RegQueryValueEx API for RegQueryValueEx registry data types.
        public const int REG_NONE                       = 0;
        public const int REG_SZ                         = 1;
        public const int REG_EXPAND_SZ                  = 2;
        public const int REG_BINARY                     = 3;
        public const int REG_DWORD                      = 4;
        public const int REG_DWORD_BIG_ENDIAN           = 5;
        public const int REG_LINK                       = 6;
        public const int REG_MULTI_SZ                   = 7;
        public const int REG_RESOURCE_LIST              = 8;
        public const int REG_FULL_RESOURCE_DESCRIPTOR   = 9;
        public const int REG_RESOURCE_REQUIREMENTS_LIST = 10;
        public const int REG_QWORD                      = 11;

        /// <summary>
        /// All three imports return a Win32 error code that is 0 on success; a handle from
        /// RegOpenKeyEx must later be released with RegCloseKey.
        /// </summary>
        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        static private extern int RegOpenKeyEx(IntPtr hKey,   [In]string lpSubKey,
                                       int ulOptions,         int samDesired,      out IntPtr phkResult);

        /// <summary>
        /// lpcbData goes in as the buffer size and comes back as the number of bytes the value
        /// holds.
        /// </summary>
        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        static private extern int RegQueryValueEx(IntPtr hKey,     [In]string  lpValueName,  IntPtr lpReserved,
                                                      out int lpType,   [Out]byte[] lpData,     ref int lpcbData);

        [DllImport("advapi32.dll")]
        static private extern int RegCloseKey(IntPtr hKey);

        /// <summary>
        /// Root key handles are sign-extended 32-bit constants; unchecked lets 0x80000000 wrap to a
        /// negative Int32 instead of failing to compile.
        /// </summary>
        public static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((Int32)0x80000000));
        public static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((Int32)0x80000001));
        public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((Int32)0x80000002));
        public static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((Int32)0x80000003));
        public static readonly IntPtr HKEY_PERFORMANCE_DATA = new IntPtr(unchecked((Int32)0x80000004));
        public static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr(unchecked((Int32)0x80000005));
        public static readonly IntPtr HKEY_DYN_DATA = new IntPtr(unchecked((Int32)0x80000006));

        public static string GetOutlookLocation()
        {
            IntPtr hKey;
            string outlookPath = string.Empty;

            // Outlook CLSID: HKLM\Software\Classes\Outlook.Application\CLSID (Default)
            // Outlook server path: HKLM\Software\Classes\CLSID\<clsid>\LocalServer32 (Default)

            if(RegOpenKeyEx(RegistryReader.HKEY_LOCAL_MACHINE, @"Software\Classes\Outlook.Application\CLSID", 0, RegistryReader.KEY_READ | RegistryReader.KEY_WOW64_64KEY, out hKey) == 0)
            {
                try
                {
                    // An empty name reads the key's default value; if that value is absent,
                    // RegQueryValue returns -1, which ToString turns into "-1".
                    string clsid = RegistryReader.RegQueryValue(hKey, "").ToString();
                    // The first handle is closed here so hKey can be reused for the second key.
                    RegistryReader.RegCloseKey(hKey);

                    string keyPath = @"Software\Classes\CLSID\" + clsid + @"\LocalServer32";
                    if(RegistryReader.RegOpenKeyEx(RegistryReader.HKEY_LOCAL_MACHINE, keyPath,0, KEY_READ | RegistryReader.KEY_WOW64_64KEY, out hKey) == 0)
                    {
                        outlookPath = RegistryReader.RegQueryValue(hKey, "").ToString();
                        RegistryReader.RegCloseKey(hKey);
                        // Zeroing the handle after closing it keeps the finally block from closing
                        // the same handle a second time.
                        hKey = IntPtr.Zero;
                    }
                    else
                        return string.Empty;
                }
                catch
                {
                }
                finally
                {
                    // Runs on every exit from the try, including the early return.
                    RegistryReader.RegCloseKey(hKey);
                }
            }

            return outlookPath;
        }

        private static object RegQueryValue(IntPtr key, string value)
        {
            // An absent value comes back as -1 instead of throwing.
            return RegQueryValue(key, value, -1);
        }

        private static object RegQueryValue(IntPtr key, string value, object defaultValue)
        {
            int res;
            int type = 0;
            // Starts with 65,000 bytes, and each ERROR_MORE_DATA (234) doubles the buffer and
            // retries; a 200,000-byte value is read on the third call, with 260,000 bytes.
            int count = 65000;
            int lpcbData = count;
            byte[] data = new byte[count];

            while ((res = RegQueryValueEx(key, value, IntPtr.Zero, out type, data, ref lpcbData)) == 234)
            {
                count *= 2;
                lpcbData = count;
                data = new byte[count];
            }

            // Error 2 (file not found) means the value name is absent and returns the default; any
            // other nonzero code becomes a Win32Exception.
            if (res == 2)
            {
                return defaultValue;
            }
            else if (res != 0)
            {
                throw new Win32Exception(res);
            }

            switch (type)
            {
                case REG_NONE:
                case REG_BINARY:
                    return data;
                case REG_DWORD:
                    // A DWORD is little-endian, so bytes 78 56 34 12 give 0x12345678; the
                    // big-endian case reads the same bytes in reverse order.
                    return data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24);
                case REG_DWORD_BIG_ENDIAN:
                    return data[3] | (data[2] << 8) | (data[1] << 16) | (data[0] << 24);
                case REG_QWORD:
                    // The QWORD is built from two little-endian halves; casting the low half to
                    // uint keeps its top bit from sign-extending across the high 32 bits.
                    uint loword = (uint)(data[0] | (data[1] << 8) | (data[2] << 16) | (data[3] << 24));
                    uint hiword = (uint)(data[4] | (data[5] << 8) | (data[6] << 16) | (data[7] << 24));
                    return (((long)hiword) << 32) | loword;
                case REG_SZ:
                    // lpcbData counts the terminating UTF-16 null, so two bytes are dropped; for
                    // example, "ab" is stored as 6 bytes and decoded from 4.
                    return Encoding.Unicode.GetString(data, 0, lpcbData - 2);
                case REG_EXPAND_SZ:
                    // Environment variables such as %SystemRoot% are expanded before the string is
                    // returned.
                    return Environment.ExpandEnvironmentVariables(Encoding.Unicode.GetString(data, 0, lpcbData));
                case REG_MULTI_SZ:
                    List<string> list = new List<string>();
                    string str = Encoding.Unicode.GetString(data, 0, lpcbData);
                    // Splits at each null and stops at the first empty entry; for example, a,
                    // null, b, null, null yields ["a", "b"].
                    int start = 0;
                    int index = str.IndexOf('\0', start);
                    while (index > start)
                    {
                        list.Add(str.Substring(start, index - start));
                        start = index + 1;
                        index = str.IndexOf('\0', start);
                    }
                    return list.ToArray();
            }
            // Types with no case above, such as REG_LINK or the resource lists, throw
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }

  
}
