
namespace RenriVel.VObject.NoteParameters;

/// <summary>
/// Represents the VALUE parameter.
/// </summary>
public class ValueType : Parameter
{
    /// <summary>
    /// Represents the file value: BINARY
    /// </summary>
    public static readonly ValueType Binary = new("BINARY");

    /// <summary>
    /// Represents the file value: DATE-TIME
    /// </summary>
    public static readonly ValueType DateTime = new("DATE-TIME");

    /// <summary>
    /// Represents the file value: TEXT
    /// </summary>
    public static readonly ValueType Text = new("TEXT");

    /// <summary>
    /// Represents the file value: URI
    /// </summary>
    public static readonly ValueType Uri = new("URI");

    /// <summary>
    /// The parameter value as given; any string is accepted, not just the four shared instances.
    /// </summary>
    private readonly string value;

    /// <summary>
    /// Creates a new instance of the ValueType class.
    /// </summary>
    /// <param name="value">The value to assign.</param>
    public ValueType(string value) : base("VALUE")
    {
        // Stored unchanged with no validation, so unknown value types pass through as written.
        this.value = value;
    }

    /// <inheritdoc/>
    public override string Value
    {
        // Returns the stored text exactly as given to the constructor.
        get { return value; }
    }
}
