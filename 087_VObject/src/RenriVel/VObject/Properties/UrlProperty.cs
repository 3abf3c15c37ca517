using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties
{
    /// <summary>
    /// Keeps the address text even when it does not parse; Address is then null.
    /// </summary>
    public abstract class UrlProperty
        : Property
    {
        protected UrlProperty(string name, System.Uri uri)
            : base(name, new Values.Uri(uri))
        { }

        protected UrlProperty(string name, string uri)
            : base(name, new Values.Uri(uri))
        { }

        protected UrlProperty(string name, ParameterCollection parameters, System.Uri uri)
            : base(name, parameters, new Values.Uri(uri))
        { }

        protected UrlProperty(string name, ParameterCollection parameters, string uri)
            : base(name, parameters, new Values.Uri(uri))
        { }

        protected UrlProperty(string name, ParameterCollection parameters, Value value) :
            base(name, parameters, value) { }

        /// <summary>
        /// Returns the Uri of the UrlField, or null if the UrlField is null.
        /// </summary>
        /// <param name="property">The UrlField from which to get the URI.</param>
        /// <returns>The URI of the supplied UrlField, or null if the supplied UrlField is null.</returns>
        [return: NotNullIfNotNull("property")]
        public static implicit operator System.Uri?(UrlProperty? property)
        {
            // Also null when the property's text did not parse as an address.
            return property?.Address;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Values.Uri;
        }

        public string UriValue
        {
            get { return ((Values.Uri) Value).Value; }
            // Any string is accepted; one that does not parse leaves Address null.
            set { Value = new Values.Uri(value); }
        }

        public System.Uri? Address
        {
            // Null when the stored text could not be parsed.
            get { return ((Values.Uri) Value).Address; }
            [param: DisallowNull]
            set { Value = new Values.Uri(value); }
        }
    }
}
