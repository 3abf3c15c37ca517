using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a METHOD property.
    /// </summary>
    public class Method : TextProperty
    {
        /// <summary>
        /// Gets an immutable @"PUBLISH" method.
        /// </summary>
        public static readonly Method Publish = new ImmutableMethod(@"PUBLISH");

        /// <summary>
        /// Gets an immutable @"REQUEST" method.
        /// </summary>
        public static readonly Method Request = new ImmutableMethod(@"REQUEST");

        /// <summary>
        /// Gets an immutable @"REPLY" method.
        /// </summary>
        public static readonly Method Reply = new ImmutableMethod(@"REPLY");

        /// <summary>
        /// Gets an immutable @"ADD" method.
        /// </summary>
        public static readonly Method Add = new ImmutableMethod(@"ADD");

        /// <summary>
        /// Gets an immutable @"CANCEL" method.
        /// </summary>
        public static readonly Method Cancel = new ImmutableMethod(@"CANCEL");

        /// <summary>
        /// Gets an immutable @"REFRESH" method.
        /// </summary>
        public static readonly Method Refresh = new ImmutableMethod(@"REFRESH");

        /// <summary>
        /// Gets an immutable @"COUNTER" method.
        /// </summary>
        public static readonly Method Counter = new ImmutableMethod(@"COUNTER");

        /// <summary>
        /// Gets an immutable @"DECLINECOUNTER" method.
        /// </summary>
        public static readonly Method DeclineCounter = new ImmutableMethod(@"DECLINECOUNTER");

        /// <summary>
        /// Backs the shared static methods above, which must not be changed because every caller
        /// holds the same instance.
        /// </summary>
        private class ImmutableMethod : Method
        {
            public ImmutableMethod(string value) : base(value)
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
        /// Initializes a new instance of the <see cref="Method"/> class.
        /// </summary>
        /// <param name="method">Method name, such as @"PUBLISH" or @"REQUEST".</param>
        public Method(string method) : base(@"METHOD", method)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Method"/> class.
        /// </summary>
        /// <param name="parameters">Parameters to assign to the property.</param>
        /// <param name="method">Method name, such as @"PUBLISH" or @"REQUEST".</param>
        public Method(ParameterCollection parameters, string method)
            : base(@"METHOD", parameters, method)
        {
        }

        /// <summary>
        /// Used for parsed input; a parsed method is mutable even when its text matches one of the
        /// shared instances.
        /// </summary>
        public Method(ParameterCollection parameters, Value value)
            : base(@"METHOD", parameters, value)
        {
        }

        /// <summary>
        /// Always builds a plain, mutable Method, so cloning a shared instance yields an editable
        /// copy.
        /// </summary>
        public override Property Clone()
        {
            return new Method(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
