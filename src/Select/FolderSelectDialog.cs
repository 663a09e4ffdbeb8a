using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Asks for a folder, owned by the given window.
    /// </summary>
    public class FolderSelectDialog
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string FileName
        {
            get { return dialog.SelectedPath; }
        }

        public bool ShowDialog(IntPtr hWndOwner)
        {
            return dialog.ShowDialog(new WindowWrapper(hWndOwner)) == DialogResult.OK;
        }
    }
}
