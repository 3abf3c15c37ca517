/*
 * Stores cloud storage account configurations in an SQLite-backed store and turns a stored account
 * into a provider object for its service. Constructing a manager creates the Data/Storage folder
 * and starts a background move of older JSON account files from that folder into the database. The
 * public methods list, save and remove accounts by name. Each call uses its own source-generated
 * JSON context, disposed when the call ends. GetProvider looks an account up by name and picks a
 * provider by its service id.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.CloudStorage.AmazonS3;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.ICloudStorageProviders;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Storage.SQLite;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public partial class CloudStorageManager : ICloudStorageManager, IDisposable
{
    [JsonSerializable(typeof(ICloudStorageAccountConfiguration))]
    [JsonSerializable(typeof(DropboxAccountConfiguration))]
    [JsonSerializable(typeof(GoogleDriveAccountConfiguration))]
    [JsonSerializable(typeof(IceWarpAccountConfiguration))]
    [JsonSerializable(typeof(LeitzCloudAccountConfiguration))]
    [JsonSerializable(typeof(NextCloudAccountConfiguration))]
    [JsonSerializable(typeof(OneDriveAccountConfiguration))]
    [JsonSerializable(typeof(OwnCloudAccountConfiguration))]
    [JsonSerializable(typeof(VboxxCloudCloudStorageProvider))]
    private partial class AccountJsonSourceGenerationContext : JsonSerializerContext, IAccountJsonSerializerContext;
    
    
    /// <summary>
    /// Relative path, so GetFullPath resolves it against the process's current directory; a
    /// different working directory gives a different storage folder.
    /// </summary>
    private static readonly string _folderPath = Path.Combine(@"Data", @"Storage");

    public CloudStorageManager()
    {
        var absoluteFoldername = Path.GetFullPath(_folderPath);
        // CreateDirectory also succeeds when the folder already exists, so every new manager can
        // run this step.
        Directory.CreateDirectory(absoluteFoldername);
        
        // Fire-and-forget: the constructor returns before migration finishes, so accounts from old
        // files may not be in the database yet when the first lookups run. Any exception, such as
        // malformed JSON in one file, ends the migration and is dropped; files not yet moved stay
        // on disk and are tried again by the next manager constructed.
        _ = Task.Run(async () =>
        {
            try
            {
                await MigrateFilesystemConfigToSQLiteAsync();
            }
            catch (Exception e)
            {
                
            }
        });

    }

    /// <summary>
    /// Moves each readable account file into the database and deletes the file only once
    /// UpdateAsync reports success, so a failed write leaves the file for a later run.
    /// </summary>
    private static async Task MigrateFilesystemConfigToSQLiteAsync()
    {
        var absoluteFoldername = Path.GetFullPath(_folderPath);
        // Only the top folder is searched, not its subfolders.
        IList<string> files = Directory.GetFiles(absoluteFoldername, "*.account")
            .Concat(Directory.GetFiles(absoluteFoldername, "*.config"))
            .Concat(Directory.GetFiles(absoluteFoldername, "*.dat"))
            .ToList();
       
        List<ICloudStorageAccountConfiguration> accountConfigurations = [];
        // The generated context carries metadata for the interface and each concrete configuration
        // type listed on AccountJsonSourceGenerationContext; await using disposes it when the
        // method ends.
        await using AccountJsonSourceGenerationContext serializer = new();
        IAccountJsonSerializerContext accountJsonSerializerContext = serializer;
        foreach (var file in files)
        {

            byte[] bytes = await File.ReadAllBytesAsync(file);

            // Deserialize returns null for a JSON null literal, and such a file is neither moved
            // nor deleted.
            var accountConfiguration = JsonSerializer.Deserialize(bytes,
                accountJsonSerializerContext.ICloudStorageAccountConfiguration);

            if (accountConfiguration != null)
            {

                // Entries missing a name, service URI or service id are skipped and their files
                // kept, since the name is the database key and the service id selects the
                // provider.
                if (string.IsNullOrEmpty(accountConfiguration.AccountName) ||
                    string.IsNullOrEmpty(accountConfiguration.ServiceUri) ||
                    string.IsNullOrEmpty(accountConfiguration.CloudStorageServiceId))
                {
                    continue;
                }
                
                // The account is written under its AccountName key.
                var result = await SQLiteDatabase.UpdateAsync(serializer.ICloudStorageAccountConfiguration,accountConfiguration, accountConfiguration.AccountName);
                if (result)
                {
                    File.Delete(file);
                }

            }
        }
        
    }

    /// <summary>
    /// Returns null when no account has this name, when the service id has no case below, or when
    /// the id names a service but the stored object is of another type; for example id "DropBox" on
    /// a GoogleDriveAccountConfiguration reaches the break and then the final return null.
    /// </summary>
    public async Task<ICloudStorageProvider?> GetProvider(string accountName)
    {
       
        
        var cloudStorageAccount = await GetAccountAsync(accountName, _folderPath);
        if (cloudStorageAccount != null)
            switch (cloudStorageAccount.CloudStorageServiceId)
            {
                // Ids are matched exactly and case-sensitively, so "Dropbox" would reach default.
                case "DropBox":
                {
                    if (cloudStorageAccount is DropboxAccountConfiguration dropboxAccountConfiguration)
                    {
                        var dropBoxCloudStorageProvider = new DropBoxCloudStorageProvider(dropboxAccountConfiguration);
                        return dropBoxCloudStorageProvider;
                    }

                    break;
                }

                case "GoogleDrive":
                {
                    if (cloudStorageAccount is GoogleDriveAccountConfiguration googleDriveAccountConfiguration)
                    {
                        var googleDriveCloudStorageProvider =
                            new GoogleDriveCloudStorageProvider(googleDriveAccountConfiguration);
                        return googleDriveCloudStorageProvider;
                    }

                    break;
                }

                case "LeitzCloud":
                {
                    if (cloudStorageAccount is LeitzCloudAccountConfiguration leitzAccountConfiguration)
                    {
                        var leitzCloudStorageProvider = new LeitzCloudCloudStorageProvider(leitzAccountConfiguration);
                        return leitzCloudStorageProvider;
                    }

                    break;
                }

                case "NextCloud":
                {
                    if (cloudStorageAccount is NextCloudAccountConfiguration nextcloudAccountConfiguration)
                    {
                        var nextCloudCloudStorageProvider =
                            new NextCloudCloudStorageProvider(nextcloudAccountConfiguration);
                        return nextCloudCloudStorageProvider;
                    }

                    break;
                }

                case "OneDrive":
                {
                    if (cloudStorageAccount is OneDriveAccountConfiguration oneDriveAccountConfiguration)
                    {
                        var oneDriveDrivesStorageProvider = new OneDriveDrivesStorageProvider(
                            oneDriveAccountConfiguration);
                        return oneDriveDrivesStorageProvider;
                    }

                    break;
                }

                case "OwnCloud":
                {
                    if (cloudStorageAccount is OwnCloudAccountConfiguration ownCloudAccountConfiguration)
                    {
                        var ownCloudCloudStorageProvider = new OwnCloudCloudStorageProvider(
                            ownCloudAccountConfiguration);
                        return ownCloudCloudStorageProvider;
                    }

                    break;
                }

                case "VBoxxCloud":
                {
                    // This case matches the stored object against VboxxCloudCloudStorageProvider,
                    // the same type registered on the JSON context, and passes it to
                    // VBoxxCloudStorageProvider.
                    if (cloudStorageAccount is VboxxCloudCloudStorageProvider vBoxxAccountConfiguration)
                    {
                        var vBoxxCloudStorageProvider = new VBoxxCloudStorageProvider(
                            vBoxxAccountConfiguration);
                        return vBoxxCloudStorageProvider;
                    }

                    break;
                }

                default:
                {
                    // Only writes to the console; the caller still gets null.
                    Console.WriteLine("Your service is not a cloud service - Current Supported: Dropbox or Google");
                    break;
                }
            }

        return null;
    }

    /// <summary>
    /// The public methods pass the fixed storage folder to private overloads that do the database
    /// work.
    /// </summary>
    public Task<List<ICloudStorageAccountConfiguration>?> GetAvailableAccountsAsync()
    {

        return GetAvailableAccountsAsync(_folderPath);
    }


    public Task<bool> SaveNewCloudAccountAsync(ICloudStorageAccountConfiguration accountConfiguration)
    {
        return SaveNewCloudAccountAsync(accountConfiguration, _folderPath);
    }

    public Task<bool> RemoveCloudAccountAsync(string accountName)
    {

        return RemoveCloudAccountAsync(accountName, _folderPath);
    }

    private async Task<List<ICloudStorageAccountConfiguration>?> GetAvailableAccountsAsync(string folderpath)
    {
        await using AccountJsonSourceGenerationContext serializer = new();
        IAccountJsonSerializerContext accountJsonSerializerContext = serializer;

        // Reads every stored configuration through the interface type info.
        var cloudAccounts = await SQLiteDatabase.GetAllAsync(
            accountJsonSerializerContext.ICloudStorageAccountConfiguration);
        // ToList builds a new list, so the caller can change it without touching the query result.
        return cloudAccounts.ToList();
    }

    private async Task<bool> SaveNewCloudAccountAsync(ICloudStorageAccountConfiguration accountConfiguration,
        string folderPath)
    {
        // Throws a plain Exception on null before any database call, instead of returning false.
        if (accountConfiguration == null)
        {
            throw new Exception("AccountConfiguration is null!");
        }

        await using AccountJsonSourceGenerationContext serializer = new();
        IAccountJsonSerializerContext accountJsonSerializerContext = serializer;
        
        // Keyed by AccountName, so saving again with the same name targets the same entry.
        var result = await SQLiteDatabase.AddOrUpdateAsync(serializer.ICloudStorageAccountConfiguration,accountConfiguration,
            accountConfiguration.AccountName);
       


        return result;
    }

    private async Task<bool> RemoveCloudAccountAsync(string accountName, string folderpath)
    {
        await using AccountJsonSourceGenerationContext serializer = new();
        IAccountJsonSerializerContext accountJsonSerializerContext = serializer;
        
        // Passes null as the value under accountName through UpdateAsync, with no separate delete
        // call; the bool is whatever the store reports.
        var result = await SQLiteDatabase.UpdateAsync(serializer.ICloudStorageAccountConfiguration, null, accountName);
        return result;
    }

    private async Task<ICloudStorageAccountConfiguration?> GetAccountAsync(string name, string folderpath)
    {
        await using AccountJsonSourceGenerationContext serializer = new();
        IAccountJsonSerializerContext accountJsonSerializerContext = serializer;
        
        
        // Looks up the first stored configuration whose AccountName column equals name;
        // GetProvider treats a null result as no account.
        var cloudAccounts =
            await SQLiteDatabase.GetFirstAsync<ICloudStorageAccountConfiguration>(
                accountJsonSerializerContext.ICloudStorageAccountConfiguration, "AccountName", name);
        return cloudAccounts;
    }

    /// <summary>
    /// Nothing to release here: every JSON context is created and disposed inside its own method.
    /// </summary>
    public void Dispose()
    {
    }
}
