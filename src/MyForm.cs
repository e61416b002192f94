namespace MSVC_Test02
{
    /// <summary>
    /// The main window; its flags in Module1 start and stop the refresh worker.
    /// </summary>
    public class MyForm : System.Windows.Forms.Form
    {
        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            Module1.myForm_IsRunning = true;
        }

        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            Module1.myForm_IsQuitting = true;
            base.OnFormClosing(e);
        }
    }
}
