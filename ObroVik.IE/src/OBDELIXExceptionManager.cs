/*
 * Shows a library error in a message box. It adds the exception's text under a "Details:" heading
 * and turns the library's default-button choice into the WinForms one.
 */
using System;
using System.Windows.Forms;

namespace ObroVik.IE
{
    /// <summary>
    /// Shows an error of the library to the user: the caption, the message and the exception's
    /// details.
    /// </summary>
    internal static class OBDELIXExceptionManager
    {
        internal enum UserErrorDefaultButton
        {
            Default,
            Button1,
            Button2,
            Button3
        }

        internal static DialogResult ShowDialog(string caption, string message, Exception e, MessageBoxButtons buttons, MessageBoxIcon icon, UserErrorDefaultButton defButton)
        {
            // Default and Button1 both give the first button.
            MessageBoxDefaultButton button = defButton == UserErrorDefaultButton.Button2 ? MessageBoxDefaultButton.Button2
                : defButton == UserErrorDefaultButton.Button3 ? MessageBoxDefaultButton.Button3 : MessageBoxDefaultButton.Button1;
            // With no exception the message stands alone. Otherwise a blank line, the heading and
            // e.ToString(), which includes the stack trace, follow it.
            string details = e == null ? string.Empty : Environment.NewLine + Environment.NewLine + "Details:" + Environment.NewLine + e.ToString();
            return MessageBox.Show(message + details, caption, buttons, icon, button);
        }
    }
}
