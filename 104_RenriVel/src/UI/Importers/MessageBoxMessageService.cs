/*
 * Shows an importer's errors and yes/no questions as message boxes owned by the window given at
 * construction, with each box raised through Marshalling.SafeInvoke on the form returned by
 * Marshalling.InvokeForm.
 */
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Import.Pst;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Importers
{
    /// <summary>
    /// Shows an importer's errors and questions as message boxes over the owner window, on the UI
    /// thread.
    /// </summary>
    internal sealed class MessageBoxMessageService : IMessageService
    {
        private readonly IWin32Window owner;

        public MessageBoxMessageService(IWin32Window owner) => this.owner = owner;

        public void ShowErrorMessage(string text, string caption) =>
            Marshalling.SafeInvoke(Marshalling.InvokeForm, () => MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error));

        public bool ShowErrorQuestion(string text, string caption)
        {
            // The result starts as No and only the box changes it, so the method returns true only
            // for an explicit Yes.
            var result = DialogResult.No;
            Marshalling.SafeInvoke(Marshalling.InvokeForm, () => result = MessageBox.Show(owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error));
            return result == DialogResult.Yes;
        }
    }
}
