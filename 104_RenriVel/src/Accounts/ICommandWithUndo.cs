/*
 * Declares a command that runs its action and, when CanUndo allows, can first build an undo
 * operation through CreateUndo; SetUndoIfPossibleAndExecute combines both steps.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.UI.UndoManager;

namespace RenriVel.Accounts
{
    public interface ICommandWithUndo
    {
        bool CanUndo
        {
            get;
        }

        IUndoOperation CreateUndo();

        void Execute();

        void SetUndoIfPossibleAndExecute();
    }
}
