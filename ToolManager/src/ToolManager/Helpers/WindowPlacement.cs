/*
 * Holds a window's show state and positions in the Win32 WINDOWPLACEMENT field order, marked
 * serializable.
 */
using System;

namespace ToolManager.Helpers
{
    [Serializable]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
