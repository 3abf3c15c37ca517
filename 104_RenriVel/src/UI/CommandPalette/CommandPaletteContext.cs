using RenriVel.UI.Forms;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// What the palette sees when it opens: the main form it belongs to (if any) and the context of
    /// the view that is active there (at most one of the view contexts is set).
    /// </summary>
    internal sealed class CommandPaletteContext
    {
        public CommandPaletteContext(formMain? mainForm,
                                     MailViewCommandContext? mailView = null,
                                     CalendarViewCommandContext? calendarView = null,
                                     TaskViewCommandContext? taskView = null,
                                     ContactViewCommandContext? contactView = null,
                                     NoteViewCommandContext? noteView = null)
        {
            MainForm = mainForm;
            MailView = mailView;
            CalendarView = calendarView;
            TaskView = taskView;
            ContactView = contactView;
            NoteView = noteView;
        }

        public formMain? MainForm { get; }

        public MailViewCommandContext? MailView { get; }

        public CalendarViewCommandContext? CalendarView { get; }

        public TaskViewCommandContext? TaskView { get; }

        public ContactViewCommandContext? ContactView { get; }

        public NoteViewCommandContext? NoteView { get; }
    }
}
