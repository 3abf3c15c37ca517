using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Profiles;

namespace RenriVel;

/// <summary>
/// The start-up profiles: named data folders the program can be started with (/dblocation), each with
/// the colour that marks its windows. The list is kept in a file beside the default profile folder, so
/// every profile sees the same list; the profile in use is always part of it.
/// </summary>
public sealed class ProfileManager
{
	private static readonly Lazy<ProfileManager> instance = new(() => new ProfileManager());

	private readonly List<StartupProfile> profiles = new();

	private ProfileManager()
	{
		Load();
	}

	public static ProfileManager Instance => instance.Value;

	/// <summary>Raised after a profile was added, renamed or removed.</summary>
	public event EventHandler<EventArgs>? ProfilesChanged;

	/// <summary>Raised when the images that stand for the profiles may have changed.</summary>
	public event EventHandler<EventArgs>? ProfileImagesChanged;

	/// <summary>The known profiles, the one in use included.</summary>
	public IReadOnlyList<StartupProfile> Profiles => profiles;

	private static string ListFile =>
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), BrandingUtils.BrandName + ".Profiles.json");

	/// <summary>The profile whose folder the program runs on.</summary>
	public StartupProfile GetCurrentProfile()
	{
		return profiles.FirstOrDefault(p => SamePath(p.Path, Program.DbLocation))
			?? new StartupProfile(string.Empty, Program.DbLocation, Color.Empty);
	}

	/// <summary>The name the user gave the profile (empty for the initial profile).</summary>
	public string? GetProfileName(StartupProfile profile) => profile.Name;

	/// <summary>The name shown for the profile: its own name, or the initial profile's caption.</summary>
	public string GetProfileDisplayName(StartupProfile profile)
	{
		return string.IsNullOrWhiteSpace(profile.Name) ? Resources.UI.Forms.InitialProfile : profile.Name;
	}

	/// <summary>Adds a profile for the given folder and saves the list; launches it when asked.</summary>
	public StartupProfile Add(string name, string path, Color color, bool launch)
	{
		var profile = new StartupProfile(name, path, color);
		profiles.Add(profile);
		Save();
		ProfilesChanged?.Invoke(this, EventArgs.Empty);
		ProfileImagesChanged?.Invoke(this, EventArgs.Empty);
		if (launch)
			LaunchProfile(null, profile, string.Empty);
		return profile;
	}

	/// <summary>Gives the profile a new name and saves the list.</summary>
	public void Rename(StartupProfile profile, string name)
	{
		if (string.IsNullOrWhiteSpace(name))
			throw new ArgumentException(Resources.UI.Forms.ProfileNameAndPathRequired, nameof(name));
		if (profiles.Any(p => p != profile && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
			throw new ArgumentException(Resources.UI.Forms.ProfileNameExists, nameof(name));

		profile.Name = name;
		Save();
		ProfilesChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Takes the profile off the list and, when asked, deletes its folder. The profile in use cannot be
	/// removed.
	/// </summary>
	public void Remove(StartupProfile profile, bool deleteData)
	{
		if (SamePath(profile.Path, Program.DbLocation))
			throw new InvalidOperationException(Resources.UI.Forms.ProfilesCannotDeleteCurrentProfile);

		profiles.Remove(profile);
		Save();
		ProfilesChanged?.Invoke(this, EventArgs.Empty);
		ProfileImagesChanged?.Invoke(this, EventArgs.Empty);

		if (deleteData && Directory.Exists(profile.Path))
			Directory.Delete(profile.Path, true);
	}

	/// <summary>
	/// A round badge of the profile colour, <paramref name="size"/> pixels wide; a profile without a
	/// colour gets a ring in the text colour of the theme.
	/// </summary>
	public Bitmap GetProfileImage(Color color, int size, bool isDarkTheme)
	{
		size = Math.Max(size, 1);
		var bitmap = new Bitmap(size, size);
		using var graphics = Graphics.FromImage(bitmap);
		graphics.SmoothingMode = SmoothingMode.AntiAlias;
		var bounds = new RectangleF(0.5f, 0.5f, size - 1.5f, size - 1.5f);
		if (color.IsEmpty || color.A == 0)
		{
			using var pen = new Pen(isDarkTheme ? Color.White : Color.Black, Math.Max(1f, size / 12f));
			graphics.DrawEllipse(pen, bounds);
		}
		else
		{
			using var brush = new SolidBrush(color);
			graphics.FillEllipse(brush, bounds);
		}
		return bitmap;
	}

	/// <summary>The profile badge at menu-image size for the given control's scale.</summary>
	public Bitmap GetProfileMenuImage(Color color, Control parent, bool isDarkTheme)
	{
		return GetProfileImage(color, ScaleUtils.Scale(parent, 16), isDarkTheme);
	}

	/// <summary>
	/// Makes the full path of a profile folder from what the user typed; false when it is empty or no
	/// valid path.
	/// </summary>
	public static bool TryGetFullProfilePath(string path, out string fullPath)
	{
		fullPath = string.Empty;
		if (string.IsNullOrWhiteSpace(path))
			return false;
		try
		{
			fullPath = Path.GetFullPath(Environment.ExpandEnvironmentVariables(path));
			return true;
		}
		catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is PathTooLongException || exception is System.Security.SecurityException)
		{
			return false;
		}
	}

	/// <summary>
	/// Starts the program on the profile's folder, with the extra command line given; the profile in use
	/// only brings its main window to the front.
	/// </summary>
	public static void LaunchProfile(Control? parent, StartupProfile profile, string arguments)
	{
		if (SamePath(profile.Path, Program.DbLocation))
		{
			UI.UIUtils.FindMainForm()?.Activate();
			return;
		}

		try
		{
			Process.Start(Application.ExecutablePath, $"/dblocation \"{profile.Path}\" {arguments}".TrimEnd());
		}
		catch (Exception exception)
		{
			Common.UI.MessageBox.Show(parent, exception.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}

	private static bool SamePath(string? a, string? b)
	{
		return !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b)
			&& string.Equals(Path.GetFullPath(a).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(b).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
	}

	private sealed class StoredProfile
	{
		public string? Name { get; set; }
		public string? Path { get; set; }
		public int Color { get; set; }
	}

	private void Load()
	{
		try
		{
			if (File.Exists(ListFile))
			{
				foreach (var stored in JsonSerializer.Deserialize<List<StoredProfile>>(File.ReadAllText(ListFile)) ?? new())
				{
					if (!string.IsNullOrEmpty(stored.Path))
						profiles.Add(new StartupProfile(stored.Name ?? string.Empty, stored.Path!, stored.Color == 0 ? Color.Empty : Color.FromArgb(stored.Color)));
				}
			}
		}
		catch (Exception exception) when (exception is IOException || exception is JsonException || exception is UnauthorizedAccessException)
		{
			Trace.TraceError($"Failed to read the profile list \"{ListFile}\": {exception}");
		}

		// The profile in use is always on the list.
		if (!string.IsNullOrEmpty(Program.DbLocation) && !profiles.Any(p => SamePath(p.Path, Program.DbLocation)))
			profiles.Insert(0, new StartupProfile(string.Empty, Program.DbLocation, Color.Empty));
	}

	private void Save()
	{
		var stored = profiles.Select(p => new StoredProfile { Name = p.Name, Path = p.Path, Color = p.Color.IsEmpty ? 0 : p.Color.ToArgb() }).ToList();
		File.WriteAllText(ListFile, JsonSerializer.Serialize(stored));
	}
}
