using System;

namespace RenriVel.Storage.Data;

/// <summary>
/// Seçenekler, veri depolu çalıştırılma işlemlerinde kullanılacak seçenekleri belirtmek için kullanılır.
/// </summary>
[Flags]
public enum DataStoreOptions
{
    /// <summary>
    /// No option.
    /// </summary>
    None = 0,

    /// <summary>
    /// Sıkıştırıcı kullanma seçeneği.
    /// </summary>
    NoCompactor = 1,

    /// <summary>
    /// Veri depolu sadece okumak için açılacak.
    /// </summary>
    ReadOnly = NoCompactor | 2,

    /// <summary>
    /// Kapatma sırasında otomatik checkpoint yapılmayacak.
    /// </summary>
    NoCheckpointOnClose = 4,

    /// <summary>
    /// Senkronize mod kullanılmayacak.
    /// </summary>
    NoSynchronization = 8,

    /// <summary>
    /// Veri deposu tek bir dosyada oluşturulacak.
    /// </summary>
    SingleFileDatabase = 16,

    /// <summary>
    /// Deleted content is overwritten in the files (SQLite secure_delete), not left in free pages.
    /// </summary>
    ForceDelete = 32,

    /// <summary>
    /// The write-ahead log is truncated after each checkpoint instead of being kept up to its size limit.
    /// </summary>
    TruncateLog = 64,

    /// <summary>
    /// The store the repair tool opens: no compactor runs while it checks and repairs.
    /// </summary>

    /// <summary>
    /// The store the backup tool reads while the program may still run: no compactor and no checkpoint on close.
    /// </summary>
    BackupMode = NoCompactor | NoCheckpointOnClose
}
