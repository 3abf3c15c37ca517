/*
 * Offers a palette command that starts creating a custom message rule, first asking where the rule
 * should live. The single step lists local rules first. It then lists each account that implements
 * IServerRulesAccount and reports SupportsServerRules, in the order AccountManager yields them.
 * Picking an option runs CommandPaletteUiCommands.CreateCustomRule with that account, or with null
 * for local rules.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Resources.UI;
using RenriVel.UI.CommandPalette.Commands;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep
{
    internal sealed class CreateCustomRuleEntry : CommandPaletteMultiStepEntry
    {
        public CreateCustomRuleEntry(ICommandPaletteShortcutResolver shortcutResolver)
            : base(
                shortcutResolver,
                1008,
                "create_custom_rule",
                "Command_CreateCustomRule_Title",
                "Command_CreateCustomRule_Description",
                "Command_CreateCustomRule_Keywords",
                CommandPaletteEntryAvailability.HasMainForm,
                RenriVel.MultiResImageResources.Edit)
        {
        }

        protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
        {
            return new CreateCustomRuleWorkflow();
        }

        private sealed class CreateCustomRuleWorkflow : ICommandPaletteWorkflowSession
        {
            public CommandPaletteStep CreateInitialStep()
            {
                // The local rules option is built from a null account and always comes first.
                List<CommandPaletteStepOption> options = new List<CommandPaletteStepOption>
                {
                    CreateAccountOption(null)
                };

                // Accounts without server rule support are left out. When no account qualifies,
                // the step holds only the local option.
                options.AddRange(Program.AccountManager.AllAccounts
                    .OfType<IServerRulesAccount>()
                    .Where(account => account.SupportsServerRules)
                    .Select(CreateAccountOption));

                return new CommandPaletteStep(
                    CommandPaletteResources.GetString("Step_CreateCustomRuleAccount_Placeholder"),
                    options.ToArray());
            }

            /// <summary>
            /// A null account means local rules: the title, description and keywords come from
            /// fixed resources, and the icon is the Local image. For an account, the title is its
            /// account name and the description its protocol name. Its keywords join those two with
            /// a space.
            /// </summary>
            private static CommandPaletteStepOption CreateAccountOption(IServerRulesAccount? account)
            {
                string title = account?.Configuration.AccountName ?? Controls_base.LocalRules;
                string description = account?.Configuration.ProtocolName
                    ?? CommandPaletteResources.GetString("Step_CreateCustomRuleLocal_Description");
                string keywords = account is null
                    ? CommandPaletteResources.GetString("Step_CreateCustomRuleLocal_Keywords")
                    : title + " " + description;

                // isDefault is true only for the local option. The account reference is captured,
                // and the command is built only when the transition delegate is invoked.
                return new CommandPaletteStepOption(
                    title,
                    description,
                    keywords,
                    account is null ? RenriVel.MultiResImageResources.Local : GetAccountImage(account),
                    () => new CommandPaletteTransition.ExecuteCommand(CommandPaletteUiCommands.CreateCustomRule(account)),
                    isDefault: account is null);
            }

            /// <summary>
            /// Builds a fresh image list per option from the cached avatar at 128 by 128,
            /// registered as the 32 by 32 size.
            /// </summary>
            private static ImageList GetAccountImage(IServerRulesAccount account)
            {
                ImageList imageList = new ImageList();
                imageList.AddImage(AccountAvatarCache.GetAccountImage(account, new Size(128, 128)), ImageListSize.Size32x32);

                return imageList;
            }
        }
    }
}
