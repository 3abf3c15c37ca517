namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// Graph Multi-Value Extended Property
/// https://docs.microsoft.com/en-us/graph/api/resources/multivaluelegacyextendedproperty
/// </summary>
public enum PropertyType
{
    /// <summary>
    /// Property Type Int
    /// </summary>
    Integer,
    /// <summary>
    /// Property Type DateTime
    /// </summary>
    SystemTime,
    /// <summary>
    /// Property Type String
    /// </summary>
    String,
    /// <summary>
    /// Property Type Bool
    /// </summary>
    Boolean
}
