namespace MSGDuplicatesRemover
{
    using System.Windows.Forms;

    public partial class MainWindow
    {
        /// <summary>
        /// A message box shown above every other window, even when it is called from a worker thread.
        /// </summary>
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string text, string caption)
            {
                return Show(text, caption, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
            {
                using (Form topmostForm = new Form())
                {
                    topmostForm.Size = new System.Drawing.Size(1, 1);
                    topmostForm.StartPosition = FormStartPosition.Manual;
                    topmostForm.Location = new System.Drawing.Point(SystemInformation.VirtualScreen.Right + 10, SystemInformation.VirtualScreen.Bottom + 10);
                    topmostForm.ShowInTaskbar = false;
                    topmostForm.TopMost = true;
                    topmostForm.Show();
                    topmostForm.Focus();
                    topmostForm.BringToFront();
                    DialogResult result = MessageBox.Show(topmostForm, text, caption, buttons);
                    return result;
                }
            }
        }
    }
}
