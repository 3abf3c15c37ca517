/*
 * Defines general command palette entries that open settings, accounts, contacts, quick actions,
 * reminders and rules, or start rule creation. They are numbered 1000 to 1007, and each forwards
 * the shortcut resolver and fixed arguments to CommandPaletteSingleStepEntry, with a static lambda
 * calling CommandPaletteUiCommands. Every entry is available under HasMainForm; the
 * natural-language rule entry also requires AISettingsUtils.AIEnabled.
 */
namespace RenriVel.UI.CommandPalette.Entries.SingleStep;

using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.AI;
using RenriVel.UI.Forms;
using static RenriVel.MultiResImageResources;

internal sealed class OpenSettingsEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Number 1000 and id "open_settings". The static lambda captures nothing and ignores its
    /// context argument, so the entry keeps no data of its own.
    /// </summary>
    public OpenSettingsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1000,
            "open_settings",
            "Command_OpenSettings_Title",
            "Command_OpenSettings_Description",
            "Command_OpenSettings_Keywords",
            static _ => CommandPaletteUiCommands.OpenSettings(),
            CommandPaletteEntryAvailability.HasMainForm,
            Customize)
    {
    }
}

internal sealed class OpenAccountsEntry : CommandPaletteSingleStepEntry
{
    public OpenAccountsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1001,
            "open_accounts",
            "Command_OpenAccounts_Title",
            "Command_OpenAccounts_Description",
            "Command_OpenAccounts_Keywords",
            static _ => CommandPaletteUiCommands.OpenAccounts(),
            CommandPaletteEntryAvailability.HasMainForm,
            AccountPolicies)
    {
    }
}

internal sealed class OpenContactsEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// The only entry in this file with a shortcut binding, taken from the formMain menu item
    /// "menuItem_Tools_Contacts".
    /// </summary>
    public OpenContactsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1002,
            "open_contacts",
            "Command_OpenContacts_Title",
            "Command_OpenContacts_Description",
            "Command_OpenContacts_Keywords",
            static _ => CommandPaletteUiCommands.OpenContacts(),
            CommandPaletteEntryAvailability.HasMainForm,
            UserOutline,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Tools_Contacts"))
    {
    }
}

internal sealed class OpenQuickActionsEntry : CommandPaletteSingleStepEntry
{
    public OpenQuickActionsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1003,
            "open_quick_actions",
            "Command_OpenQuickActions_Title",
            "Command_OpenQuickActions_Description",
            "Command_OpenQuickActions_Keywords",
            static _ => CommandPaletteUiCommands.OpenQuickActions(),
            CommandPaletteEntryAvailability.HasMainForm,
            QuickAction)
    {
    }
}

internal sealed class OpenRemindersEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// The icon is written as RenriVel.UI.MultiResImageResources.Reminder because the static import
    /// brings in RenriVel.MultiResImageResources, a different type; the full name selects the
    /// member of the UI-namespace class.
    /// </summary>
    public OpenRemindersEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1004,
            "open_reminders",
            "Command_OpenReminders_Title",
            "Command_OpenReminders_Description",
            "Command_OpenReminders_Keywords",
            static _ => CommandPaletteUiCommands.OpenReminders(),
            CommandPaletteEntryAvailability.HasMainForm,
            RenriVel.UI.MultiResImageResources.Reminder)
    {
    }
}

internal sealed class OpenRulesEntry : CommandPaletteSingleStepEntry
{
    public OpenRulesEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1005,
            "open_rules",
            "Command_OpenRules_Title",
            "Command_OpenRules_Description",
            "Command_OpenRules_Keywords",
            static _ => CommandPaletteUiCommands.OpenRules(),
            CommandPaletteEntryAvailability.HasMainForm,
            Rules)
    {
    }
}

internal sealed class CreateRuleFromLibraryEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Has the same HasMainForm predicate as OpenRulesEntry but calls CreateRuleFromLibrary and
    /// uses the RulesLibrary icon.
    /// </summary>
    public CreateRuleFromLibraryEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1006,
            "create_rule_from_library",
            "Command_CreateRuleFromLibrary_Title",
            "Command_CreateRuleFromLibrary_Description",
            "Command_CreateRuleFromLibrary_Keywords",
            static _ => CommandPaletteUiCommands.CreateRuleFromLibrary(),
            CommandPaletteEntryAvailability.HasMainForm,
            RulesLibrary)
    {
    }
}

internal sealed class CreateRuleFromNaturalLanguagePromptEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// The availability lambda reads AISettingsUtils.AIEnabled on every evaluation, so changing
    /// that setting changes the result without rebuilding the entry. Because &amp;&amp;
    /// short-circuits, the setting is not read when HasMainForm returns false.
    /// </summary>
    public CreateRuleFromNaturalLanguagePromptEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            1007,
            "create_rule_from_natural_language_prompt",
            "Command_CreateRuleFromNaturalLanguagePrompt_Title",
            "Command_CreateRuleFromNaturalLanguagePrompt_Description",
            "Command_CreateRuleFromNaturalLanguagePrompt_Keywords",
            static _ => CommandPaletteUiCommands.CreateRuleFromNaturalLanguagePrompt(),
            ctx => CommandPaletteEntryAvailability.HasMainForm(ctx) && AISettingsUtils.AIEnabled,
            AI)
    {
    }
}
