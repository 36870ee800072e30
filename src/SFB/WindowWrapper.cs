using System;
using UnityEngine;
using System.Windows.Forms;

namespace SFB
{
    /// <summary>
    /// Wrapper for Windows.Forms dialogs.
    /// Currently used to support AlwaysOnTop file dialogs.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;

        /// <summary>
        /// The handle is only stored; it is neither checked nor released here.
        /// </summary>
        public WindowWrapper(System.IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
