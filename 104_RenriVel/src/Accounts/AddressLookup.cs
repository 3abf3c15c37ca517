using System;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Provides <see cref="Address" /> objects for other objects.
    /// </summary>
    public class AddressLookup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddressLookup"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="addresses">The addresses.</param>
        public AddressLookup(Schedule.Attendee.StandardAttendeeType type, string displayName,
            params Uri[] addresses)
        {
            Type = type;
            DisplayName = displayName;
            // The array is stored as given, not copied, so later writes to it show through
            // Addresses. With no addresses it is empty, but an explicit null argument is stored as
            // null.
            Addresses = addresses;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Schedule.Attendee.StandardAttendeeType Type
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the addresses.
        /// </summary>
        /// <value>The addresses.</value>
        public Uri[] Addresses
        {
            get;
            private set;
        }
    }
}
