using System;
using System.Runtime.InteropServices;

namespace ToolManager.Helpers
{
    /// <summary>Win32 POINT (two ints), as WINDOWPLACEMENT holds it.</summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    /// <summary>Win32 RECT (four ints), as WINDOWPLACEMENT holds it.</summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
