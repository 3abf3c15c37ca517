/*
 * Declares the account operations callers use: list stored cloud storage accounts, save or remove
 * one by name, and get a provider for a named account.
 */
using RenriVel.Protocols.CloudStorage.ICloudStorageProviders;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public interface ICloudStorageManager
{
    Task<List<ICloudStorageAccountConfiguration>?> GetAvailableAccountsAsync();
   
    Task<bool> SaveNewCloudAccountAsync(ICloudStorageAccountConfiguration accountConfiguration);
    
    Task<bool> RemoveCloudAccountAsync(string accountName);

    Task<ICloudStorageProvider?> GetProvider(string accountName);
}
