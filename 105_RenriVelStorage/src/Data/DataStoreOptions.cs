using System;

namespace RenriVel.Storage.Data;

/// <summary>
/// Seçenekler, veri depolu çalıştırılma işlemlerinde kullanılacak seçenekleri belirtmek için kullanılır.
/// </summary>
[Flags]
public enum DataStoreOptions
{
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
    SingleFileDatabase = 16
}
