/*
 * Wraps a stored attendee record and exposes it through IAttendee for a schedule item. Every
 * getter reads straight from dataObject. Every setter first checks whether the value really
 * changes, and only then runs a fixed sequence on parentItem: BeginUpdate, write to dataObject,
 * report the changed field name through UpdateField, then EndUpdate. The parent item therefore
 * batches and persists changes, while this class only changes the shared record. Attendees are
 * either rebuilt from a stored record or created from a read-only IAttendee, and equality and
 * hashing rest on the record's Oid.
 */
using System;

using RenriVel.Contact;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Application.Schedule
{
    /// <summary>
    /// Represents a single attendee of the event, todo or journal.
    /// This object handles database persisting of properties read from renrivel
    /// Attendee object.
    /// </summary>
    public class Attendee<TItem> : IAttendee
        where TItem : ScheduleItem<TItem>, IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, new()
    {
        internal TItem parentItem;
        /// <summary>
        /// Internal, writable data stored as storage item.
        /// </summary>
        internal Storage.Data.Attendee dataObject;

        /// <summary>
        /// Creates a new instance of the attendee
        /// based on an existing storage item.
        /// </summary>
        /// <param name="storageItem">Stored attendee data.</param>
        public Attendee(Storage.Data.Attendee storageItem, TItem parentItem)
        {
            this.dataObject = storageItem;
            this.parentItem = parentItem;
        }

        /// <summary>
        /// Creates a new instance of the AccountAttendeeObject
        /// based on the contents of generic, read-only IAttendee
        /// object read from renrivel.
        /// </summary>
        /// <param name="attendee">Contents of attendee object.</param>
        public Attendee(IAttendee attendee, TItem parentItem)
        {
            this.parentItem = parentItem;
            // Copies the fields of the read-only attendee into a new writable record, passing 0 as
            // its first argument. Nothing is reported to parentItem here, so building the copy
            // does not count as an update.
            this.dataObject = new Storage.Data.Attendee(0, attendee);
        }

        public IContact Contact
        {
            get
            {
                // The contact is looked up again by the stored ContactId on every read; no contact
                // object is cached here.
                return ContactItem.FindContactById(dataObject.ContactId);
            }
            set
            {
                // Only ContactItem values can be linked, because the stored key is the item's
                // DataObject.Oid. Any other IContact, or null, fails the cast, and the assignment
                // is ignored without opening an update.
                var contactItem = value as ContactItem;
                if (contactItem != null)
                {
                    this.parentItem.BeginUpdate();
                    if (dataObject.ContactId != contactItem.DataObject.Oid)
                    {
                        dataObject.ContactId = contactItem.DataObject.Oid;
                    }
                    else
                    {
                        dataObject.ContactId = 0;
                    }
                    this.parentItem.UpdateField(this, "contactId");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return dataObject.DisplayName;
            }
            set
            {
                // Skipping equal values keeps a repeated assignment from opening an update on the
                // parent. The string comparison is ordinal, and null equals null.
                if (this.DisplayName != value)
                {
                    // BeginUpdate and EndUpdate bracket both the record write and the UpdateField
                    // call, so the parent receives the new value and the field name within one
                    // update. Every setter below repeats this order.
                    this.parentItem.BeginUpdate();
                    dataObject.DisplayName = value;
                    // The string tells the parent which field changed. Each setter passes its own
                    // name, such as displayName here.
                    this.parentItem.UpdateField(this, "displayName");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public Uri AttendeeAddress
        {
            get
            {
                return dataObject.AttendeeAddress;
            }
            set
            {
                // URIs are compared through UriCompare.Equals rather than ==, so whether an
                // assignment counts as a change follows that helper's rules.
                if (!RenriVel.Utils.UriCompare.Equals(this.AttendeeAddress, value))
                {
                    this.parentItem.BeginUpdate();
                    dataObject.AttendeeAddress = value;
                    this.parentItem.UpdateField(this, "attendeeAddress");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public AttendeeType Type
        {
            get
            {
                return dataObject.Type;
            }
            set
            {
                // Equals on the enum boxes the value but gives the same answer as ==.
                if (!this.Type.Equals(value))
                {
                    this.parentItem.BeginUpdate();
                    dataObject.Type = value;
                    this.parentItem.UpdateField(this, "type");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public AttendeeRole Role
        {
            get
            {
                return dataObject.Role;
            }
            set
            {
                if (!this.Role.Equals(value))
                {
                    this.parentItem.BeginUpdate();
                    dataObject.Role = value;
                    this.parentItem.UpdateField(this, "role");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public AttendeePartStatus PartStatus
        {
            get
            {
                return dataObject.PartStatus;
            }
            set
            {
                if (!this.PartStatus.Equals(value))
                {
                    this.parentItem.BeginUpdate();
                    dataObject.PartStatus = value;
                    this.parentItem.UpdateField(this, "partStatus");
                    // A change of participation status also asks the parent to refresh its RSVP
                    // flag. This happens inside the same update bracket, so both changes end
                    // together at EndUpdate.
                    this.parentItem.RefreshRsvpFlag();
                    this.parentItem.EndUpdate();
                }
            }
        }

        public bool Rsvp
        {
            get
            {
                // Rsvp is one bit of Flags, and any nonzero result of the mask means the bit is
                // set.
                return (dataObject.Flags & AttendeeObjectFlags.Rsvp) != 0;
            }
            set
            {
                if (this.Rsvp != value)
                {
                    this.parentItem.BeginUpdate();
                    if (value)
                    {
                        // Setting or clearing only the Rsvp bit leaves the other bits of Flags as
                        // they were. The change is reported under the field name flags, not rsvp.
                        dataObject.Flags |= AttendeeObjectFlags.Rsvp;
                    }
                    else
                    {
                        dataObject.Flags &= ~AttendeeObjectFlags.Rsvp;
                    }
                    this.parentItem.UpdateField(this, "flags");
                    this.parentItem.RefreshRsvpFlag();
                    this.parentItem.EndUpdate();
                }
            }
        }

        public Uri[] DelegatedTo
        {
            get
            {
                return dataObject.DelegatedTo;
            }
            set
            {
                // Arrays are compared element by element. A difference in length decides at once;
                // otherwise the first unequal pair sets changed. For example, [a, b] against
                // stored [a, c] stops at index 1 and writes, while [a, b] against stored [a, b]
                // writes nothing.
                bool changed = value.Length != dataObject.DelegatedTo.Length;

                if (!changed)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (!RenriVel.Utils.UriCompare.Equals(value[i], dataObject.DelegatedTo[i]))
                        {
                            changed = true;
                            break;
                        }
                    }
                }
                
                if (changed)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.DelegatedTo = value;
                    this.parentItem.UpdateField(this, "delegatedTo");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public Uri[] DelegatedFrom
        {
            get
            {
                return dataObject.DelegatedFrom;
            }
            set
            {
                // Same length and element-wise check as DelegatedTo, applied to the list of
                // delegators.
                bool changed = value.Length != dataObject.DelegatedFrom.Length;

                if (!changed)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (!RenriVel.Utils.UriCompare.Equals(value[i], dataObject.DelegatedFrom[i]))
                        {
                            changed = true;
                            break;
                        }
                    }
                }

                if (changed)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.DelegatedFrom = value;
                    this.parentItem.UpdateField(this, "delegatedFrom");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public Uri SentBy
        {
            get
            {
                return dataObject.SentBy;
            }
            set
            {
                if (!RenriVel.Utils.UriCompare.Equals(this.SentBy, value))
                {
                    this.parentItem.BeginUpdate();
                    dataObject.SentBy = value;
                    this.parentItem.UpdateField(this, "sentBy");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public int LastSequence
        {
            get
            {
                return dataObject.LastSequence;
            }
            set
            {
                if (this.LastSequence != value)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.LastSequence = value;
                    this.parentItem.UpdateField(this, "lastSequence");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public DateTime LastDtStamp
        {
            get
            {
                return dataObject.LastDtStamp;
            }
            set
            {
                // DateTime inequality compares ticks only. Two stamps with equal ticks but
                // different Kind therefore count as equal, and the new one is not written.
                if (this.LastDtStamp != value)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.LastDtStamp = value;
                    this.parentItem.UpdateField(this, "lastDtStamp");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public string ScheduleStatus
        {
            get
            {
                return dataObject.ScheduleStatus;
            }
            set
            {
                if (this.ScheduleStatus != value)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.ScheduleStatus = value;
                    this.parentItem.UpdateField(this, "scheduleStatus");
                    this.parentItem.EndUpdate();
                }
            }
        }

        public ScheduleAgent ScheduleAgent
        {
            get
            {
                return dataObject.ScheduleAgent;
            }
            set
            {
                if (this.ScheduleAgent != value)
                {
                    this.parentItem.BeginUpdate();
                    dataObject.ScheduleAgent = value;
                    this.parentItem.UpdateField(this, "scheduleAgent");
                    this.parentItem.EndUpdate();
                }
            }
        }
        
        /// <summary>
        /// Two attendees of the same TItem are equal when their records share an Oid. Any other
        /// object falls back to object reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            Attendee<TItem> a = obj as Attendee<TItem>;
            if (a != null)
            {
                return a.dataObject.Oid == this.dataObject.Oid;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The hash is the Oid cast to int, consistent with Equals, which also looks only at
            // the Oid. For example, Oid 42 hashes to 42.
            return (int)this.dataObject.Oid;
        }
    }
}
