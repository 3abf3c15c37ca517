/*
 * Builds the palette's context from the window it opens over and from whichever view control is
 * active in that window.
 */
using System.Windows.Forms;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Forms;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// Describes the main window the palette opens over and the view active in it.
    /// </summary>
    internal sealed class CommandPaletteContextProvider : ICommandPaletteContextProvider
    {
        public CommandPaletteContext GetContext(Control owner = null)
        {
            // An owner on a form that is not the main form, or no owner at all, falls back to the
            // main form UIUtils finds.
            var mainForm = owner?.FindForm() as formMain ?? UIUtils.FindMainForm();
            var view = mainForm?.ActiveViewControl;

            // Only the cast that matches the active view gives a context, so at most one view
            // context is set.
            return new CommandPaletteContext(
                mainForm,
                (view as ControlMainViewMail)?.CreateMailViewCommandContext(),
                (view as ControlMainViewEvent)?.CreateCalendarViewCommandContext(),
                (view as ControlMainViewTask)?.CreateTaskViewCommandContext(),
                (view as ControlMainViewContact)?.CreateContactViewCommandContext(),
                (view as ControlMainViewNote)?.CreateNoteViewCommandContext());
        }
    }
}
