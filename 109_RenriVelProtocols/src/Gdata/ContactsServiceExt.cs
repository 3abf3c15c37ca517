/*
 * Makes the contacts service return a ContactsFeedExt, built on the same URI and this service,
 * wherever the base service would create a ContactsFeed; any other feed is returned unchanged.
 */
using Google.GData.Client;
using Google.GData.Contacts;

namespace RenriVel.Protocols.Gdata
{
    internal class ContactsServiceExt : ContactsService
    {
        public ContactsServiceExt(string applicationName) : base(applicationName)
        {
        }

        protected override AtomFeed CreateFeed(System.Uri uriToUse)
        {
            AtomFeed feed = base.CreateFeed(uriToUse);

            if (feed is ContactsFeed)
            {
                return new ContactsFeedExt(uriToUse, this);
            }

            return feed;
        }
    }
}
