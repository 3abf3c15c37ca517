
namespace RenriVel.VObject.NoteParameters;

/// <summary>
/// Represents the ENCODING parameter.
/// </summary>
public class Encoding : Parameter
{
    /// <summary>
    /// The parameter value as given; it is neither normalised nor checked against the known
    /// encodings.
    /// </summary>
    private readonly string value;

    /// <summary>
    /// Represents the file value: 8BIT
    /// </summary>
    public static readonly Encoding EightBit = new("8BIT");

    /// <summary>
    /// Represents the file value: BASE64
    /// </summary>
    public static readonly Encoding Base64 = new("BASE64");

    /// <summary>
    /// Represents the file value: quoted-printable
    /// </summary>
    public static readonly Encoding QuotedPrintable = new("quoted-printable");

    /// <summary>
    /// Creates a new instance of the Encoding class.
    /// </summary>
    /// <param name="value">The value to assign.</param>
    public Encoding(string value) : base("ENCODING")
    {
        this.value = value;
    }
        
    /// <summary>
    /// Implicitly converts a string to an Encoding instance.
    /// </summary>
    /// <param name="value">The string to convert.</param>
    /// <returns>The converted encoding.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("value")]
    public static implicit operator Encoding(string value)
    {
        // A null string stays null instead of becoming an Encoding with no value.
        return value == null ? null : new Encoding(value);
    }

    /// <summary>
    /// Implicitly converts an Encoding instance to a string value.
    /// </summary>
    /// <param name="encoding">The encoding instance to convert.</param>
    /// <returns>The underlying string value.</returns>
    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("encoding")]
    public static implicit operator string(Encoding encoding)
    {
        // A null encoding converts to a null string, so the two conversions round-trip null both
        // ways.
        return encoding == null ? null : encoding.Value;
    }

    /// <inheritdoc/>
    public override string Value
    {
        // Returns the stored text unchanged, case included, as in quoted-printable.
        get { return value; }
    }
}
