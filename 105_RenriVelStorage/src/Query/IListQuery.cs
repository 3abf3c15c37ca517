namespace RenriVel.Storage.Query;

/// <summary>
/// Mail listesine özel listeleme sorgusu.
/// </summary>
public interface IListQuery
{
    /// <summary>
    /// Sorgunun adını alır.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Sorgu boş mu?
    /// </summary>
    bool Empty { get; }
}
