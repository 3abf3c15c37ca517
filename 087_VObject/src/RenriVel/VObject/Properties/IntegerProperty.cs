using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.Values;
using Integer = RenriVel.VObject.Values.Integer;

namespace RenriVel.VObject.Properties;

/// <summary>
/// Shows the name and integer in the debugger; IntegerValue throws there if the value is not an
/// Integer.
/// </summary>
[DebuggerDisplay("{name,nq} = {IntegerValue}")]
public abstract class IntegerProperty : Property
{
    protected IntegerProperty(string name, int integerValue)
        : base(name, new Integer(integerValue))
    { }

    protected IntegerProperty(string name, ParameterCollection parameters, int integerValue)
        : base(name, parameters, new Integer(integerValue))
    { }

    protected IntegerProperty(string name, ParameterCollection parameters, Value value)
        : base(name, parameters, value)
    { }

    /// <summary>
    /// Returns the specified IntegerField, or 0 if the IntegerField is null.
    /// </summary>
    /// <param name="property">The IntegerField to convert to an integer.</param>
    /// <returns>The integer value of the supplied IntegerField, or 0 if the IntegerField is null.</returns>
    public static implicit operator int(IntegerProperty property)
    {
        // A null property converts to 0, the same as a property holding zero.
        return property?.IntegerValue ?? 0;
    }

    /// <summary>
    /// Returns the specified IntegerField, or null if the IntegerField is null.
    /// </summary>
    /// <param name="property">The IntegerField to convert to an integer.</param>
    /// <returns>The value of the supplied IntegerField, or null if the supplied IntegerField is null.</returns>
    [return: NotNullIfNotNull("property")]
    public static implicit operator int?(IntegerProperty? property)
    {
        return property?.IntegerValue;
    }

    protected override bool IsAllowedValue(Value value)
    {
        return value is Integer;
    }


    public int IntegerValue
    {
        // Throws InvalidCastException when the value is not an Integer.
        get => ((Integer) Value).Value;
        set => Value = new Integer(value);
    }
}
