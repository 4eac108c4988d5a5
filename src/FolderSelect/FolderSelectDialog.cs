using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Lets the user pick a folder, owned by the window whose handle is given.
    /// </summary>
    public class FolderSelectDialog
    {
        public string FileName { get; private set; } = string.Empty;

        public bool ShowDialog(IntPtr hWndOwner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(new WindowWrapper(hWndOwner)) != DialogResult.OK)
                    return false;
                FileName = dialog.SelectedPath;
                return true;
            }
        }
    }
}
