/*
 * Holds one yes-or-no choice per folder kind for an import; as a struct it is copied on
 * assignment, and every field starts false.
 */
namespace RenriVel.Importers.Outlook {
    public struct OUTLOOKIMPORTFOLDERS {
        public bool Inbox;
        public bool Outbox;
        public bool Sent;
        public bool Drafts; 
        public bool Deleted;
        public bool Spam;
        public bool UserDefined;
        public bool Contacts;
        public bool Calendar;
    }
}
