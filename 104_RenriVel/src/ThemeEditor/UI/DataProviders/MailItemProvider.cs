using System;
using System.Linq;
using System.Text;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    /// <summary>
    /// A demo message, not stored in any folder, for the previews that show one mail.
    /// </summary>
    public static class MailItemProvider
    {
        /// <summary>
        /// A plain-text message from the first demo contact to the second, received now, carrying
        /// the first two mail categories so the category preview has clouds to show.
        /// </summary>
        public static MailItem GetMailItem()
        {
            MailAddress from = MailAddress.CreateFromValid(ContactItemProvider.Contact1Name, ContactItemProvider.Contact1Email);
            MailAddress to = MailAddress.CreateFromValid(ContactItemProvider.Contact2Name, ContactItemProvider.Contact2Email);

            var body = new MailComposer.MimePart(Encoding.UTF8.GetBytes(Resources.Visualizers.SampleText))
            {
                MediaType = "text/plain",
                CharSet = "utf-8"
            };

            var mail = new MailComposer(
                new MailEnvelope(DateTime.Now, Resources.Visualizers.SampleText, from, from, from,
                    new(to), new(), new(), new(), new(), new MessageId(from), MailImportance.Normal),
                body);

            return new MailItem(mail, (string)null, DateTime.Now,
                categoryNames: Program.CategoryManager[ItemType.Mail].Take(2).Select(c => c.Name).ToList());
        }
    }
}
