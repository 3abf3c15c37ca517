using System.Collections.Generic;
using System.Linq;
using global::RenriVel.Common.UI.Controls.ControlTextBox;
using global::RenriVel.Mail;
using global::RenriVel.Storage.Application;
using global::RenriVel.Storage.Application.Contact;
using global::RenriVel.Storage.Query;
using global::RenriVel.Storage.Query.TextConversion;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Textové pole kontaktu s LinkLabelem pro přidání CC a BCC a custom zmínkami
    /// </summary>
    public class ControlContactTextBoxWithLinkLabelAndMentions : ControlContactTextBoxWithLinkLabel
    {
        #region Nested types

        /// <summary>
        /// Subclasses mark blocks added as mentions, so GetMentions and RemoveMention can tell them
        /// apart from blocks typed in as ordinary recipients.
        /// </summary>
        private class MentionContactTextBlock : ContactTextBlock
        {
            public MentionContactTextBlock(ControlContactTextBox textBox, ContactItem contact, MailAddress email)
                : base(textBox, contact, email) { }
        }

        private class MentionMailAddressTextBlock : MailAddressTextBlock
        {
            public MentionMailAddressTextBlock(string caption, MailAddress address)
                : base(caption, address) { }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Vrátí výčet kontaktů a zmínek v zadaném textu
        /// </summary>
        /// <returns>Výčet kontaktů a zmínek v zadaném textu</returns>
        public IEnumerable<ContactWithAddress> GetMentions()
        {
            // Text still being typed is parsed into blocks first, so a mention not yet confirmed
            // is also counted.
            tryParseTextInCurrentBlock(true);
            foreach(TextBlock b in TextBlocks)
            {
                if(b is MentionContactTextBlock c)
                {
                    // Groups are never reported as mentions; a contact with no email is reported
                    // with MailAddress.Invalid.
                    if(c.Contact.Type != global::RenriVel.Contact.ContactType.DistributionList)
                        yield return new ContactWithAddress(c.Contact, c.Email ?? MailAddress.Invalid);
                }
                else if(b is MentionMailAddressTextBlock d)
                    yield return new ContactWithAddress(null, d.Address);
            }
        }

        /// <summary>
        /// Přidá zmínku na kontakt nebo e-mailovou adresu.
        /// </summary>
        /// <param name="address">E-mailová adresa, která se má použít při zjištění, který kontakt je pro zmínku použit.</param>
        /// <param name="contact">Kontakt na který je zmínka přidána</param>
        /// <param name="lookupContact">Pokusit se dohledat kontakt na základě zadané e-mailové adresy a jména příjemce?</param>
        public void AddMention(MailAddress address, ContactItem contact, bool lookupContact)
        {
            // An invalid address is ignored without adding any block.
            if(address.Address == MailAddress.Invalid.Address) return;

            if(lookupContact && contact == null)
            {
                // Only Person contacts qualify; when several match, one with a caption comes
                // first, then one with an avatar.
                contact = Program.AccountManager
                    .FindContactByEmailAndDisplayName(address.Address, address.Name, false, false)
                    .Where(ci => ci.Type == global::RenriVel.Contact.ContactType.Contact)
                    .OrderBy(ci => ci.BaseCaption == null ? 1 : 0) // Preferovat záznam s popiskem
                    .ThenBy(ci => ci.Avatar == null ? 1 : 0) // Preferovat záznam s fotkou
                    .FirstOrDefault();
            }
            if(contact != null)
            {
                // Group contacts are never added as mentions, whether passed in or found by
                // lookup.
                if(contact.Type == global::RenriVel.Contact.ContactType.DistributionList)
                    return;

                // The false argument means the block is not inserted at the caret position.
                addOrInsertTextBlock(new MentionContactTextBlock(this, contact, address), false);
            }
            else
                addOrInsertTextBlock(new MentionMailAddressTextBlock(UseShortNames ? address.ToShortString() : address.ToDisplayString(), address), false);
        }

        /// <summary>
        /// Odebere zmínky na kontakty a e-mailové adresy.
        /// </summary>
        /// <param name="address">E-mailová adresa zmínky</param>
        public void RemoveMention(MailAddress address)
        {
            // Matching blocks are collected first and removed afterwards, because TextBlocks is
            // being enumerated.
            var tbs = new List<TextBlock>();
            foreach(var tb in TextBlocks)
            {
                // A block is removed when it is a mail-address mention with this address, or a
                // contact mention whose email equals it; other blocks are kept.
                if (tb is not MentionMailAddressTextBlock sctb || !sctb.Address.EqualAddress(address))
                {
                    if (tb is not MentionContactTextBlock cb || cb.Email == null || !cb.Email.EqualAddress(address))
                        continue;
                }
                tbs.Add(tb);
            }
            removeTextBlocks(tbs, true);
        }

        #endregion
    }
}
