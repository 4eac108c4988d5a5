/*
 * Adapts a raw window handle to the Windows Forms IWin32Window interface, returning the
 * constructor's handle unchanged from Handle.
 */
using System;
namespace FolderSelect
{
    /// <summary>
    /// Creates IWin32Window around an IntPtr
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _handle;
        public WindowWrapper(IntPtr handle)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }
        }
    }
}
