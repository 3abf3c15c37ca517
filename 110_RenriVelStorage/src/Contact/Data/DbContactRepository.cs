/*
 * Declares the SqliteCommand fields of a repository that extends DbItemRepository over
 * IContactRepositoryItem. Each field holds one command and, having no initializer, starts as null,
 * so code must assign it before running it. The fields fall into add, select, load, update and
 * remove commands: one for the contact record, several for its data, paired add and select
 * commands for each repeated detail such as emails or telephones, and one update command per
 * single contact value. Every field carries EditorBrowsable(Never), which hides it from IDE
 * completion lists but does not change its access.
 */
namespace RenriVel.Storage.Contact.Data;

using System.ComponentModel;
using Collections;
using Mail.Data;
using Microsoft.Data.Sqlite;
using Storage.Data;
using VObject;

/// <summary>
/// A <see cref="DbItemRepository{T}"/> of <see cref="IContactRepositoryItem"/>.
/// </summary>
public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem> {
    #region Generated Code

    #region Commands
    /// <summary>
    /// EditorBrowsable(Never) affects only editor tooling, so the field stays usable from the class
    /// and is still null until something stores a command in it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddDataCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __LoadDataCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateDataCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __RemoveDataCommand0;
    /// <summary>
    /// From here the repeated contact details come as Add and Select pairs of fields; keeping each
    /// pair together makes it easy to see that a new detail needs both an add and a select command.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddEmailCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectEmailsCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddHomepageCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectHomepagesCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddTelephoneCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectTelephonesCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddAddressCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectAddressesCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddIMCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectIMCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddLanguageCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectLanguagesCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __AddKeyCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __SelectKeysCommand0;
    /// <summary>
    /// Each update field from here on holds its own command, so an update to one value never shares
    /// a command object with an update to another.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUniqueIdCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactVersionIdCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactSyncFlagsCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactFolderCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactSyncFolderCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactTypeCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactFlagsCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactGenderCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactBirthdayCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactNameCommand0;
    /// <summary>
    /// Of the update fields, this one and the sixteen after it, up to the managers' phone, each
    /// have a lock object of the same name declared at the end of the class. Adding a field to that
    /// run means adding its lock there too.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateNameIndexCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactFileAsCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateNameIndexFileAsCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactListSubscribeCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactListUnsubscribeCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactListHelpCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactCommentCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateCommentIndexCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactDescriptionCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateNameIndexOrganizationCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactOrganizationCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactTitleCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateNameIndexTitleCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactAssistantsNameCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactAssistantsPhoneCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactManagersNameCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactManagersPhoneCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactReferredByCommand0;
    /// <summary>
    /// These update fields have no lock object declared next to them, unlike the run from the name
    /// index to the managers' phone.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactSpouseCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactChildrenCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactAnniversaryCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactHobbiesCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactDepartmentCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactCreatedCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUpdatedCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactProfessionCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactOfficeCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactBankAccountCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUserPreferenceMessageCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUserPreferenceCallCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUserPreferenceVideoCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactUserPreferenceMailCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactClassCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactComponentUidCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactAvatarHashCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactLastSendCommand0;
    [EditorBrowsable(EditorBrowsableState.Never)]
    SqliteCommand __UpdateContactSendCountCommand0;
    /// <summary>
    /// The locks of the commands written out in full, each held while its command is created, bound and run.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    readonly object __UpdateNameIndexCommand0Lock = new(), __UpdateContactFileAsCommand0Lock = new(), __UpdateNameIndexFileAsCommand0Lock = new(), __UpdateContactListSubscribeCommand0Lock = new(), __UpdateContactListUnsubscribeCommand0Lock = new(), __UpdateContactListHelpCommand0Lock = new(), __UpdateContactCommentCommand0Lock = new(), __UpdateCommentIndexCommand0Lock = new(), __UpdateContactDescriptionCommand0Lock = new(), __UpdateNameIndexOrganizationCommand0Lock = new(), __UpdateContactOrganizationCommand0Lock = new(), __UpdateContactTitleCommand0Lock = new(), __UpdateNameIndexTitleCommand0Lock = new(), __UpdateContactAssistantsNameCommand0Lock = new(), __UpdateContactAssistantsPhoneCommand0Lock = new(), __UpdateContactManagersNameCommand0Lock = new(), __UpdateContactManagersPhoneCommand0Lock = new();
    #endregion
    #endregion
}
