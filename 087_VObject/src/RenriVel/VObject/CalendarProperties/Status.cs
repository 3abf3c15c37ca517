using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a STATUS property.
    /// </summary>
    public class Status : TextProperty
    {
        /// <summary>
        /// Immutable @"TENTATIVE" status.
        /// </summary>
        public static readonly Status Tentative = new ImmutableStatus(@"TENTATIVE");

        /// <summary>
        /// Immutable @"CONFIRMED" status.
        /// </summary>
        public static readonly Status Confirmed = new ImmutableStatus(@"CONFIRMED");

        /// <summary>
        /// Immutable @"CANCELLED" status.
        /// </summary>
        public static readonly Status Cancelled = new ImmutableStatus(@"CANCELLED");

        /// <summary>
        /// Immutable @"NEEDS-ACTION" status.
        /// </summary>
        public static readonly Status NeedsAction = new ImmutableStatus(@"NEEDS-ACTION");

        /// <summary>
        /// Immutable @"COMPLETED" status.
        /// </summary>
        public static readonly Status Completed = new ImmutableStatus(@"COMPLETED");

        /// <summary>
        /// Immutable @"IN-PROCESS" status.
        /// </summary>
        public static readonly Status InProcess = new ImmutableStatus(@"IN-PROCESS");

        /// <summary>
        /// Immutable @"DRAFT" status.
        /// </summary>
        public static readonly Status Draft = new ImmutableStatus(@"DRAFT");

        /// <summary>
        /// Immutable @"FINAL" status.
        /// </summary>
        public static readonly Status Final = new ImmutableStatus(@"FINAL");

        /// <summary>
        /// Backs the shared static statuses above, which must not change because every caller holds
        /// the same instance.
        /// </summary>
        private class ImmutableStatus : Status
        {
            public ImmutableStatus(string value) : base(value)
            {
            }

            /// <summary>
            /// Makes the base class reject changes to these shared instances.
            /// </summary>
            protected override bool IsImmutable
            {
                get
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Any text is accepted, not only the shared values above.
        /// </summary>
        public Status(string status) : base(@"STATUS", status)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Status"/> class with the specified status value.
        /// </summary>
        /// <param name="parameters">The parameters to give the property.</param>
        /// <param name="status">The status value.</param>
        public Status(ParameterCollection parameters, string status)
            : base(@"STATUS", parameters, status)
        {
        }

        /// <summary>
        /// Used for parsed input; a parsed status is mutable even when its text matches a shared
        /// instance.
        /// </summary>
        public Status(ParameterCollection parameters, Value value)
            : base(@"STATUS", parameters, value)
        {
        }

        /// <summary>
        /// Always builds a plain, mutable Status, so cloning a shared instance yields an editable
        /// copy.
        /// </summary>
        public override Property Clone()
        {
            return new Status(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
