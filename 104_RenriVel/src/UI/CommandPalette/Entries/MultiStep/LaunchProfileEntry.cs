/*
 * Lists the startup profiles so the user can launch a different one, and is available only when
 * more than one profile exists. Creating a session requires the main form, because the active
 * theme is read from it to decide whether profile images are drawn dark. The session copies the
 * profile list once. The profile whose path matches the running database location gets its own
 * description and is preselected in the step. Choosing a profile returns a command that launches
 * it.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Profiles;
using RenriVel.Common.UI.Themes;
using static RenriVel.MultiResImageResources;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;

internal sealed class LaunchProfileEntry : CommandPaletteMultiStepEntry
{
    public LaunchProfileEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               1021,
               "launch_profile",
               "Command_LaunchProfile_Title",
               "Command_LaunchProfile_Description",
               "Command_LaunchProfile_Keywords",
               CommandPaletteEntryAvailability.HasMultipleProfiles,
               DistributionList)
    {
    }

    protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        // Throws instead of continuing, because the theme lookup on the next line needs the main
        // form.
        var mainForm = context.MainForm ?? throw new InvalidOperationException("Launching a profile requires the main form.");
        return new LaunchProfileWorkflow(ThemeManager.Instance.GetActiveTheme(mainForm).IsDarkTheme);
    }

    private sealed class LaunchProfileWorkflow : ICommandPaletteWorkflowSession
    {
        private readonly bool isDarkTheme;
        private readonly StartupProfile[] profiles;

        public LaunchProfileWorkflow(bool isDarkTheme)
        {
            this.isDarkTheme = isDarkTheme;
            // Copies the profiles at construction, so later changes do not affect this session.
            profiles = [.. ProfileManager.Instance.Profiles];
        }

        public CommandPaletteStep CreateInitialStep()
        {
            // Each profile is paired with its built option so the current profile's option can be
            // picked out without building it a second time.
            var profileOptions = profiles.Select(profile => (Profile: profile, Option: CreateProfileOption(profile))).ToArray();
            // FirstOrDefault yields null when no profile is current; if several match, the first
            // one in list order is preselected.
            var selectedOption = profileOptions.Where(profileOption => IsCurrentProfile(profileOption.Profile))
                                               .Select(profileOption => profileOption.Option)
                                               .FirstOrDefault();
            var options = new System.Collections.Generic.List<CommandPaletteStepOption>(profileOptions.Length + 1);
            options.AddRange(profileOptions.Select(profileOption => profileOption.Option));

            // The third argument marks the option that starts out selected.
            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_LaunchProfile_Placeholder"),
                                          options.ToArray(),
                                          selectedOption);
        }

        private CommandPaletteStepOption CreateProfileOption(StartupProfile profile)
        {
            var title = ProfileManager.Instance.GetProfileDisplayName(profile);
            var description = CommandPaletteResources.GetString(
                IsCurrentProfile(profile) ? "Step_LaunchProfileCurrent_Description" : "Step_LaunchProfile_Description");

            return new CommandPaletteStepOption(title,
                                               description,
                                               title + " " + CommandPaletteResources.GetString("Step_LaunchProfile_Keywords"),
                                               CreateProfileImage(profile),
                                               () => new CommandPaletteTransition.ExecuteCommand(CommandPaletteUiCommands.LaunchProfile(profile)),
                                               acceptingInput: false);
        }

        /// <summary>
        /// Compares ordinal and ignoring case, so a profile path differing from the database
        /// location only in letter case still counts as current.
        /// </summary>
        private static bool IsCurrentProfile(StartupProfile profile) =>
            profile.Path.Equals(Program.DbLocation, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Builds a new image list per option, holding one 128×128 image drawn from the profile's
        /// color for the session's theme.
        /// </summary>
        private ImageList CreateProfileImage(StartupProfile profile)
        {
            var imageList = new ImageList();
            imageList.AddImage(ProfileManager.Instance.GetProfileImage(profile.Color, 128, isDarkTheme), ImageListSize.Size128x128);
            return imageList;
        }
    }
}
