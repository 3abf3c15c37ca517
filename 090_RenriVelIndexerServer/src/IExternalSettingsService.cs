namespace RenriVel.Indexer.Server;

/// <summary>
/// The implementation is supplied through Program.InjectDependencies, and SetExternalSettingValue
/// is called before each item is extracted, so it must be in place before indexing begins.
/// </summary>
public interface IExternalSettingsService
{
    /// <summary>
    /// Get value from Registry.
    /// </summary>
    /// <typeparam name="T">Type of value expected. Result will be converted to this type.</typeparam>
    /// <param name="valueName">Name of value to get</param>
    /// <param name="defaultValue">Value to return if Registry key or value cannot be read</param>
    /// <param name="subKey">Registry subkey path if the value is not placed directly to parent application key.</param>
    T GetExternalSettingValue<T>(string valueName, T defaultValue, string? subKey = null);

    /// <summary>
    /// Set value to Registry.
    /// </summary>
    /// <typeparam name="T">Type of value to set.</typeparam>
    /// <param name="valueName">Name of value to set.</param>
    /// <param name="value">The new value.</param>
    /// <param name="subKey">Registry subkey where to store the value if the value is not placed directly to parent application key.</param>
    void SetExternalSettingValue<T>(string valueName, T value, string? subKey = null);
}
