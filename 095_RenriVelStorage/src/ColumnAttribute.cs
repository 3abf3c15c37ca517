/*
 * Parameter attribute carrying a column name fixed at construction; it is not inherited.
 */
namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
sealed class ColumnAttribute : Attribute
{
    public string Name { get; }

    public ColumnAttribute(string name)
    {
        Name = name;
    }
}
