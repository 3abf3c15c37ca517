namespace RenriVel.Storage.Data;

/// <summary>
/// Depolanılabilir öğe.
/// </summary>
public interface IRepositoryItem
{
    /// <summary>
    /// Öğenin benizersiz ID numarasını alır.
    /// </summary>
    ulong Oid { get; }

    /// <summary>
    /// Mevcut öğenin kopyasını alır.
    /// </summary>
    IRepositoryItem Copy();
}
