namespace RenriVel.Protocols.Jabber.Registration
{
    /// <summary>
    /// The kinds of registration form field the client shows: plain text, a password, a fixed label,
    /// or a hidden value sent back as it came.
    /// </summary>
    public enum FieldType
    {
        Text,
        Password,
        Fixed,
        Hidden
    }
}
