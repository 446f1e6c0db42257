/*
 * Declares Windows API constants and imports for profile files, consoles, system error text and
 * window messages, for use elsewhere in the program.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PMCommandTool
{
    static class Win32
    {
        public const int WM_USER = 0x0400;
        /// <summary>
        /// 0x0400 + 24 = 0x0418, the tooltip message that sets the maximum tip width, sent through
        /// SendMessage.
        /// </summary>
        public const int TTM_SETMAXTIPWIDTH = WM_USER + 24;
        /// <summary>
        /// The unchecked cast turns -1 into 0xFFFFFFFF, the value AttachConsole takes to join the
        /// parent process's console.
        /// </summary>
        public const uint ATTACH_PARENT_PROCESS = unchecked((uint)-1);
        public const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
        public const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        /// <summary>
        /// Copies into lpReturnedString, whose capacity must be at least nSize, and returns the
        /// number of characters copied.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeConsole();

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, uint nSize, IntPtr Arguments);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    }
}
