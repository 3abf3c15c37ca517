using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// The application's message box: the system message box with optional caption, buttons, icon
    /// and default button, shown on the owner's UI thread when called from another thread.
    /// </summary>
    public static class MessageBox
    {
        public static DialogResult Show(string text, string caption = null, MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            return System.Windows.Forms.MessageBox.Show(text, caption ?? Application.ProductName, buttons, icon, defaultButton);
        }

        /// <summary>The message box with the application's name as caption, an OK button and the given icon.</summary>
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxIcon icon)
        {
            return Show(owner, text, null, MessageBoxButtons.OK, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption = null, MessageBoxButtons buttons = MessageBoxButtons.OK,
            MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            if (owner is Control control && !control.IsDisposed && control.IsHandleCreated && control.InvokeRequired)
            {
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => Show(owner, text, caption, buttons, icon, defaultButton)));
            }

            if (owner is Control { IsDisposed: true })
            {
                owner = null;
            }

            return owner == null
                ? System.Windows.Forms.MessageBox.Show(text, caption ?? Application.ProductName, buttons, icon, defaultButton)
                : System.Windows.Forms.MessageBox.Show(owner, text, caption ?? Application.ProductName, buttons, icon, defaultButton);
        }
    }
}
