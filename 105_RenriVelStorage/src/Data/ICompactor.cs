using System;

namespace RenriVel.Storage.Data;

/// <summary>
/// Sıkıştırıcı.
/// </summary>
public interface ICompactor : IDisposable
{
    /// <summary>
    /// Bir <see cref="ICompactable"/> arayüzünü listeye ekler.
    /// </summary>
    void Register(ICompactable repository);
    
    /// <summary>
    /// Bir <see cref="ICompactable"/> arayüzünü listeden çıkartır.
    /// </summary>
    void Unregister(ICompactable repository);

    /// <summary>
    /// Sıkıştırıcı threadını aktif yapar.
    /// </summary>
    void Wake(ICompactable repository);
    
    /// <summary>
    /// Repository'de aktivite olduğunu belirtir.
    /// </summary>
    void NotifyActivity();
}
