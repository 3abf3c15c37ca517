namespace RenriVel.Storage.Data;

/// <summary>
/// Depolanılabilir ve sıkıştırılabilir.
/// </summary>
public interface ICompactable
{
    /// <summary>
    /// Boş sayfa sayısını alır.
    /// </summary>
    long GetFreePageCount();

    /// <summary>
    /// Verilen sayfa sayısı kadar sıkıştırır.
    /// </summary>
    long Compact(long pages);

    /// <summary>
    /// Compactor slot indeksi.
    /// </summary>
    int CompactorSlot { get; set; }
}
