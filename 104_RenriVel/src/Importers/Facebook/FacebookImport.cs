/*
 * Imports chosen Facebook friends as contacts into one contact folder, on a background worker. The
 * constructor settles the target folder once, falling back to the default local contacts folder,
 * and notes whether that folder is in Local folders. ImportDataWorker reads the chosen IDs in
 * order, fetches their profiles in batches of 20 and turns each into a contact with name, gender,
 * birthday, bio, avatar and website. It also looks up e-mail addresses by matching the friend's
 * name against display names already in non-junk mail. After the run, ImportedToLocalFolders tells
 * the caller whether anything landed in Local folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FacebookAPI;
using FacebookAPI.Entities;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.UI;
using RenriVel.UI.Contacts;
using ContactItem = RenriVel.Storage.Application.Contact.ContactItem;
using System.Drawing;
using System.Threading;
using RenriVel.Schedule;
using RenriVel.Utils;
using UIUtils = RenriVel.UI.UIUtils;

namespace RenriVel.Importers.Facebook
{
    class FacebookImport : IImporterJob
    {
        #region Private members

        /// <summary>
        /// totalCount is set from usersToImport when the worker starts. alreadyDone counts contacts
        /// already added and is the basis of the progress percentage.
        /// </summary>
        private int totalCount = 0;
        private int alreadyDone = 0;

        private FacebookApi facebookAPI;
        /// <summary>
        /// Becomes true with the first contact added when the target folder is in Local folders. It
        /// is read through ImportedToLocalFolders.
        /// </summary>
        private bool importedToLocalFolders = false;
        private bool targetFolderIsInLocalFolders = false;
		/// <summary>
		/// The folder is resolved once in the constructor, and every imported contact is added to
		/// it.
		/// </summary>
		private Folder contactFolder = null;

        private BindableList<FacebookUser> users;
        /// <summary>
        /// The IDs to import. The worker reads them by index in this order.
        /// </summary>
        List<UserID> usersToImport;
        #endregion

        #region Properties

        public BindableList<FacebookUser> Users
        {
            get { return this.users; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public FacebookImport(FacebookApi facebookAPI, List<UserID> usersToImport, Folder targetFolder)
        {
            this.facebookAPI = facebookAPI;
            this.users = new BindableList<FacebookUser>();
            this.usersToImport = usersToImport;

            try
            {
                // A null targetFolder means the default contacts folder of the default local
                // account, via GetDefaultTargetFolder.
                this.contactFolder = ((targetFolder == null) ? GetDefaultTargetFolder() : targetFolder);
                this.targetFolderIsInLocalFolders = ImportUtils.IsInLocalFolders(this.contactFolder);
            }
            catch (MailExceptions.Exception ex)
            {
                // Only MailExceptions.Exception is caught here; its message is shown and
                // construction still completes.
                MessageBox.Show(string.Format(
                        Resources.UI.Forms.ErrorWhenPreparingImport,
                        ex.Message));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on the BackgroundWorker thread. The thread is registered with CultureChanger first,
        /// so resource strings follow the application culture. It ends with a 100% "completed"
        /// report after normal completion, after an error, or when there are no users. A
        /// cancellation returns early without that report.
        /// </summary>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Register thread within global culture manager
            CultureChanger.Instance.AddThread(Thread.CurrentThread);
            this.totalCount = usersToImport.Count;

            int currentIndex = 0;
            if (this.totalCount > 0)
            {
                try
                {
                    // Example: 45 IDs are fetched as batches of 20, 20 and 5.
                    while (currentIndex < totalCount)
                    {
                        List<string> batch = new List<string>();
                        while (batch.Count < 20 && currentIndex < totalCount)
                        {
                            batch.Add(usersToImport[currentIndex].ID);
                            currentIndex++;
                        }

                        // Only the users returned for a batch are processed, so alreadyDone counts
                        // returned profiles, not requested IDs.
                        List<User> users = facebookAPI.GetBatch<User>(batch);
                        foreach (User user in users)
                        {
                            // Report result back to the interested party
                            int percentage = (int)(((float)alreadyDone / (float)this.totalCount) * 100);
                            if (percentage > 100)
                                percentage = 100;
                            worker.ReportProgress(percentage, string.Format(
                                Resources.Importers.Facebook.ImportingContact01,
                                alreadyDone,
                                this.totalCount));

                            RenriVel.Contact.Gender gender;
                            // Male and Female are mapped across; any other Facebook value becomes
                            // Unknown.
                            switch (user.Gender)
                            {
                                case global::FacebookAPI.Entities.Gender.Male:
                                    gender = RenriVel.Contact.Gender.Male;
                                    break;
                                case global::FacebookAPI.Entities.Gender.Female:
                                    gender = RenriVel.Contact.Gender.Female;
                                    break;
                                default:
                                    gender = RenriVel.Contact.Gender.Unknown;
                                    break;
                            }

                            // First "Ann" and last "Lee" give "Ann Lee"; if both are missing the
                            // display name is empty.
                            string displayName = (string.IsNullOrEmpty(user.First_name) ? string.Empty : (user.First_name + " ")) + (string.IsNullOrEmpty(user.Last_name) ? string.Empty : (user.Last_name));
                            ContactName contactName = new ContactName(
                                                string.Empty, // Name prefix
                                                user.First_name ?? string.Empty, // First name
                                                string.Empty, // Middle name
                                                user.Last_name ?? string.Empty, // Last name
                                                string.Empty, // Suffix
                                                displayName, // Display name
                                                string.Empty, // Nickname
                                                string.Empty, // Yomi
                                                string.Empty);
                            // Only gender, birthday, name, alias and notes (from Bio) come from
                            // the profile here. Every other field starts empty, null or
                            // DateTime.MinValue. Emails, website and avatar are filled in below.
                            ContactComposer contactItem = new ContactComposer(
                                        ContactType.Contact,
                                        gender,
                                        user.Birthday,
                                        contactName,
                                        CommonOperations.ComposeAlias(contactName, string.Empty), // Alias
                                        string.Empty, // Position
                                        string.Empty, // Department
                                        string.Empty, // Company
                                        null, // Emails
                                        null, // URIs
                                        null, // Telephones
                                        null, // Address
                                        null, // IM
                                        user.Bio ?? string.Empty, // Notes
                                        string.Empty, // Website
                                        string.Empty, // Partner
                                        string.Empty, // Spouse
                                        null, // Children
                                        null, // Attachments
                                        null, // Categories
                                        null, // Avatar
                                        string.Empty, // AccountPrimaryTelephone
                                        string.Empty, // AccountPrimaryTelephone2
                                        string.Empty, // AccountPrimaryTelephoneMobile
                                        string.Empty, // AccountPrimaryTelephoneHome
                                        string.Empty, // Primary telephone number
                                        string.Empty, // Primary mobile number
                                        string.Empty, // Primary email address
                                        DateTime.MinValue, // LastUpdated
                                        string.Empty, // ExternalID
                                        string.Empty, // GroupwareWebsite
                                        DateTime.MinValue, // SyncStarted
                                        DateTime.MinValue, // SyncEnded
                                        string.Empty, // SyncObjectDownloaded
                                        string.Empty, // SyncObjectUploaded
                                        string.Empty,
                                        string.Empty, string.Empty, string.Empty, string.Empty, // User preferences
                                        ContactClass.None);

                            // Each contact costs one extra request: "/{id}/picture" is fetched,
                            // loaded into a Bitmap and converted to avatar data.
                            contactItem.Avatar = AvatarHelper.ToData(new Bitmap(this.facebookAPI.GetImage(string.Format("/{0}/picture", user.ID))));
                            // For the moment, parse name and try find in key-value pairs (key representing email
                            // address, value display name)
                            IList<MailAddress> addresses = Folder.AllNonJunkItems.MailItems.FindMailAddressesByDisplayName(user.Name);
                            // emailCount numbers the labels EMAIL_1, EMAIL_2 and so on. The first
                            // address gets 1 as its last argument and every later one gets 100.
                            int emailCount = 0;
                            foreach (MailAddress ma in addresses)
                                contactItem.Emails.Add(new RenriVel.Contact.ContactEmail(new RenriVel.Mail.MailAddress(ma.Name, ma.Address), string.Format("EMAIL_{0}", ++emailCount), string.Empty, (emailCount == 1) ? 1 : 100));

                            // Try swap first and last name
                            if (emailCount == 0 && user.Name != null)
                            {
                                string[] names = user.Name.Split(' ');
                                if (names.Length == 2)
                                {
                                    string swapped = string.Format("{0} {1}", names[1], names[0]).ToLowerInvariant();
                                    IList<MailAddress> swappedAddresses = Folder.AllNonJunkItems.MailItems.FindMailAddressesByDisplayName(swapped);
                                    foreach (MailAddress ma in swappedAddresses)
                                        contactItem.Emails.Add(new RenriVel.Contact.ContactEmail(new RenriVel.Mail.MailAddress(ma.Name, ma.Address), string.Format("EMAIL_{0}", ++emailCount), string.Empty, (emailCount == 1) ? 1 : 100));
                                }
                            }

                            // A non-empty website is stored as a single homepage labelled URL_1.
                            if (!string.IsNullOrEmpty(user.Website))
                                contactItem.URIs.Add(
                                        new ContactHomepage(
                                            user.Website,
                                            "URL_1",
                                            ""));

                            // Each contact is stored as soon as it is built, so contacts added
                            // before a cancellation or an error stay in the folder.
                            this.contactFolder.ContactItems.Add(new ContactItem(contactItem));

                            // Mark whether something was already imported into Local folders
                            if (this.targetFolderIsInLocalFolders)
                                this.importedToLocalFolders = true;

                            this.alreadyDone++;

                            // Cancellation is checked after each contact. Returning here skips the
                            // final 100% report.
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception ends the whole import. The job is marked cancelled and the
                    // message is shown, and the code then falls through to the final progress
                    // report.
                    e.Cancel = true;
                    MessageBox.Show(Resources.Importers.Eml.AnErrorOccurredDuringThe + exc.Message, Resources.Importers.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            worker.ReportProgress(100, Resources.Importers.Eml.Completed);
        }

        public string Name
        {
            get
            {
                return Resources.Importers.Eml.ImportingFromFolder;
            }
        }


        /// <summary>
        /// This is only meaningful once ImportDataWorker has finished or stopped.
        /// </summary>
        public bool ImportedToLocalFolders
        {
            get { return this.importedToLocalFolders; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Also used by the constructor when no target folder is given.
        /// </summary>
        public static Folder GetDefaultTargetFolder()
        {
            return UIUtils.GetDefaultFolderWithFallback(Program.AccountManager.DefaultLocalAccount, SpecialFolderType.DefaultContacts);
        }

        #endregion

        #region Nested types

        /// <summary>
        /// A row for a friend in the import list, holding the names, the picture and an Import flag
        /// that starts as true.
        /// </summary>
        public class FacebookUser
        {
            #region Private members

            private string firstName;
            private string lastName;
            private Image image;

            private bool import;

            #endregion

            #region Properties

            public string FirstName
            {
                get { return this.firstName; }
            }

            public string LastName
            {
                get { return this.lastName; }
            }

            public Image Image
            {
                get { return this.image; }
            }

            /// <summary>
            /// Settable so the user can untick a friend in the bound list.
            /// </summary>
            public bool Import
            {
                get { return this.import; }
                set { this.import = value; }
            }

            #endregion

            #region Constructors

            public FacebookUser(string firstName, string lastName, Image image)
            {
                this.firstName = firstName;
                this.lastName = lastName;
                this.image = image;
                this.import = true;
            }

            #endregion
        }

        #endregion
    }
}
