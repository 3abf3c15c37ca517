using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.VObject;

namespace RenriVel.UI
{
    /// <summary>
    /// vCards handed to the program (the "sharing" link of a message): the contacts of a vCard
    /// file, read as VcfImport reads them.
    /// </summary>
    public static class VCardUI
    {
        /// <summary>The contacts of the cards in the file, not yet stored anywhere.</summary>
        public static Task<List<ContactItem>> ImportVCard(string fileName)
        {
            return Task.Run(() =>
            {
                var contacts = new List<ContactItem>();
                using (var stream = File.OpenRead(fileName))
                using (var cardReader = new CardReader(stream))
                {
                    while (stream.Position != stream.Length)
                    {
                        var card = new Card();
                        cardReader.LoadCard(card);
                        contacts.Add(new ContactItem(ContactConvert.ToContact(card)));
                    }
                }
                return contacts;
            });
        }
    }
}
