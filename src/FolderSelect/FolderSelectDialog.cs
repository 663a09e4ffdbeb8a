using System;
using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Asks for a folder, owned by the given window. The path comes back in the Windows form the program
    /// splits on ('\'); under Mono, MONO_IOMAP=all maps it back.
    /// </summary>
    public class FolderSelectDialog
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string FileName
        {
            get { return dialog.SelectedPath.Replace('/', '\\'); }
        }

        public bool ShowDialog(IntPtr hWndOwner)
        {
            // Only OK counts as a choice; cancelling returns false. WindowWrapper lets the raw
            // handle act as owner.
            return dialog.ShowDialog(new WindowWrapper(hWndOwner)) == DialogResult.OK;
        }
    }
}
