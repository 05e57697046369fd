using System;
using System.Runtime.InteropServices;

namespace ConnectorUI
{
    /// <summary>
    /// The SHELLEXECUTEINFO structure that FileUtilities passes to shell32's ShellExecuteEx. Its
    /// import names no character set, so the ANSI entry point is called and the strings here are
    /// ANSI as well; every field is declared because the native layout needs them all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ShellExecuteInfo
    {
        public int Size;
        public uint Mask;
        public IntPtr Hwnd;
        public string Verb;
        public string File;
        public string Parameters;
        public string Directory;
        public uint Show;
        public IntPtr InstApp;
        public IntPtr IDList;
        public string Class;
        public IntPtr HkeyClass;
        public uint HotKey;
        public IntPtr Icon;
        public IntPtr Process;
    }
}
