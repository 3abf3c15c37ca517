/*
 * Offers the user's mail rules in a one-step palette list and runs the chosen one. Each session
 * snapshots the rules once, leaving out rules of the offline type, and lists them in the order the
 * rule manager returns. Every option shares one description and icon. Its search text appends
 * shared keywords to the rule name, so a generic search term matches every rule.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.UserRules;
using static RenriVel.MultiResImageResources;
using RenriVel.Storage.Rule;
using RenriVel.UI.CommandPalette.Commands;

internal sealed class ExecuteRuleEntry : CommandPaletteMultiStepEntry
{
    public ExecuteRuleEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               146,
               "execute_rule",
               "Command_ExecuteRule_Title",
               "Command_ExecuteRule_Description",
               "Command_ExecuteRule_Keywords",
               CommandPaletteEntryAvailability.HasExecutableRules,
               PlayOutlined)
    {
    }

    protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        return new ExecuteRuleWorkflow();
    }

    private sealed class ExecuteRuleWorkflow : ICommandPaletteWorkflowSession
    {
        /// <summary>
        /// Evaluated once per session, when the session is constructed, so rules changed after the
        /// palette opens do not show up in this list.
        /// </summary>
        private readonly IRule[] rules = [.. Program.MailFilterManager.UserRules.GetRules()
                                                   .Where(rule => rule.Type != RuleType.Offline)
                                                   .Cast<IRule>()];

        public CommandPaletteStep CreateInitialStep()
        {
            var options = new List<CommandPaletteStepOption>(rules.Length + 1);
            // Options follow the snapshot order, one per rule.
            options.AddRange(rules.Select(CreateRuleOption));

            return new CommandPaletteStep(CommandPaletteResources.GetString("Step_ExecuteRule_Placeholder"), options.ToArray());
        }

        private static CommandPaletteStepOption CreateRuleOption(IRule rule)
        {
            var title = rule.Name;

            // Search text is the rule name plus a space and the localized keywords, for example
            // "Archive old" followed by the keyword string.
            return new CommandPaletteStepOption(title,
                                               CommandPaletteResources.GetString("Step_ExecuteRule_Description"),
                                               title + " " + CommandPaletteResources.GetString("Step_ExecuteRule_Keywords"),
                                               Rules,
                                               () => new CommandPaletteTransition.ExecuteCommand(MailViewUiCommands.ExecuteRule(rule)));
        }
    }
}
