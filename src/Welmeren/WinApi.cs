/*
 * Declares P/Invoke entry points in user32 and shell32 for window focus, placement, showing and
 * messaging, and for shell file operations. It also holds the matching message codes, ShowWindow
 * commands and SetWindowPos flags as static uint fields. The SHFILEOPSTRUCT, operation type and
 * flag enum here describe the native structure that Tools.DeleteWithRecycleBin fills and passes by
 * reference to SHFileOperation.
 */
using System;
using System.Runtime.InteropServices;

namespace Welmeren
{
    // This structure contains information about a window's size and position
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public static class WinApi
    {
        /// <summary>
        /// Shares input state between two threads when fAttach is true and separates them again
        /// when it is false.
        /// </summary>
        [DllImport("User32.dll", EntryPoint="AttachThreadInput")]
        public static extern int AttachThreadInput( IntPtr idAttach, IntPtr idAttachTo, bool fAttach ); 

        [DllImport("User32.dll", EntryPoint = "GetForegroundWindow")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Returns the id of the thread that created the window; passing IntPtr.Zero for
        /// lpdwProcessId skips the process id output.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetWindowThreadProcessId")]
        public static extern IntPtr GetWindowThreadProcessId(IntPtr hwnd, IntPtr lpdwProcessId);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// hWndInsertAfter sets the Z order; the SWP_ flags below are combined with OR so that
        /// position, size or Z order are left unchanged.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy,
            uint uFlags);

        /// <summary>
        /// Returns 0 on success and a nonzero error code otherwise; the struct is passed by
        /// reference, so the shell can write results back into it.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

        // Messages (Top)
        public static uint WM_CLOSE = 0x0010;
        public static uint WM_SHOWWINDOW = 0x0018;
        public static uint WM_WINDOWPOSCHANGED = 0x0047;
        public static uint WM_ENTERSIZEMOVE = 0x0231;
        public static uint WM_EXITSIZEMOVE = 0x0232;
 
        // ShowWindow() Commands
        public static uint SW_HIDE = 0x00;
        public static uint SW_SHOWNORMAL = 0x01;
        public static uint SW_SHOWMINIMIZED = 0x02;
        public static uint SW_SHOWMAXIMIZED = 0x03;
        /// <summary>
        /// Has the same value as SW_SHOWMAXIMIZED, so either name sends the same command.
        /// </summary>
        public static uint SW_MAXIMIZE = 0x03;
        public static uint SW_SHOWNOACTIVATE = 0x04;
        public static uint SW_SHOW = 0x05;
        public static uint SW_MINIMIZE = 0x06;
        public static uint SW_SHOWMINNOACTIVE = 0x07;
        public static uint SW_SHOWNA = 0x08;
        public static uint SW_RESTORE = 0x09;
        public static uint SW_SHOWDEFAULT = 0x0A;

        // SetWindowPos Flags
        public static uint SWP_NOSIZE          = 0x0001;
        public static uint SWP_NOMOVE          = 0x0002;
        public static uint SWP_NOZORDER        = 0x0004;
        public static uint SWP_NOREDRAW        = 0x0008;
        public static uint SWP_NOACTIVATE      = 0x0010;
        public static uint SWP_FRAMECHANGED    = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
        public static uint SWP_SHOWWINDOW      = 0x0040;
        public static uint SWP_HIDEWINDOW      = 0x0080;
        public static uint SWP_NOCOPYBITS      = 0x0100;
        public static uint SWP_NOOWNERZORDER   = 0x0200;  /* Don't do owner Z ordering */
        public static uint SWP_NOSENDCHANGING  = 0x0400;  /* Don't send WM_WINDOWPOSCHANGING */
    }
    /// <summary>
    /// Backed by uint to match the native UINT wFunc field.
    /// </summary>
    public enum SHFileOperationType : uint
    {
        FO_MOVE = 0x0001,
        FO_COPY = 0x0002,
        FO_DELETE = 0x0003,
        FO_RENAME = 0x0004
    }

    /// <summary>
    /// fFlags values for SHFileOperation; the Win32 field is a WORD.
    /// </summary>
    [Flags]
    public enum ShFileOperationFlags : ushort
    {
        FOF_SILENT = 0x0004,
        FOF_NOCONFIRMATION = 0x0010,
        FOF_ALLOWUNDO = 0x0040,
        FOF_NOERRORUI = 0x0400
    }

    /// <summary>
    /// The Win32 SHFILEOPSTRUCT, laid out with the same CharSet as SHFileOperation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEOPSTRUCT
    {
        /// <summary>
        /// The field order must match the native structure exactly, because Sequential layout maps
        /// the fields by position.
        /// </summary>
        public IntPtr hwnd;
        public SHFileOperationType wFunc;
        public string pFrom;
        public string pTo;
        public ShFileOperationFlags fFlags;
        /// <summary>
        /// A C# bool marshals as a 4-byte Win32 BOOL by default, which matches this field.
        /// </summary>
        public bool fAnyOperationsAborted;
        public IntPtr hNameMappings;
        public string lpszProgressTitle;
    }
}
