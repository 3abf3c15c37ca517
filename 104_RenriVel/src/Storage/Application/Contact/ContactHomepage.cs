/*
 * Wraps one stored contact homepage record and sends each property change through the owning
 * contact item, so callers see change notification rather than raw data edits. Getters read
 * straight from the storage record. Setters do nothing when the value is unchanged. Otherwise they
 * call BeginUpdate, write the record, report the field with UpdateField and call EndUpdate, in
 * that order.
 */
#region Using Directives


using RenriVel.Contact;
using RenriVel.Storage.Data;

#endregion

namespace RenriVel.Storage.Application.Contact
{
    /// <summary>
    /// Application for the <see cref="Data.ContactHomepage" /> class.
    /// It provides change notification for contact homepages.
    /// </summary>
    public class ContactHomepage : IContactHomepage
    {
        /// <summary>
        /// Owning contact item; every setter reports its changes here.
        /// </summary>
        internal ContactItem parentItem;

        internal Data.ContactHomepage dataObject;

        /// <summary>
        /// Wraps the given storage record directly, so reads and writes go to that record.
        /// </summary>
        public ContactHomepage(Data.ContactHomepage storageItem, ContactItem parentItem)
        {
            this.dataObject = storageItem;
            this.parentItem = parentItem;
        }

        /// <summary>
        /// Builds a new storage record from any IContactHomepage, copying its values, instead of
        /// keeping the given object.
        /// </summary>
        public ContactHomepage(IContactHomepage homepage, ContactItem parentItem)
        {
            this.parentItem = parentItem;
            dataObject = new Data.ContactHomepage(0, homepage);
        }

        #region IContactHomepage Members

        public string Description
        {
            get
            {
                return dataObject.Description;
            }

            set
            {
                // Assigning the current value makes no BeginUpdate, UpdateField or EndUpdate
                // calls; setting Description to the text it already holds raises nothing.
                if (Description != value)
                {
                    parentItem.BeginUpdate();
                    dataObject.Description = value;
                    // The field name passed here ("description", "purpose", "url") tells the
                    // parent which value changed; it is reported before EndUpdate closes the
                    // update.
                    parentItem.UpdateField(this, "description");
                    parentItem.EndUpdate();
                }
            }
        }

        public string Purpose
        {
            get
            {
                return dataObject.Purpose;
            }

            set
            {
                if (Purpose != value)
                {
                    parentItem.BeginUpdate();
                    dataObject.Purpose = value;
                    parentItem.UpdateField(this, "purpose");
                    parentItem.EndUpdate();
                }
            }
        }

        public string Url
        {
            get
            {
                return dataObject.Url;
            }

            set
            {
                if (Url != value)
                {
                    parentItem.BeginUpdate();
                    dataObject.Url = value;
                    parentItem.UpdateField(this, "url");
                    parentItem.EndUpdate();
                }
            }
        }

        #endregion
    }
}
