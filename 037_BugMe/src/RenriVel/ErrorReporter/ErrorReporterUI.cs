using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.ErrorReporter
{
    /// <summary>
    /// The error dialog in its plainest form: the error text, a description and e-mail box, and
    /// Send / Don't send buttons, plus a restart choice when offered.
    /// </summary>
    public class ErrorReporterUI : IErrorReporterUI
    {
        private readonly string title;

        public ErrorReporterUI(string title)
        {
            this.title = title;
        }

        public ErrorFormResult ShowErrorForm(string message, bool showRestart, string email)
        {
            using var form = new Form
            {
                Text = this.title,
                ClientSize = new Size(600, 460),
                StartPosition = FormStartPosition.CenterScreen,
                FormBorderStyle = FormBorderStyle.Sizable,
                MinimizeBox = false,
            };
            var details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = message, Bounds = new Rectangle(10, 10, 580, 220), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            var descriptionLabel = new Label { Text = "What were you doing when the error occurred?", Bounds = new Rectangle(10, 240, 580, 20), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            var description = new TextBox { Multiline = true, Bounds = new Rectangle(10, 262, 580, 90), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            var emailLabel = new Label { Text = "Your e-mail address:", Bounds = new Rectangle(10, 362, 140, 20), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            var emailBox = new TextBox { Text = email ?? string.Empty, Bounds = new Rectangle(150, 360, 440, 20), Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            var restart = new CheckBox { Text = "Restart the application", Checked = showRestart, Visible = showRestart, Bounds = new Rectangle(10, 392, 300, 22), Anchor = AnchorStyles.Left | AnchorStyles.Bottom };
            var send = new Button { Text = "Send", DialogResult = DialogResult.OK, Bounds = new Rectangle(410, 422, 85, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            var dontSend = new Button { Text = "Don't send", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(505, 422, 85, 28), Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            form.Controls.AddRange(new Control[] { details, descriptionLabel, description, emailLabel, emailBox, restart, send, dontSend });
            form.AcceptButton = send;
            form.CancelButton = dontSend;
            bool sendError = form.ShowDialog() == DialogResult.OK;
            return new ErrorFormResult(description.Text, sendError, emailBox.Text, showRestart && restart.Checked);
        }

        public void ShowCouldNotSendReportMessage(string error, string filename)
        {
            MessageBox.Show(
                "The error report could not be sent (" + error + ").\r\nIt was saved to the file " + filename +
                " in your documents folder; please send it to support.",
                this.title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowFailedCreatingErrorFileMessage(string message)
        {
            MessageBox.Show("The error report could not be saved: " + message, this.title,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
