/*
 * Wraps a raw window handle so Windows Forms APIs taking IWin32Window accept it.
 */
using System;
using System.Windows.Forms;

namespace FolderSelect
{
    public class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            _handle = handle;
        }

        public IntPtr Handle
        {
            get { return _handle; }
        }

        /// <summary>
        /// Set only by the constructor, stored unchecked.
        /// </summary>
        private IntPtr _handle;
    }
}
