/*
 * Shows the UI-thread exception in an ExceptionDialog and closes the application when the user
 * picks Abort. If the dialog cannot be built or shown, a fixed "Fatal Error" box appears and the
 * application exits.
 */
using System;
using ILEditor;

namespace WinIL
{
    //El Handler de nuestra excepción
    internal class ThreadExceptionHandler
    {
        public void Application_ThreadException(
                    object sender,
                    System.Threading.ThreadExceptionEventArgs e)
        {

            try
            {
                ExceptionDialog ed = new ExceptionDialog(e.Exception);
                System.Windows.Forms.DialogResult res = ed.ShowDialog();
                // Any result other than Abort returns from the handler, so the application keeps
                // running after the exception.
                if (res == System.Windows.Forms.DialogResult.Abort)
                {
                    System.Windows.Forms.Application.Exit();
                }
            }
            catch
            {
                // Fatal Error Windows Application
                try
                {
                    System.Windows.Forms.MessageBox.Show("Fatal Error", "Fatal Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                }
                finally
                {
                    // This is in finally, so Exit still runs even if the fallback message box
                    // throws.
                    System.Windows.Forms.Application.Exit();
                }
            }
        }

        private System.Windows.Forms.DialogResult ShowThreadExceptionDialog(Exception ex)
        {
            string errorMsg = "Excepción no controlada:\n\n" +
                ex.Message + "\n\n" +
                ex.GetType() + "\n\n" +
                "Volcado de pila:\n" +
                ex.StackTrace;
            return System.Windows.Forms.MessageBox.Show(errorMsg, "Error de la aplicación", System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore, System.Windows.Forms.MessageBoxIcon.Stop);

        }
    }
}
