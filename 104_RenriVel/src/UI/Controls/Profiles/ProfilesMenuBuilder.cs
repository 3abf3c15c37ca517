/*
 * Fills a menu item collection from scratch with one entry per profile, in ProfileManager order,
 * followed by a separator and a Manage Profiles entry that opens the Profiles settings page. Each
 * profile entry launches that profile with the parent as owner and is tagged with its profile. The
 * current profile is shown in bold, or as checked on macOS.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Profiles;
using RenriVel.Resources.UI;
using RenriVel.UI;
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.Profiles;

internal static class ProfilesMenuBuilder
{
    public static void Populate(ToolStripItemCollection items, Control parent)
    {
        // Clearing first lets callers repopulate on every click or open without getting duplicate
        // entries.
        items.Clear();

        foreach (var profile in ProfileManager.Instance.Profiles)
        {
            // The icon comes from the profile colour and the dark or light state of the parent's
            // theme.
            var item = new ToolStripMenuItemEx(ProfileManager.Instance.GetProfileDisplayName(profile), 
				                          ProfileManager.Instance.GetProfileMenuImage(profile.Color,
                                                                                      parent,ThemeManager.Instance.GetActiveTheme(parent).IsDarkTheme),
                                          (s,e) => ProfileManager.LaunchProfile(parent, profile, "")){AllowImageInvert = false};
            item.Tag = profile;
            items.Add(item);

            if (profile.IsCurrent() == true)
            {
                if((OperatingSystem.IsMacOS() == true))
                {
                    // Mac can not mark text-only menu items in bold out of the box...
                    item.Checked = true;
                }
                else
                {
                    item.Font = new Font(item.Font, FontStyle.Bold);
                }
            }
        }

        items.Add("-");
        var menuManageProfiles = new ToolStripMenuItemEx { Text = global::RenriVel.Resources.UI.Forms.ManageProfiles };
        menuManageProfiles.Click += (s, args) => UISettingsManager.ShowSettings("Profiles");
        items.Add(menuManageProfiles);
    }
}
