/*
 * Offers the saved templates in a palette step and opens a new mail from the chosen one. Options
 * follow the template store's sorted order, each titled and searched by template name. The command
 * is built only when the user selects an option.
 */
namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

using static RenriVel.MultiResImageResources;
using RenriVel.UI.CommandPalette.Commands;

internal sealed class NewMailWithTemplateEntry : CommandPaletteMultiStepEntry
{
    public NewMailWithTemplateEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(shortcutResolver,
               138,
               "new_mail_with_template",
               "Command_NewMailWithTemplate_Title",
               "Command_NewMailWithTemplate_Description",
               "Command_NewMailWithTemplate_Keywords",
               CommandPaletteEntryAvailability.HasTemplates,
               Template)
    {
    }

    protected override ICommandPaletteWorkflowSession CreateSession(CommandPaletteContext context)
    {
        return new NewMailWithTemplateWorkflow();
    }

    private sealed class NewMailWithTemplateWorkflow : ICommandPaletteWorkflowSession
    {
        public CommandPaletteStep CreateInitialStep()
        {
            var options = new System.Collections.Generic.List<CommandPaletteStepOption>();

            // Read each time the initial step is built; with no templates the step is empty.
            foreach (var template in Program.Templates.Sorted)
            {
                options.Add(CreateTemplateOption(template));
            }

            return new CommandPaletteStep(
                CommandPaletteResources.GetString("Step_NewMailWithTemplate_Placeholder"),
                options.ToArray());
        }

        private static CommandPaletteStepOption CreateTemplateOption(RenriVel.Storage.Application.Template.Template template)
        {
            // The lambda captures this template, so the new mail is created from the matching
            // template when chosen.
            return new CommandPaletteStepOption(
                title: template.Name,
                description: CommandPaletteResources.GetString("Step_NewMailWithTemplateOption_Description"),
                searchText: template.Name,
                image: Template,
                getTransition: () => new CommandPaletteTransition.ExecuteCommand(
                    MailViewUiCommands.CreateNewMail(template)));
        }
    }
}
