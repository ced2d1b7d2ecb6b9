using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace MBoxLibrary
{
    /// <summary>
    /// kernel32's CreateFile, which MBoxWriter falls back to for paths too long for FileStream.
    /// Where kernel32 is missing the call throws, and MBoxWriter logs it.
    /// </summary>
    internal static class FilePathCreation
    {
        [Flags]
        internal enum EFileAccess : uint
        {
            GenericWrite = 0x40000000
        }

        [Flags]
        internal enum EFileShare : uint
        {
            None = 0x00000000
        }

        internal enum ECreationDisposition : uint
        {
            CreateAlways = 2,
            OpenAlways = 4
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern SafeFileHandle CreateFile(string lpFileName, EFileAccess dwDesiredAccess, EFileShare dwShareMode, IntPtr lpSecurityAttributes, ECreationDisposition dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);
    }
}
