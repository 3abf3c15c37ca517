namespace RenriVel.Storage.Query;

/// <summary>
/// Matches items that have no unique id yet (never stored on the server).
/// </summary>
public class EmptyUniqueIdQuery()
    : IsNullQuery("uniqueId");
