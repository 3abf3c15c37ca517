/*
 * Parameter attribute carrying a name string fixed at construction; it is not inherited.
 */
namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
sealed class ParameterAttribute : Attribute
{
    public string Name { get; }

    public ParameterAttribute(string name)
    {
        Name = name;
    }
}
