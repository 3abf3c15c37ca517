/*
 * Lists the two matching choices, exact name or ignoring case, for setter-less properties.
 */
#region Using Directives


#endregion

namespace RenriVel.UI.Themes
{
    public enum PropertiesWithoutSetMapping
    {
        NonPublicFieldIdenticallyNamed,
        NonPublicFieldIgnoreCase,
    }
}
