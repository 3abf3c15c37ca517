namespace RenriVel.Imap.Base;

/// <summary>
/// The text that stands for an enum field on the wire when it differs from the field's own name;
/// read by SequenceComparable.FromEnum and OverridenImapCapabilities.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
internal sealed class StringValueAttribute : Attribute
{
    public string? Value { get; }

    public StringValueAttribute(string? value) => Value = value;
}
