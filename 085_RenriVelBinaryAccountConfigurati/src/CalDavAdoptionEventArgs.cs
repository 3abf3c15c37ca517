/*
 * Event data pairing an adopted CalDAV configuration with its new parent's ID.
 */
using System;

namespace RenriVel.BinaryAccountConfiguration
{
    public class CalDavAdoptionEventArgs : EventArgs
    {
        public Guid NewParentId { get; set; }

        public Guid CalDavId { get; set; }
    }
}
