namespace RenriVel.Common.UI.Profiles;

/// <summary>
/// Implementation a profiles provider for <see cref="StartupProfile"/> values.
/// </summary>
public interface IProfilesProvider
{
    /// <summary>
    /// Gets the current <see cref="StartupProfile"/> value.
    /// </summary>
    StartupProfile CurrentProfile { get; }

    /// <summary>
    /// Notifies if the current <see cref="StartupProfile"/> changed.
    /// </summary>
    event EventHandler<StartupProfileEventArgs>? CurrentProfileChanged;

    /// <summary>
    /// Provides data for the <see cref="CurrentProfileChanged" /> event.
    /// </summary>
    public class StartupProfileEventArgs(StartupProfile profile) : EventArgs
    {
        /// <summary>
        /// Gets the current <see cref="StartupProfile"/>.
        /// </summary>
        public StartupProfile Profile { get; } = profile;
    }
}
