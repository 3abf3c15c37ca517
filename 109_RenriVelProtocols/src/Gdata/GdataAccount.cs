/*
 * Base for Google accounts that resolves the default contacts, calendar and tasks folders from
 * paths the subclass supplies. A path counts only if it lies under the account folder. The account
 * prefix is stripped, the rest is looked up in the folder cache, and the folder is created with a
 * matching type when needed and allowed. The mail domain is read from the user name.
 */
using System;
using RenriVel.Storage.Application;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Collections;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Protocols.Gdata
{
    public abstract class GdataAccount : SynchronizableAccount
    {
        protected GdataAccount(DataStore dataStore, IBindingAccount bindingAccount, GdataAccountConfiguration configuration, IInteractionController controller)
            : base(dataStore, bindingAccount, configuration, controller)
        {
        }

        private Folder CreateSpecialFolder(string path, char delimiter, FolderType type) => BindingAccountBase.CreateSpecialFolder(path, delimiter, type, FolderCache.GetFolder);

        public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            string specialFolderPath = GetSpecialFolderPath(type);
            // A null path, or one outside the account folder, gives null. The Substring below
            // keeps the leading delimiter, so with account path "A", "A/Calendars/x" becomes
            // "/Calendars/x".
            if (specialFolderPath == null || !specialFolderPath.StartsWith(AccountFolder.Path + AccountFolder.Delimiter))
                return null;

            specialFolderPath = specialFolderPath.Substring(AccountFolder.Path.Length);
            var folder = FolderCache.GetFolder(specialFolderPath);

            switch (type)
            {
                case SpecialFolderType.DefaultContacts:
                    if (folder != null && (folder.Type & FolderType.Contact) != 0) return folder;
                    if (create) return CreateSpecialFolder(specialFolderPath, '/', FolderType.Contact);
                    break;

                case SpecialFolderType.DefaultCalendar:
                    if (folder != null && (folder.Type & FolderType.Event) != 0) return folder;
                    if (create) return CreateSpecialFolder(specialFolderPath, '/', FolderType.Event);
                    break;

                case SpecialFolderType.DefaultTasks:
                    if (folder != null && (folder.Type & FolderType.Task) != 0) return folder;
                    if (create) return CreateSpecialFolder(specialFolderPath, '/', FolderType.Task);
                    break;
            }

            // Reached for other types, or when create is false: the cached folder is returned even
            // when its type does not match the requested one, or null if none is cached.
            return folder;
        }

        protected internal abstract void UpdateDefaultPath(SpecialFolderType specialFolderType, string id);

        public GdataAccountConfiguration GdataConfiguration { get { return (GdataAccountConfiguration) Configuration; }}

        public string Domain { get { return new MailAddress(Credentials.UserName).Host; } }

        public bool IsGoogleApps { get
                                       {
                                           // Any non-empty domain other than the two listed,
                                           // compared ignoring case, counts as Google Apps.
                                           return !string.IsNullOrEmpty(Domain) && !Domain.Equals("gmail.com", StringComparison.OrdinalIgnoreCase) &&
                                                  !Domain.Equals("googlemail.com", StringComparison.OrdinalIgnoreCase);
                                       } }
    }
}
