/*
 * Parameter attribute carrying an integer ordinal value fixed at construction; it is not
 * inherited.
 */
namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
sealed class OrdinalAttribute : Attribute
{
    public int Value { get; }

    public OrdinalAttribute(int value)
    {
        Value = value;
    }
}
