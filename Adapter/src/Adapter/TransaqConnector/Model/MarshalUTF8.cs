#region

using System;
using System.Runtime.InteropServices;
using System.Text;

#endregion

namespace Adapter.TransaqConnector.Model
{
    internal static class MarshalUTF8
    {
        private static Encoding _utf8;

        static MarshalUTF8()
        {
            _utf8 = new UTF8Encoding();
        }

        // Convert a string to a UTF-8 encoded HGlobal string
        public static IntPtr StringToHGlobalUTF8(string data)
        {
            // Get the number of bytes (not chars) in the string
            var length = _utf8.GetByteCount(data);

            // Allocate some unmanaged memory for the string
            var ptr = Marshal.AllocHGlobal(length + 1);

            // The terminator is not in this buffer; it goes in the extra allocated byte. For
            // example, "é" is 2 bytes, so 3 bytes are allocated.
            var buffer = new byte[length];

            // Convert the string to UTF-8 bytes
            _utf8.GetBytes(data, 0, data.Length, buffer, 0);

            // Copy the UTF-8 bytes to our new unmanaged memory
            Marshal.Copy(buffer, 0, ptr, length);

            // Add a NULL terminator
            Marshal.WriteByte(ptr, length, 0);

            // The caller owns this memory and must free it with Marshal.FreeHGlobal.
            return ptr;
        }

        public static string PtrToStringUTF8(IntPtr pData)
        {
            var length = 0;

            // This scans to the first zero byte, so pData must be NUL-terminated; length is
            // counted in bytes.
            while (Marshal.ReadByte(pData, length) != 0)
                length++;

            if (length == 0)
                return String.Empty;


            var buffer = new byte[length];
            // copy bytes to buffer array
            Marshal.Copy(pData, buffer, 0, buffer.Length);

            return _utf8.GetString(buffer);
        }
    }
}
