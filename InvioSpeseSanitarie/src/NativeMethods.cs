using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// The window message that brings the running program to the front, and how it is posted: through
    /// user32 on Windows, through the Windows Forms message queue of Mono elsewhere; and how a page opens.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// A message of the application range (WM_APP + 0x100).
        /// </summary>
        public const int WM_SHOWME = 0x8100;

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessageWin32(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public static void PostMessage(IntPtr hWnd, int msg)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                PostMessageWin32(hWnd, msg, IntPtr.Zero, IntPtr.Zero);
                return;
            }
            Assembly winForms = typeof(Control).Assembly;
            Type tipoMsg = winForms.GetType("System.Windows.Forms.Msg");
            MethodInfo post = winForms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
                new Type[] { typeof(IntPtr), tipoMsg, typeof(IntPtr), typeof(IntPtr) }, null);
            post.Invoke(null, new object[] { hWnd, Enum.ToObject(tipoMsg, msg), IntPtr.Zero, IntPtr.Zero });
        }

        /// <summary>
        /// Opens a page or a file with the program the desktop assigns to it; Mono's shell execution finds
        /// none for a web address, so there the desktop's opener (xdg-open) is started directly.
        /// </summary>
        public static void Apri(string indirizzo)
        {
            if (Type.GetType("Mono.Runtime") == null)
                Process.Start(indirizzo);
            else
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + indirizzo + "\"") { UseShellExecute = false });
        }
    }
}
