namespace Windows.Win32;

/// <summary>
/// Interface for COM object that contains an IID that corresponds to that object's class.
/// </summary>
public interface IComIID
{
    /// <summary>
    /// Gets the IID.
    /// </summary>
    static abstract ref readonly global::System.Guid Guid { get; }
}
