namespace MSGDuplicatesRemover
{
    using System.Windows.Forms;

    public partial class MainWindow
    {
        /// <summary>
        /// A message box shown above every other window; called from a worker thread, it opens on the main window's
        /// thread (Mono draws text through pango, which is not safe on two threads at once).
        /// </summary>
        public static class TopMostMessageBox
        {
            public static DialogResult Show(string text, string caption)
            {
                return Show(text, caption, MessageBoxButtons.OK);
            }

            public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
            {
                for (int i = 0; i < Application.OpenForms.Count; i++)
                {
                    MainWindow window = Application.OpenForms[i] as MainWindow;
                    if (window != null && window.InvokeRequired)
                    {
                        return (DialogResult)window.Invoke(new System.Func<DialogResult>(() => Show(text, caption, buttons)));
                    }
                }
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
