using RenriVel.Storage.Backup;
using System;
using System.Threading;

namespace RenriVel.Storage.Data;

/// <summary>
/// Depolama interface'i.
/// </summary>
public interface IRepositoryBase : IDisposable, ICompactable, IBackupCapableRepository
{
    /// <summary>
    /// Veri deposunu onarır.
    /// </summary>
    /// <param name="mode">Onarım türü.</param>
    long Repair(RepairMode mode, CancellationToken token);

    /// <summary>
    /// Depolanılacak veri tabanını checkpoint eder.
    /// </summary>
    void CheckpointDatabase();
}

/// <summary>
/// <see cref="IRepositoryBase"/> sınıfı için onarım modu.
/// </summary>
[Flags]
public enum RepairMode
{
    /// <summary>
    /// Tutarlılığı kontrol eder.
    /// </summary>
    Consistency = 1,
    /// <summary>
    /// Veri tabanını yeniden indeksler.
    /// </summary>
    Reindex = 2
}
