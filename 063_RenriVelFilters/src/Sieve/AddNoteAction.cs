/*
 * Records a sieve action that, when performed, writes a fixed note onto a stored mail.
 */
using System;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Mail;

namespace RenriVel.Filters.Sieve
{
    internal class AddNoteAction : ISieveAction
    {
        private readonly IMail mail;
        private readonly string note;

        public AddNoteAction(IMail mail, string note)
        {
            this.mail = mail;
            this.note = note;
        }

        public void Perform(Func<string, Folder> getFolderByPath)
        {
            // Only MailItem carries Notes, so any other IMail makes Perform return without change.
            if (!(mail is MailItem storedMail)) return;

            // Assignment replaces any earlier note, so the last note action performed wins.
            storedMail.Notes = note;
        }

        public override string ToString()
        {
            return "addNote";
        }
    }
}
