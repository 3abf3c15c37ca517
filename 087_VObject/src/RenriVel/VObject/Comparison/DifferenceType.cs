/*
 * Kinds of change found when comparing components; components can only be added or removed, with
 * no value-changed kind.
 */
namespace RenriVel.VObject.Comparison
{
    public enum DifferenceType
    {
        PropertyAdded,
        PropertyRemoved,
        PropertyValueChanged,
        ParameterAdded,
        ParameterRemoved,
        ParameterValueChanged,
        ComponentAdded,
        ComponentRemoved,
    }
}
