using System.Drawing;

namespace RenriVel.Common.UI.Profiles;

/// <summary>
/// A start-up profile: a named data folder the program can be started with, and the colour that
/// marks its windows.
/// </summary>
public class StartupProfile
{
    public StartupProfile(string name, string path, Color color)
    {
        Name = name;
        Path = path;
        Color = color;
    }

    /// <summary>
    /// Gets or sets the name given by the user.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the profile's data folder.
    /// </summary>
    public string Path { get; set; }

    /// <summary>
    /// Gets or sets the profile colour; empty or transparent means none.
    /// </summary>
    public Color Color { get; set; }
}
