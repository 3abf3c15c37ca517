/*
 * Plugs custom pieces into the Google Contacts client. ContactsRequestExt swaps in
 * ContactsServiceExt and then re-runs PrepareService on it. ContactsFeedExt attaches a FileAs
 * element to every entry it creates, so fileAs values can be read and set through extension calls.
 */
using System;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.Contacts;

namespace RenriVel.Protocols.Gdata
{
    class ContactsRequestExt : ContactsRequest
    {
        public ContactsRequestExt(RequestSettings settings)
            : base(settings)
        {
            this.Service = new ContactsServiceExt(settings.Application);
            this.PrepareService();
        }
    }


    class ContactsFeedExt : ContactsFeed
    {
        public ContactsFeedExt(Uri uriBase, IService iService) : base(uriBase, iService)
        {
        }

        public override AtomEntry CreateFeedEntry()
        {
            var entry = base.CreateFeedEntry();
            entry.AddExtension(new ContactConvert.FileAs());
            return entry;
        }
    }
}
