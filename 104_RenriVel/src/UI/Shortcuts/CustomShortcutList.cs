/*
 * Builds, once in the static constructor, the default keyboard shortcuts for three forms. The
 * outer map is keyed by form type name, and each form's map goes from action name to key
 * combination. The primary modifier and several bindings differ by operating system, and the chat
 * and AI entries appear only when the matching branding feature flag is set. Every map is wrapped
 * read-only before it is published, while GroupOrder gives each form a separate position number
 * keyed by the same type names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Shortcuts;

public static class CustomShortcutList
{
    /// <summary>
    /// Set only in the static constructor. Both levels are read-only wrappers, so lookups by form
    /// type name and action name can't alter the defaults.
    /// </summary>
    public static IReadOnlyDictionary<string, IReadOnlyDictionary<string, Keys>> CustomShortcuts { get; }

    /// <summary>
    /// Public and writable, unlike CustomShortcuts; holds positions 1 to 3 for the same three form
    /// type names.
    /// </summary>
    public static Dictionary<string, int> GroupOrder;
    static CustomShortcutList()
    {
        GroupOrder = new Dictionary<string, int>
        {
            { "RenriVel.UI.Forms.formMain", 1 },
            { "RenriVel.UI.Forms.formMail", 2 },
            { "RenriVel.UI.Forms.formSendMail", 3 }
        };

        // OS X uses a different modifier, so if we are on OS X use that one instead
        Keys ctrlOrCmd = Keys.Control;
        // Every binding built from ctrlOrCmd follows this swap on macOS and iOS, while bindings
        // written with Keys.Control stay on Control on every platform.
        if (OperatingSystem.IsMacOS() || OperatingSystem.IsIOS())
            ctrlOrCmd = RenriVel.Common.UI.KeysExtensions.DisjointModifier;

        var includeChat = false;
        if (BrandingUtils.Features.HasFlag(ApplicationFeatures.Chat))
            includeChat = true;

        var formMain = new Dictionary<string, Keys>
        {
            { "SearchHeader", ctrlOrCmd | Keys.E },
            { "NewItem", ctrlOrCmd | Keys.N },

            { "NewMail", Keys.Shift | ctrlOrCmd | Keys.M },
            { "NewEvent", Keys.Shift | ctrlOrCmd | Keys.E },
            { "NewEventAllDay", Keys.Shift | ctrlOrCmd | Keys.A },
            { "NewTask", Keys.Shift | ctrlOrCmd | Keys.T },
            { "NewContact", Keys.Shift | ctrlOrCmd | Keys.K },
            { "NewNote", Keys.Shift | ctrlOrCmd | Keys.N },

            { "SendReceiveAll", Keys.F5 },

            { "LayoutMail", ctrlOrCmd | Keys.D1 },
            { "LayoutEvent", ctrlOrCmd | Keys.D2 },
            { "LayoutContact", ctrlOrCmd | Keys.D3 },
            { "LayoutTask", ctrlOrCmd | Keys.D4 },
            { "LayoutNotes", ctrlOrCmd | Keys.D5 },
            { "LayoutAttachments", ctrlOrCmd | Keys.D6 },
            { "LayoutWidgets", ctrlOrCmd | Keys.D7 },
        };
        // With chat enabled on Windows, LayoutChat becomes Control+8, following the seven layout
        // keys Control+1 to Control+7.
        if (includeChat)
            formMain["LayoutChat"] = ctrlOrCmd | Keys.D8;

        // Assigns through the indexer, which adds or overwrites instead of throwing on a duplicate
        // key. On iOS it sets the first three entries but none of the sidebar panel ones, and on
        // platforms other than macOS, iOS and Windows only the else branch of the first test runs.
        void AddPlatformSpecificShortcuts()
        {
            if (OperatingSystem.IsMacOS() || OperatingSystem.IsIOS())
            {
                formMain["NewDistributionList"] = Keys.Alt | Keys.Shift | ctrlOrCmd | Keys.L;
                formMain["FollowUp"] = Keys.Shift | ctrlOrCmd | Keys.L;
                formMain["SidebarLeftToggle"] = ctrlOrCmd | Keys.Alt | Keys.D9;
            }
            else
            {
                formMain["NewDistributionList"] = Keys.Shift | Keys.Control | Keys.L;
                formMain["FollowUp"] = Keys.Insert;
                formMain["SidebarLeftToggle"] = Keys.F9;
            }

            // Only macOS takes this branch; iOS gets no sidebar panel shortcuts, and neither does
            // any platform other than Windows.
            if (OperatingSystem.IsMacOS())
            {
                formMain["SidebarContactDetails"] = ctrlOrCmd | Keys.Alt | Keys.D1;
                formMain["SidebarAgenda"] = ctrlOrCmd | Keys.Alt | Keys.D2;
                formMain["SidebarInvitations"] = ctrlOrCmd | Keys.Alt | Keys.D3;
                if (includeChat)
                    formMain["SidebarChat"] = ctrlOrCmd | Keys.Alt | Keys.D4;
                formMain["SidebarCalendar"] = ctrlOrCmd | Keys.Alt | Keys.D5;
                formMain["SidebarRightToggle"] = ctrlOrCmd | Keys.Alt | Keys.D0;
            }
            else if (OperatingSystem.IsWindows())
            {
                // Remove these for platforms that won't accept them, used control + shift + number instead on Windows
                formMain["SidebarContactDetails"] = Keys.Control | Keys.Shift | Keys.D1;
                formMain["SidebarAgenda"] = Keys.Control | Keys.Shift | Keys.D2;
                formMain["SidebarInvitations"] = Keys.Control | Keys.Shift | Keys.D3;
                if (includeChat)
                    formMain["SidebarChat"] = Keys.Control | Keys.Shift | Keys.D4;
                formMain["SidebarCalendar"] = Keys.Control | Keys.Shift | Keys.D5;
                formMain["SidebarRightToggle"] = Keys.F10;

                // Keys is a flags enum, so the order of the OR operands doesn't matter; this is
                // Control+Shift+Q.
                formMain["QuickTexts"] = Keys.Q | Keys.Control | Keys.Shift;
            }
        }

        AddPlatformSpecificShortcuts();

        // Holds only FollowUp, with the same per-platform binding as the main form's FollowUp.
        var formMail = new Dictionary<string, Keys>();

        if (OperatingSystem.IsMacOS() || OperatingSystem.IsIOS())
            formMail["FollowUp"] = Keys.Shift | ctrlOrCmd | Keys.L;
        else
            formMail["FollowUp"] = Keys.Insert;

        var formNewItem = new Dictionary<string, Keys>();
        // Stored under the formSendMail key below; when the AI flag is absent, that form's map
        // stays empty rather than missing.
        if (BrandingUtils.Features.HasFlag(ApplicationFeatures.AI))
            formNewItem["WritingAssistant"] = Keys.Shift | ctrlOrCmd | Keys.I;

        CustomShortcuts = new Dictionary<string, IReadOnlyDictionary<string, Keys>>
        {
            ["RenriVel.UI.Forms.formMain"] = formMain.AsReadOnly(),
            ["RenriVel.UI.Forms.formMail"] = formMail.AsReadOnly(),
            ["RenriVel.UI.Forms.formSendMail"] = formNewItem.AsReadOnly()
        }.AsReadOnly();
    }
}
