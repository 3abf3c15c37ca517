/*
 * Presents the parent contact's stored homepage records as IContactHomepage wrappers. Count reads
 * the storage list directly. Enumeration builds each wrapper lazily and keeps it in the inherited
 * items map, keyed by its storage record.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

using RenriVel.Contact;

#endregion

namespace RenriVel.Storage.Application.Contact
{
    /// <summary>
    /// Application for the <see cref="ContactHomepage" /> class.
    /// </summary>
    public class ContactHomepageCollection : DependentItemCollection<IContactHomepage, ContactItem, Storage.Data.IContactRepositoryItem>
    {
        public ContactHomepageCollection(ContactItem parentItem)
            : base(parentItem)
        {
        }

        #region DependentItemCollection<ContactHomepage,Contact> Members

        public override int Count
        {
            get
            {
                return parentItem.DataObject.HomePages.Count;
            }
        }

        /// <summary>
        /// A record gets a wrapper only on its first enumeration; later passes find it in items and
        /// yield that same object.
        /// </summary>
        public override IEnumerator<IContactHomepage> GetEnumerator()
        {
            foreach (Data.ContactHomepage item in parentItem.DataObject.HomePages)
            {
                IContactHomepage homepageItem;
                if (items.TryGetValue(item, out homepageItem) == false)
                {
                    homepageItem = new ContactHomepage(item, parentItem);
                    items[item] = homepageItem;
                }

                yield return homepageItem;
            }
        }

        /// <summary>
        /// Wraps a copy of the given homepage in a new storage record; it is not added to items
        /// here.
        /// </summary>
        protected override IContactHomepage CreateApplicationItem(IContactHomepage item)
        {
            return new ContactHomepage(item, parentItem);
        }

        #endregion
    }
}
