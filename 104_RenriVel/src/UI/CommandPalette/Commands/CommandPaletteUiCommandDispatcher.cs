using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.UI.CommandPalette.Commands
{
    /// <summary>
    /// Runs the palette's commands on the main window in front (the palette is opened from it and
    /// hands its command over on the UI thread).
    /// </summary>
    public sealed class CommandPaletteUiCommandDispatcher : IApplicationCommandDispatcher
    {
        public Type CommandType => typeof(CommandPaletteUiCommand);

        public Task ExecuteAsync(IApplicationCommand command, CancellationToken cancellationToken)
        {
            var mainForm = UIUtils.FindMainForm();
            if (mainForm != null && !cancellationToken.IsCancellationRequested)
                ((CommandPaletteUiCommand)command).Execute(mainForm);
            return Task.CompletedTask;
        }
    }
}
