using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WLMConverter
{
    public static class TreeNodeExtensions
    {
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TVM_SETITEM = 0x1100 + 63;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>
        /// Removes the node's check box. Where the native tree view cannot be reached (Mono), the
        /// box stays but is kept unticked, so the node cannot be chosen.
        /// </summary>
        public static void HideCheckBox(this TreeNode node)
        {
            try
            {
                TVITEM item = new TVITEM { hItem = node.Handle, mask = TVIF_STATE, stateMask = TVIS_STATEIMAGEMASK, state = 0 };
                SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref item);
            }
            catch (Exception)
            {
                if (node.Checked)
                    node.Checked = false;
            }
        }
    }
}
