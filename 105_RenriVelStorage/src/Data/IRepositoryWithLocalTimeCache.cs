namespace RenriVel.Storage.Data;

/// <summary>
/// Önbelleğe göre yerel zamanı kullanan depolama.
/// </summary>
public interface IRepositoryWithLocalTimeCache
{
    /// <summary>
    /// Yerel zaman önbelleğini geçersiz kılar.
    /// </summary>
    void InvalidateLocalTimeCache();
}
