/*
 * Removes one tree node's check box on Windows by sending its tree view a set-item message that
 * clears only the node's state-image bits. Elsewhere, or for a node not yet in a tree, it returns
 * without doing anything.
 */
namespace MSGDuplicatesRemover
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Hides the check box of one tree node by clearing its state image (TVM_SETITEM).
    /// Mono's TreeView has no per-node state images, so there the box stays.
    /// </summary>
    public static class TreeViewExtensions
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_SETITEM = 0x1100 + 63;

        /// <summary>
        /// The fields must stay in the native item layout and order, because SendMessage passes
        /// this struct by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref TVITEM lParam);

        public static void HideCheckBox(TreeNode node)
        {
            // A node outside a tree has no tree-view window handle to send the message to.
            if (node.TreeView == null || Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            TVITEM item = new TVITEM();
            item.hItem = node.Handle;
            // With only the state flag in the mask, the other fields are ignored. The state-image
            // mask with state 0 clears just those bits, so selection and expansion are kept.
            item.mask = TVIF_STATE;
            item.stateMask = TVIS_STATEIMAGEMASK;
            item.state = 0;
            SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
    }
}
