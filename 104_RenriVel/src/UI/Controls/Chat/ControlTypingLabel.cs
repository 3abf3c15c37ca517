/*
 * Keeps a list of the contacts currently typing and writes a sentence naming them into the given
 * label, rebuilding the text only when the list changes.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Resources.UI;


namespace RenriVel.UI.Controls.Chat
{
    /// <summary>
    /// Shows which contacts are typing
    /// </summary>
    public class ControlTypingLabel
    {
        private readonly LabelEx label;
        private readonly List<IContact> typingContacts = new List<IContact>();

        public ControlTypingLabel(LabelEx label)
        {
            this.label = label;
        }

        public void AddTypingUser(IContact contact)
        {
            // Duplicates, judged by the contact's equality, are ignored, so the label text is not
            // rebuilt.
            if (!typingContacts.Contains(contact))
            {
                typingContacts.Add(contact);
                UpdateText();
            }
        }

        public void RemoveTypingUser(IContact contact)
        {
            if (typingContacts.Remove(contact))
            {
                UpdateText();
            }
        }

        public void ClearTyping()
        {
            typingContacts.Clear();
            this.label.Text = string.Empty;
        }

        private void UpdateText()
        {
            // One contact uses the singular format and any other count the plural; contacts filed
            // as A and B give the plural format filled with "A, B".
            string format = typingContacts.Count == 1
                ? Controls_base.UserIsTyping
                : Controls_base.UsersAreTyping;
            this.label.Text =
                typingContacts.Count > 0
                ? string.Format(format, string.Join(", ", typingContacts.Select(c => c.FileAs)))
                : string.Empty;
        }
    }
}
