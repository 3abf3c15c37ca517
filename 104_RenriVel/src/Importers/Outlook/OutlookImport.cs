/*
 * Imports mail, contacts, calendar events, tasks, categories and, in account mode, mail account
 * settings from a local Outlook installation into the application's own accounts and folders,
 * through the Outlook COM object model. Connect is expected to run first: it attaches to a running
 * Outlook or starts one, records the version, the default folder paths and each store's folder
 * tree, and in account mode loads the profile's accounts with a local pseudo-account appended
 * last. ImportDataWorker then runs on a BackgroundWorker: it totals the selected items for
 * progress, caches category colours and walks every store through importFolder. importFolder picks
 * a destination folder for each Outlook folder and passes it to the mail, contact, calendar or
 * task importer. Progress counters, the colour cache and the imported-account map are instance
 * fields shared by these steps. COM failures are sorted by IsKnownExceptionMessage into skip,
 * ask-the-user or cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

using RenriVel.Categories;
using RenriVel.Importers.Outlook;

using RenriVel.Importers.Outlook.ComWrappers;
using RenriVel.UI;
using RenriVel.UI.Themes;
using RenriVel.Accounts;
using RenriVel.Mail;
using static RenriVel.Utils.Tracing;
using RenriVel.Utils;
using RenriVel.Imap;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Pop3;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.Recurrence;
using RenriVel.Mail.Streams;
using OutlookAccountInterfaces;
using RenriVel.IM;
using RenriVel.Protocols.CalDav;
using RenriVel.Contact;

using Application = RenriVel.Importers.Outlook.ComWrappers.Application;
using Exception = System.Exception;
using MimePart = RenriVel.Mail.MailComposer.MimePart;
using RenriVel.Schedule.TimeZone;
using OlAttachmentType = Microsoft.Office.Interop.Outlook.OlAttachmentType;
using OlBodyFormat = Microsoft.Office.Interop.Outlook.OlBodyFormat;
using OlBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus;
using OlDaysOfWeek = Microsoft.Office.Interop.Outlook.OlDaysOfWeek;
using OlFlagStatus = Microsoft.Office.Interop.Outlook.OlFlagStatus;
using OlItemType = Microsoft.Office.Interop.Outlook.OlItemType;
using OlMailRecipientType = Microsoft.Office.Interop.Outlook.OlMailRecipientType;
using OlRecurrenceState = Microsoft.Office.Interop.Outlook.OlRecurrenceState;
using OlRecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType;
using OlSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity;
using OlTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus;
using RenriVel.Accounts.Mail;
using ImportTrace = RenriVel.Import.ImportTrace;
using UIUtils = RenriVel.UI.UIUtils;
using MailEnvelope = RenriVel.Mail.MailEnvelope;
using AccountType = OutlookAccountInterfaces.AccountType;
using Attachment = RenriVel.Importers.Outlook.ComWrappers.Attachment;
using ScatteredMemoryStream = RenriVel.Streams.ScatteredMemoryStream;
using static RenriVel.Common.UI.Marshalling;

namespace RenriVel.Importers.Outlook
{
    /// <summary>
    /// One instance carries state from Connect into ImportDataWorker. A later ImportDataWorker run
    /// resets alreadyDone and totalCount. categoryColor and importedAccounts are only replaced when
    /// they are rebuilt. importedToLocalFolders is never cleared, so it stays true once any run has
    /// set it.
    /// </summary>
    class OutlookImport : IImporterJob
    {
        #region Subclass

        /// <summary>
        /// Builds the MIME tree for one imported message. SetMainBody must be called before
        /// GenerateStructure, because bodyPart stays null until then. Attachments are kept in call
        /// order and always placed after the body.
        /// </summary>
        public class MailBodyComposer
        {
            /// <summary>
            /// Holds whatever SetMainBody last chose: a single text part, a multipart/alternative
            /// with a plain and an HTML child, or an empty text/plain part when neither body was
            /// given.
            /// </summary>
            private MimePart bodyPart;

            /// <summary>
            /// Parts collected by AddAttachment and AddAttachmentPart, in the order they were
            /// added. The list is created empty in the constructor, so GenerateStructure can test
            /// Count without a null check.
            /// </summary>
            private List<IMimePart> attachments;

            public MailBodyComposer()
            {
                attachments = new List<IMimePart>();
            }

            /// <summary>
            /// With no attachments, the body part is returned on its own. With any attachments, a
            /// multipart/mixed container gets the body first and then each attachment. For example,
            /// an alternative body plus two attachments gives a mixed part with three children: the
            /// alternative, the first attachment and the second attachment.
            /// </summary>
            public IMimePart GenerateStructure()
            {
                if (attachments.Count > 0)
                {
                    // The container has an empty stream, because all of its content lives in
                    // Subparts; only the media type is set on it.
                    MimePart superPart = new MimePart(Stream.Null);
                    superPart.MediaType = "multipart/mixed";
                    superPart.Subparts.Add(bodyPart);

                    foreach (IMimePart attachment in attachments)
                    {
                        superPart.Subparts.Add(attachment);
                    }

                    return superPart;
                }
                else
                {
                    return bodyPart;
                }
            }

            /// <summary>
            /// Each body string that is not null is encoded as UTF-8 and sent as inline,
            /// quoted-printable text. Whichever combination of HTML and plain text is present
            /// decides the shape of bodyPart. Calling this again replaces the previous body and
            /// leaves the attachment list as it was.
            /// </summary>
            public virtual void SetMainBody(string htmlBody, string plainBody)
            {
                MimePart htmlPart = null, plainPart = null;

                if (htmlBody != null)
                {
                    htmlPart = new MimePart(Encoding.UTF8.GetBytes(htmlBody));
                    htmlPart.MediaType = "text/html";
                    htmlPart.CharSet = "utf-8";
                    htmlPart.ContentDisposition = new ContentDisposition("inline");
                    htmlPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                }

                if (plainBody != null)
                {
                    plainPart = new MimePart(Encoding.UTF8.GetBytes(plainBody));                  
                    plainPart.MediaType = "text/plain";
                    plainPart.CharSet = "utf-8";
                    plainPart.ContentDisposition = new ContentDisposition("inline");
                    plainPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                }

                // When both bodies exist, they become alternatives of each other. Plain text is
                // added first and HTML last, because in multipart/alternative the last part is the
                // preferred rendering.
                if (htmlBody != null && plainBody != null)
                {
                    bodyPart = new MimePart(Stream.Null);                    
                    bodyPart.MediaType = "multipart/alternative";
                    bodyPart.Subparts.Add(plainPart);
                    bodyPart.Subparts.Add(htmlPart);
                }
                else if (htmlBody != null)
                {
                    bodyPart = htmlPart;
                }
                else if (plainBody != null)
                {
                    bodyPart = plainPart;
                }
                else
                {
                    // With neither body, an empty text/plain part is still created, so
                    // GenerateStructure never hands back a null body once SetMainBody has run.
                    bodyPart = new MimePart(Stream.Null);
                    bodyPart.MediaType = "text/plain";
                    bodyPart.CharSet = "utf-8";
                    bodyPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                }
            }

            /// <summary>
            /// Adds a part that was already built, without changing any of its headers.
            /// </summary>
            public virtual void AddAttachmentPart(IMimePart part)
            {
                attachments.Add(part);
            }

            /// <summary>
            /// Wraps the stream in an attachment part with Base64 encoding, and uses the name both
            /// as the part Name and as the disposition file name. The media type is joined as
            /// type/subType, for example "application" and "octet-stream". The part is returned so
            /// that the caller can adjust it afterwards; importMailFolder overwrites Name and, on
            /// newer Outlook, MediaType, ContentId, ContentLocation and the inline flag.
            /// </summary>
            public virtual MimePart AddAttachment(string name, string type, string subType, Stream stream)
            {
                MimePart attachmentPart = new MimePart(stream);             
                attachmentPart.MediaType = type + "/" + subType;
                attachmentPart.Name = name;
                attachmentPart.ContentDisposition = new ContentDisposition("attachment");
                attachmentPart.ContentDisposition.FileName = name;
                attachmentPart.ContentTransferEncoding = ContentTransferEncoding.Base64;
                attachments.Add(attachmentPart);
                return attachmentPart;
            }
        }

        #endregion

        /// <summary>
        /// Set to true by importFolder when any chosen destination lies in local folders. Nothing
        /// in the class sets it back to false.
        /// </summary>
        private bool importedToLocalFolders;

        /// <summary>
        /// Filled by Connect from outlook.Version. majorVersion gates behaviour throughout the
        /// class: 12 and above enables the category and property-accessor paths, 14 and above
        /// enables the per-account stores and store file paths, and below 11 enables the
        /// reply-based sender lookup. It stays 0 until Connect has run.
        /// </summary>
        private string fullVersion;
        private int majorVersion;

        /// <summary>
        /// Snapshot of every store's folder tree taken by Connect, one root node per top-level
        /// store. In the folder-to-folder modes, the Import flags on these nodes decide which
        /// Outlook folders are imported.
        /// </summary>
        private List<OutlookImportFolder> rootFolders;
        /// <summary>
        /// Profiles read from the account retriever by getProfiles. The list is only filled in
        /// Accounts mode.
        /// </summary>
        private List<IProfileData> profiles;

        /// <summary>
        /// Account list built by Connect in Accounts mode. Its last element is always the local
        /// pseudo-account appended after the profile's accounts, and GetAccountForOutlookFolder
        /// relies on that when no account name matches.
        /// </summary>
        private List<OutlookImportAccount> accounts;

        /// <summary>
        /// Maps each profile object to its accounts. It stays null until getProfiles runs, so
        /// GetAccounts can only be used after that.
        /// </summary>
        private Dictionary<IProfileData, List<IAccountData>> accountsForProfile;
      
        /// <summary>
        /// Destination chosen for FoldersToSpecificFolder. Its AccountFolder and Path are
        /// dereferenced at the start of the import, so it must be set before ImportDataWorker runs
        /// in that mode.
        /// </summary>
        private Folder targetFolder;
        /// <summary>
        /// Destination account for the folder modes. In FoldersToSpecificFolder it is overwritten
        /// from targetFolder's account or the fallback account. In Accounts mode, importFolder
        /// replaces it per folder with the matching imported account.
        /// </summary>
        private IAccountWithFolder targetAccount;

        /// <summary>
        /// Path segments of targetFolder below its account root, used as a prefix when destination
        /// folders are created. It stays null when targetFolder is the account root itself, and
        /// importFolder then passes an empty array.
        /// </summary>
        private string[] targetPath;

        /// <summary>
        /// Default folder paths recorded by Connect. They are compared by exact string equality
        /// against each folder's FolderPath to recognise special folders. If GetDefaultFolder
        /// throws part way through, the paths not yet read keep their previous value, which is null
        /// on a first run.
        /// </summary>
        private string inboxFolderPath;
        private string outboxFolderPath;
        private string sentMailFolderPath;
        private string deletedItemsFolderPath;
        private string draftsFolderPath;
        private string junkFolderPath;
        private string contactsFolderPath;
        private string calendarFolderPath;
        private string tasksFolderPath;

        /// <summary>
        /// The inbox path with its last segment removed, which is the default store's root. In
        /// Accounts mode, importFolder treats that root as a container whose own items are not
        /// imported. It is null when the inbox path held no backslash.
        /// </summary>
        private string rootFolderPath;

        /// <summary>
        /// totalCount is the denominator for progress. alreadyDone goes up once per item that is
        /// imported, skipped or unsupported. SkipFolder adds the items left in the folder, so the
        /// count still reaches the expected total.
        /// </summary>
        private int totalCount;
        private int alreadyDone;

        /// <summary>
        /// Maps category names to colours read up front from Outlook. It is null when caching
        /// failed on a first run, and GetCategory then falls back to a colour derived from the
        /// name.
        /// </summary>
        private Dictionary<string, ColorPreset> categoryColor;        

        /// <summary>
        /// Maps each selected Outlook account to the MailAccount created for it. Only
        /// importAccounts fills it, and findAccount and importAccountsCategories read it, so
        /// importAccounts has to run before them.
        /// </summary>
        private Dictionary<OutlookImportAccount, MailAccount> importedAccounts;

        /// <summary>
        /// Outlook's no-value date. Start, due, completed, birthday and anniversary values are
        /// compared against it for exact equality and replaced with DateTime.MinValue or MaxValue,
        /// depending on the field.
        /// </summary>
        private static readonly DateTime OutlookNoValueDateTime = new DateTime(4501, 1, 1);

        /// <summary>
        /// The numeric values double as TaskDialog button ids, so the int returned by td.Show can
        /// be cast straight back to this enum.
        /// </summary>
        enum AskUserResult
        {
            Cancel = 2, //Same as DialogResult.Cancel
            
            CreateFolder = 100, //OK, Create the folder

            SkipItem = 102, //SkipItem, do not create the folder and skip the item
            SkipFolder = 103,
        }

        /// <summary>
        /// Stays null until Connect has run; ReportErrorAsync then records the version as
        /// "unknown".
        /// </summary>
        public string FullVersion
        {
            get
            {
                return fullVersion;
            }
        }
        
        /// <summary>
        /// Only the integer before the first dot of the version string, for example 16 for
        /// "16.0.1". It stays 0 if Connect has not run or if that prefix did not parse.
        /// </summary>
        public int Version
        {
            get
            {
                return majorVersion;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so Import flags set on its nodes directly steer which
        /// folders are selected.
        /// </summary>
        public List<OutlookImportFolder> RootFolders
        {
            get
            {
                return rootFolders;
            }
        }

        /// <summary>
        /// Returns a copy, so callers cannot add profiles to the internal list or remove them from
        /// it.
        /// </summary>
        public List<IProfileData> Profiles
        {
            get
            {
                return new List<IProfileData>(profiles);
            }
        }

        /// <summary>
        /// Returns the live list. Import flags set on its entries choose which accounts, and which
        /// item kinds within them, are imported in Accounts mode.
        /// </summary>
        public List<OutlookImportAccount> Accounts
        {
            get
            {
                return accounts;
            }
        }

        /// <summary>
        /// Read at the start of a FoldersToSpecificFolder import to work out targetAccount and
        /// targetPath.
        /// </summary>
        public Folder TargetFolder
        {
            get
            {
                return targetFolder;
            }
            set
            {
                targetFolder = value;
            }
        }

        public IAccountWithFolder TargetAccount
        {
            get
            {
                return targetAccount;
            }
            set
            {
                targetAccount = value;
            }
        }

        /// <summary>
        /// Read by Connect to decide whether accounts are loaded, and throughout the import to
        /// choose the traversal and the folder matching. Setting it before Connect keeps the
        /// account list in step with the mode.
        /// </summary>
        public ImportType ImportType
        {
            get;
            set;
        }

        /// <summary>
        /// Maps six Outlook default mail folders to local special folder types. findSpecialFolder
        /// uses it on Outlook 14 and above to recognise special folders in stores other than the
        /// default one. Contacts, calendar and tasks are not listed here because they are matched
        /// by path before this map is consulted.
        /// </summary>
        private Dictionary<Microsoft.Office.Interop.Outlook.OlDefaultFolders, SpecialFolderType> specialTypes = new Dictionary<Microsoft.Office.Interop.Outlook.OlDefaultFolders, SpecialFolderType>
        {
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox, SpecialFolderType.Inbox},
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderOutbox, SpecialFolderType.Outbox},
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail, SpecialFolderType.Sent},
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderJunk, SpecialFolderType.Spam},
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDrafts, SpecialFolderType.Draft},
            {Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDeletedItems, SpecialFolderType.Trash},
        };


        /// <summary>
        /// Starts with empty folder, profile and account lists. accountsForProfile stays null until
        /// getProfiles runs.
        /// </summary>
        public OutlookImport()
        {
            rootFolders = new List<OutlookImportFolder>();
            profiles = new List<IProfileData>();
            accounts = new List<OutlookImportAccount>();
        }

        /// <summary>
        /// Rebuilds the profile list and the account map from scratch on each call. It throws
        /// OutlookImportException when the connector returns no retriever. Each profile's account
        /// list is fully read before the next profile is handled. Disconnect is reached only when
        /// enumeration finishes without an exception.
        /// </summary>
        private void getProfiles()
        {
            profiles = new List<IProfileData>();
            accountsForProfile = new Dictionary<IProfileData, List<IAccountData>>();

            OARConnector conn = new OARConnector();
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Before OAR connects", "OUTLOOK");
            OutlookAccountRetriever.OAR OAR = conn.Connect();
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "After OAR connects", "OUTLOOK");

            if (OAR == null)
            {
                throw new OutlookImportException();
            }

            foreach (IProfileData profile in OAR.GetProfiles())
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Adding profile: {0}", profile.ProfileName), "OUTLOOK");
                profiles.Add(profile);

                List<IAccountData> accountsForCurrentProfile = new List<IAccountData>();
                foreach (IAccountData account in OAR.GetAccounts(profile.ProfileName))
                {
                    Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Adding account: {0}", account.AccountName), "OUTLOOK");
                    accountsForCurrentProfile.Add(account);
                }
                accountsForProfile.Add(profile, accountsForCurrentProfile);
            }
            conn.Disconnect();
        }

        /// <summary>
        /// Plain dictionary lookup. It throws KeyNotFoundException for a profile object that
        /// getProfiles did not produce.
        /// </summary>
        public IEnumerable<IAccountData> GetAccounts(IProfileData profile)
        {
            return accountsForProfile[profile];
        }

        /// <summary>
        /// Lazy iterator that only runs when enumerated. A null name selects the profile flagged
        /// IsDefault; otherwise the name must match exactly. Only the first matching profile is
        /// used because of the break, and no match yields nothing. For example, Connect passes the
        /// current profile name on Outlook 12 and above, and null on older versions, which gives
        /// the default profile.
        /// </summary>
        public IEnumerable<IAccountData> GetAccounts(string profileName)
        {
            foreach (IProfileData profile in profiles)
            {
                if ((profileName == null && profile.IsDefault) || profile.ProfileName == profileName)
                {
                    foreach (IAccountData item in GetAccounts(profile))
                    {
                        yield return item;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Adds up messageCount for the children of each top-level store, not for the store folder
        /// itself. messageCount only counts folders that are selected, and only recurses into
        /// subtrees that contain a selection. A store that throws a COMException is traced and
        /// skipped, and the other stores are still counted.
        /// </summary>
        private int calculateTotalCount(NameSpace nameSpace, BackgroundWorker worker)
        {
            int result = 0;

            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Calculating Total Count started:", "OUTLOOK");

            foreach (MAPIFolder mapifolder in nameSpace.Folders)
            {
                using (mapifolder)
                {
                    try
	                {
                        // Reading FolderPath probes whether the store is reachable at all. A
                        // COMException here moves on to the next store before any of its children
                        // are visited.
                        string path = mapifolder.FolderPath;
                        foreach (MAPIFolder folder in mapifolder.Folders)
                        {
                            using (folder)
                            {
                                result += messageCount(worker, folder);
                            }
                        }
		            }
		            catch (COMException ex)
		            {
                        Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                        continue;
		            }
                }
            }

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Total count: {0}", result), "OUTLOOK");

            return result;
        }

        /// <summary>
        /// Returns true if any of four registry checks finds Outlook. They run in order: the App
        /// Paths entry, that entry in the 64-bit registry view, the Outlook.Application class key,
        /// and that key in the 64-bit view. Each later check runs only while result is still false.
        /// A SecurityException can therefore only arise while result is false, so a permissions
        /// failure yields false.
        /// </summary>
        public static bool IsOutlookInstalled()
        {
            RegistryKey key = null;
            bool result = false;
            
            try
            {
                // The App Paths key counts only when its default value is a non-empty string; a
                // key that exists but is empty is ignored.
                using (key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE", false))
                {
                    if (key != null && !string.IsNullOrEmpty((string)key.GetValue(null)))
                    {
                        result = true;
                    }
                }

                if (!result)
                {
                    // Repeats the check in the 64-bit registry view, so a 32-bit process can still
                    // see a 64-bit install.
                    using (key = PRegistry._openSubKey(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE", false, PRegistry.RegWow64Options.KEY_WOW64_64KEY))
                    {
                        if (key != null && !string.IsNullOrEmpty((string)key.GetValue(null)))
                        {
                            result = true;
                        }
                    }
                }

                if (!result)
                {
                    // Falls back to the COM class registration; the mere presence of the key is
                    // enough here.
                    using (key = Registry.ClassesRoot.OpenSubKey("Outlook.Application"))
                    {
                        if (key != null)
                        {
                            result = true;
                        }
                    }
                }

                if (!result)
                {
                    using (key = PRegistry._openSubKey(Registry.ClassesRoot, "Outlook.Application", false, PRegistry.RegWow64Options.KEY_WOW64_64KEY))
                    {
                        if (key != null)
                        {
                            result = true;
                        }
                    }
                }

            }
            catch (System.Security.SecurityException)
            {
                //Permissions problem occurred
            }          
           
            return result;
        }

        /// <summary>
        /// Reads the CurVer default value and keeps the digits after its last dot, so
        /// "Outlook.Application.16" yields 16. A missing value is read as "Outlook.Application.9"
        /// and yields 9. A missing key, a value without a dot, or any exception, including a
        /// non-numeric suffix, also gives 9.
        /// </summary>
        public static int GetOutlookVersion()
        {
            RegistryKey key = null;
            string curVer;

            try
            {                
                using(key = Registry.ClassesRoot.OpenSubKey(@"Outlook.Application\CurVer", false))
                {
                    if (key != null)
                    {
                        curVer = key.GetValue("", "Outlook.Application.9").ToString();
                        int dotVer = curVer.LastIndexOf(".");
                        if (dotVer >= 0)
                        {
                            curVer = curVer.Remove(0, dotVer + 1);
                            return Convert.ToInt32(curVer);
                        }
                        else
                        {
                            return 9;
                        }
                    }
                    else
                    {
                        return 9;
                    }
                }
            }
            catch (Exception)
            {
                return 9;
            }
        }

        /// <summary>
        /// Connects to a running Outlook when one can be found, and otherwise starts a new one.
        /// instanceCreated tells the caller whether it started Outlook and so must call Quit. The
        /// returned wrapper is disposable, and both callers keep it in a using block.
        /// </summary>
        public Application CreateApplicationClass(out bool instanceCreated)
        {
            Microsoft.Office.Interop.Outlook._Application outlook = null;
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Before Connect", "OUTLOOK");
            instanceCreated = false;

            // GetActiveObject is only tried when an OUTLOOK process exists. Any failure of that
            // call is swallowed, so the code falls through to creating a new instance.
            Process[] pname = Process.GetProcessesByName("OUTLOOK");
            if (pname.Length > 0)
            {
                //Connect to the running Outlook instance or a new instance            
                try
                {
                    Trace.WriteLineIf(ImportTrace.TraceVerbose, "Connecting Existing Instance", "OUTLOOK");
                    outlook = Marshal.GetActiveObject("Outlook.Application") as Microsoft.Office.Interop.Outlook._Application;
                }
                catch
                {
                }

            }

            // Reached both when no process was running and when attaching failed. In either case
            // this class now owns the instance and is responsible for quitting it.
            if (outlook == null)
            {
                instanceCreated = true;
                outlook = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                Trace.WriteLineIf(ImportTrace.TraceVerbose, "Application class created", "OUTLOOK");
            }

            return new Application(outlook);
        }

        /// <summary>
        /// Clears and rebuilds rootFolders and the account list, so calling it twice does not
        /// produce duplicates. It records the version, logs on to the MAPI session, loads accounts
        /// in Accounts mode, captures the default folder paths and snapshots every store's folder
        /// tree. An Outlook instance that this call started is quit before it returns. Any
        /// exception is traced and rethrown to the caller.
        /// </summary>
        public void Connect()
        {
            rootFolders.Clear();
            accounts.Clear();
            
            try
            {
                bool instanceCreated;

                using (Application outlook = CreateApplicationClass(out instanceCreated))
                {                
                    Trace.WriteLineIf(ImportTrace.TraceVerbose, "Application created", "OUTLOOK");
                    fullVersion = outlook.Version;
                    // The version string must contain a dot. For example "16.0.1" gives "16", and
                    // TryParse leaves majorVersion at 0 if that prefix is not a number.
                    string tmpMajor = FullVersion.Substring(0, outlook.Version.IndexOf('.'));
                    Int32.TryParse(tmpMajor, out majorVersion);

                    NameSpace session = outlook.GetNamespace("MAPI");
                    Trace.WriteLineIf(ImportTrace.TraceVerbose, "Namespace retrieved", "OUTLOOK");
                    
                    using (session)
                    {
                        // In case current profile has no mapi information, this may not be called.

                        Trace.WriteLineIf(ImportTrace.TraceVerbose, "Before logon", "OUTLOOK");
                        // The Outlook Logon arguments are profile, password, show-dialog and
                        // new-session. Passing Missing for the first two and true for the last two
                        // lets Outlook prompt for a profile when it needs one.
                        session.Logon(Missing.Value, Missing.Value, (object)true, (object)true);
                        Trace.WriteLineIf(ImportTrace.TraceVerbose, "After logon", "OUTLOOK");

                        // Accounts and profiles are loaded only for an account import; the folder
                        // modes leave the account list empty.
                        if (ImportType == ImportType.Accounts)
                        {
                            // Outlook 12 and above supplies the current profile's name. Older
                            // versions pass null, which selects the profile marked as default. The
                            // boolean passed to each account is true from version 14 upward.
                            getProfiles();

                            // outlook accounts
                            foreach (IAccountData account in GetAccounts(majorVersion >= 12 ? session.CurrentProfileName : null))
                            {                            
                                accounts.Add(new OutlookImportAccount((AccountData)account, (majorVersion >= 14)));
                            }

                            // The local pseudo-account is always appended last, after the
                            // profile's accounts. GetAccountForOutlookFolder falls back to it by
                            // index.
                            accounts.Add(new OutlookImportAccount((majorVersion >= 12)));
                        }

                        try
                        {
                            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Before getting special folder", "OUTLOOK");                        
                            // Each default folder is released right after its path is read. A
                            // COMException aborts the rest of this block, so the paths after the
                            // failing folder keep their previous values.
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox))
                                inboxFolderPath = folder.FolderPath;
                            // For example, an inbox at \\Store\Inbox gives the root \\Store. An
                            // inbox path without a backslash gives null, and importFolder then
                            // never treats a folder as the default store's root.
                            if (inboxFolderPath.Contains("\\"))
                                rootFolderPath = inboxFolderPath.Substring(0, inboxFolderPath.LastIndexOf("\\"));
                            else
                                rootFolderPath = null;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderOutbox))
                                outboxFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail))
                                sentMailFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDeletedItems))
                                deletedItemsFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDrafts))
                                draftsFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderJunk))
                                junkFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts))
                                contactsFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar))
                                calendarFolderPath = folder.FolderPath;
                            using (var folder = session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks))
                                tasksFolderPath = folder.FolderPath;
                            Trace.WriteLineIf(ImportTrace.TraceVerbose, "After getting special folder", "OUTLOOK");
                        }
                        catch (COMException ex)
                        {
                            Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                        }

                        // Each top-level folder is a store and becomes a root node. A store whose
                        // path cannot be read is traced and left out, and the other stores are
                        // still listed.
                        foreach (MAPIFolder folder in session.Folders)
                        {
                            using (folder)
                            {
                                try
                                {
                                    // Probes FolderPath so that an unreachable store fails here
                                    // with a COMException, before a node is created for it.
                                    string path = folder.FolderPath;

                                    // The store file path is recorded with the folder path, so
                                    // that equal folder paths in two stores can be told apart
                                    // later. Below Outlook 14 it is null.
                                    OutlookImportFolder ifolder = new OutlookImportFolder(folder.FolderPath, folder.Name, folder.DefaultItemType, GetStorePath(folder));
                                    rootFolders.Add(ifolder);

                                    retrieveSubfolders(folder, ifolder);
                                }
                                catch (COMException ex)
                                {
                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                                    continue;
                                }
                            }
                        }
                        session.Logoff();
                    }

                    // Outlook is quit only when this call started it. An instance the user already
                    // had open is left running.
                    if (instanceCreated)
                        outlook.Quit();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                throw;
            }          
        }

        /// <summary>
        /// Builds the node tree depth-first below parentfolder, mirroring the MAPI hierarchy. If
        /// the parent's path cannot be read, nothing is added. A COMException on a child ends the
        /// loop for the remaining siblings at that level, and nodes added before it are kept.
        /// </summary>
        private void retrieveSubfolders(MAPIFolder mapifolder, OutlookImportFolder parentfolder)
        {
            try
            {
                string path = mapifolder.FolderPath;
            }
            catch (COMException ex)
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                return;
            }

            foreach (MAPIFolder folder in mapifolder.Folders)
            {
                try
                {
                    using (folder)
                    {
                        OutlookImportFolder ifolder = new OutlookImportFolder(folder.FolderPath, folder.Name, folder.DefaultItemType, GetStorePath(folder));
                        parentfolder.SubFolders.Add(ifolder);

                        retrieveSubfolders(folder, ifolder);
                    }
                }
                catch (COMException ex)
                {
                    Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                    return;
                }
            }
        }

        /// <summary>
        /// BackgroundWorker entry point. It opens Outlook, counts the work, caches colours and runs
        /// one of three traversals chosen by ImportType. It relies on what Connect filled: folder
        /// paths, the folder tree and, in Accounts mode, the account list. Cancellation sets
        /// e.Cancel and returns before the final Completed report. Any exception that escapes is
        /// traced, reported when its code is not recognised, and marks the run as cancelled.
        /// </summary>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            RenriVel.Utils.CultureChanger.Instance.AddThread(Thread.CurrentThread);
            bool instanceCreated;
         
            try
            {         
                using (Application outlook = CreateApplicationClass(out instanceCreated))
                {
                    try
                    {
                        NameSpace session = outlook.GetNamespace("MAPI");
                        // A null namespace ends the run without reporting progress or completion.
                        if (session == null)
                            return;

                        using (session)
                        {

                            // The counters are reset and totalCount is computed before anything is
                            // imported, so every progress report has a denominator. reportProgress
                            // caps the percentage at 100 when the actual item count exceeds this
                            // estimate.
                            alreadyDone = 0;
                            totalCount = calculateTotalCount(session, worker);

                            // Cache category colours up front, so that importing each item
                            // does not need its own interop call for the colour.
                            try
                            {
                                // A COMException while caching leaves categoryColor as it was,
                                // null on a first run. GetCategory then assigns colours derived
                                // from the name.
                                categoryColor = CreateCategoriesCache(session, worker);
                            }
                            catch (COMException)
                            {
                            }

                            try
                            {
                                // In this mode every store root is walked. Only folders whose tree
                                // nodes are flagged Import are imported, below targetPath in the
                                // chosen account.
                                if (ImportType == ImportType.FoldersToSpecificFolder)
                                {
                                    // destination folder provided, calculate destination relative path
                                    Folder diestinationAccountRootFolder = targetFolder.AccountFolder;
                                    // The destination account is the one bound to targetFolder's
                                    // account root. When there is none, or it is not an
                                    // IAccountWithFolder, the fallback mail account is used.
                                    this.targetAccount = (diestinationAccountRootFolder.Account != null ?
                                        AccountUtils.GetBindingAccount(diestinationAccountRootFolder.Account) as IAccountWithFolder : null) ??
                                        Program.AccountManager.FallbackMailAccount;
                                    // difference between destination and account root
                                    // it's possible that provided destination is the same as account root,
                                    // hence the need to check
                                    if (!targetFolder.Path.Equals(diestinationAccountRootFolder.Path))
                                    {
                                        // For example, a target path "Root/A/B" under an account
                                        // root "Root" with delimiter '/' gives the segments "A"
                                        // and "B". The +1 skips the delimiter that follows the
                                        // root.
                                        targetPath = targetFolder.Path
                                            .Substring(diestinationAccountRootFolder.Path.Length + 1) // the part of the destination after the account root + delimiter
                                            .Split(targetFolder.Delimiter); // split the above to produce a relative path similar to outlook's.
                                    }

                                    // for each account
                                    foreach (MAPIFolder folder in session.Folders)
                                    {
                                        using (folder)
                                        {
                                            if (worker.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                return;
                                            }
                                            importFolder(worker, folder);
                                        }
                                    }
                                }
                                else if (ImportType == ImportType.FoldersToSpecificAccount)
                                {                                    
                                    // for each pst file
                                    foreach (MAPIFolder folder in session.Folders)
                                    {
                                        using (folder)
                                        {
                                            if (worker.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                return;
                                            }
                                            foreach (MAPIFolder subfolder in folder.Folders)
                                            {
                                                using (subfolder)
                                                {
                                                    importFolder(worker, subfolder);          
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //Full Import
                                    importAccounts();

                                    importAccountsCategories(session, worker);

                                    // for each account
                                    foreach (MAPIFolder folder in session.Folders)
                                    {
                                        using (folder)
                                        {
                                            if (worker.CancellationPending)
                                            {
                                                e.Cancel = true;
                                                return;
                                            }
                                            importFolder(worker, folder);
                                        }
                                    }
                                }                                
                            }
                            catch (COMException comex)
                            {
                                // Any HRESULT whose low 16 bits are 0x0119, whatever its upper
                                // bits, is shown as the data-file-not-found warning. Every other
                                // COM error goes through IsKnownExceptionMessage.
                                int hr = Marshal.GetHRForException(comex);
                                if ((hr & 0xFFFF) == 0x0119)
                                {
                                    MessageBox.Show(Resources.Importers.Outlook.MAPIDataFileNotFound, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    string message = string.Empty;
                                    // The message is shown whether or not the code was recognised.
                                    // Unrecognised codes are also sent to the silent error
                                    // reporter first.
                                    if (!IsKnownExceptionMessage(comex, out message))
                                    {
                                        ReportErrorAsync(comex);
                                    }

                                    MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the session block, including cancellation
                        // returns and exceptions, so a started Outlook is always quit.
                        if(instanceCreated)
                            outlook.Quit();
                    }
                }

                // Reached only when the walk finished. Cancellation returns from inside the using
                // block and skips this report.
                worker.ReportProgress(100, Resources.UI.Forms.Completed);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                // Any exception escaping the Outlook block marks the run as cancelled and reports
                // 100% with a generic failure message rather than Completed.
                e.Cancel = true;
                
                string message = string.Empty;
                if(!IsKnownExceptionMessage(ex, out message))
                {
                    ReportErrorAsync(ex);                
                }
               
                worker.ReportProgress(100, Resources.Importers.Outlook.AnExceptionHappenedNoDetail);
            }
        }

        /// <summary>
        /// Lazy iterator that yields the session's categories on Outlook 12 and above. On 14 and
        /// above it then also yields the categories of each account's delivery store. The same name
        /// can appear more than once. The COM wrappers opened inside are released when enumeration
        /// ends or the enumerator is disposed; the caller materialises the whole sequence into a
        /// list.
        /// </summary>
        private IEnumerable<CategoryCom> GetAllCategories(NameSpace nameSpace)
        {
            if (majorVersion >= 12) // Outlook 2007 or greater
            {
                foreach (var cat in nameSpace.Categories)
                    yield return cat;
            }

            if (majorVersion >= 14)
            {
                using (var outlookAccounts = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Accounts, Microsoft.Office.Interop.Outlook.Account>(nameSpace.ComObject.Accounts, (object a) => (Microsoft.Office.Interop.Outlook.Account)a))
                {
                    foreach (var outlookAccount in outlookAccounts)
                    {
                        using (var accountObj = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Account>(outlookAccount))
                        {
                            using (var store = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Store>(accountObj.ComObject.DeliveryStore))
                            {
                                using (var categories = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Categories, Microsoft.Office.Interop.Outlook.Category>(store.ComObject.Categories, (object c) => (Microsoft.Office.Interop.Outlook.Category)c))
                                {
                                    foreach (var category in categories)
                                        yield return new CategoryCom(category);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads every category once and keeps only its name and colour, so each imported item
        /// needs no interop call to find its colour. Progress is reported once before the loop and
        /// once after each category. With three categories the reports read 0, 1, 2 and 3 of 3.
        /// </summary>
        private Dictionary<string, ColorPreset> CreateCategoriesCache(NameSpace nameSpace, BackgroundWorker worker)
        {
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Caching Category Colours Started", "OUTLOOK");
            List<CategoryCom> categories = new List<CategoryCom>(GetAllCategories(nameSpace));
            int totalRemainCount = categories.Count;
            int remainCount = 0;
            Dictionary<string, ColorPreset> colors = new Dictionary<string, ColorPreset>();

            worker.ReportProgress(0, string.Format(Resources.Importers.Outlook.CachingCategories, remainCount++, totalRemainCount));
            foreach (CategoryCom category in categories)
            {
                using (category)
                {
                    // The indexer overwrites earlier entries. An account store category therefore
                    // replaces a session category of the same name, because GetAllCategories
                    // yields the store ones later. Each COM category is released as soon as its
                    // colour has been read.
                    colors[category.Name] = new ColorPreset(category.GradientBottomColor);
                }
                worker.ReportProgress(0, string.Format(Resources.Importers.Outlook.CachingCategories, remainCount++, totalRemainCount));
            }
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Caching Category Colours Finished", "OUTLOOK");
            return colors;
        }

        /// <summary>
        /// Ensures a local category with this name exists for the given item type and returns the
        /// name unchanged for the item's category list. For an existing category, the item type is
        /// OR-ed into its ParentTypes while name, shortcut and priority are kept. A category first
        /// met on mail and then on a contact therefore ends up with both types. For a new category,
        /// the cached colour's ARGB is used when there is one, and otherwise a colour derived from
        /// the name.
        /// </summary>
        private string GetCategory(string name, ItemType itemType)
        {
            ColorPreset colorPreset;
            // A missing cache or unknown name gives the colour derived from the name.
            if (categoryColor == null || !categoryColor.TryGetValue(name, out colorPreset))
                colorPreset = null;

            if (Program.CategoryManager.TryGetCategory(name, out var category))
                Program.CategoryManager.ModifyCategory(name, name, null, category.Shortcut, category.Priority, category.ParentTypes | itemType);
            else
                Program.CategoryManager.AddCategory(name, colorPreset?.BaseColor.ToArgb() ?? CategoryManager.GetPseudoRandomColor(name), 0, itemType);
            return name;
        }

        //Find the OutlookImportAccount which contains the folder of folderPath.
        private OutlookImportAccount GetAccountForOutlookFolder(MAPIFolder folder)
        {
            // Returns the first non-local account, in list order, whose store prefix \\AccountName
            // starts the folder path. For example, \\Work\Inbox matches an account named Work.
            // With no match, it falls back to the last element, which Connect makes the local
            // pseudo-account. The list must therefore be non-empty, which holds in Accounts mode,
            // the only mode that reaches this method.
            foreach (OutlookImportAccount account in accounts)
            {
                if ((!account.IsLocalAccount) && folder.FolderPath.StartsWith(string.Format(@"\\{0}", account.AccountData.AccountName)))
                {
                    return account;
                }
            }

            //If not found, just use the last account which is local account
            return accounts[accounts.Count - 1];
        }

        //Find the Accounts.MailAccount which contains the srcFolder.
        private IAccountWithFolder findAccount(MAPIFolder srcFolder)
        {
            // Matches the folder's own Name against account names, so only a store's top-level
            // folder can match. An account also has to be in importedAccounts. Anything else,
            // including deeper folders, gets the fallback mail account.
            foreach (OutlookImportAccount account in accounts)
            {
                if (!account.IsLocalAccount)
                {
                    if (account.AccountData.AccountName == srcFolder.Name && importedAccounts.ContainsKey(account))
                        return importedAccounts[account];
                }
            }
            return Program.AccountManager.FallbackMailAccount;
        }

        //Find the special folder in current mail account:(the inbox, outbox, sent, deleteitem, drafts, junk mail)
        private Folder findSpecialFolder(MAPIFolder srcFolder)
        {
            // Returns the local special folder for a recognised Outlook default folder, or null so
            // that importFolder creates a folder by path instead. Special folders are only
            // detected in FoldersToSpecificAccount, and in Accounts mode for folders of the local
            // pseudo-account. In every other case the method returns null. The path checks compare
            // against the default folder paths that Connect recorded.
            OutlookImportAccount sourceAccount;
            if (ImportType == ImportType.Accounts)
            {
                sourceAccount = GetAccountForOutlookFolder(srcFolder);
            }
            else
            {
                //Do not do magic folder detection when importing to specific account
                sourceAccount = null;
            }

            // In Accounts mode sourceAccount is never null, because GetAccountForOutlookFolder
            // always returns an element. In the other modes the left operand decides the
            // condition, so the null sourceAccount is not dereferenced.
            if (ImportType == ImportType.FoldersToSpecificAccount
                || (ImportType == ImportType.Accounts && sourceAccount.IsLocalAccount))
            {
                MailAccount account = null;
                CalDavAccount cda = null;
                
                // A target that is not a MailAccount sends mail special folders to the fallback
                // mail account.
                if (targetAccount != null && targetAccount is MailAccount)
                {
                    account = (MailAccount)targetAccount;
                }
                else
                {
                    account = Program.AccountManager.FallbackMailAccount;
                }

                // A CalDav target is used only for contacts, calendar and tasks; the mail special
                // folders below still go to the mail account chosen above.
                if (targetAccount != null && targetAccount is CalDavAccount)
                {
                    cda = (CalDavAccount)targetAccount;
                }

                // The CalDav lookup passes false, and when it returns null, the application-wide
                // default folder of that type is used. The mail-account lookups pass true. These
                // branches come before the mail folders because those paths are the default
                // store's.
                if (srcFolder.FolderPath == contactsFolderPath)
                {
                    if (cda != null)
                        return cda.GetSpecialFolder(SpecialFolderType.DefaultContacts, false) ?? UIUtils.GetDefaultFolderWithFallback(null, SpecialFolderType.DefaultContacts);
                    return account.GetSpecialFolder(SpecialFolderType.DefaultContacts, true);
                }
                else if (srcFolder.FolderPath == calendarFolderPath)
                {
                    if (cda != null)
                        return cda.GetSpecialFolder(SpecialFolderType.DefaultCalendar, false) ?? UIUtils.GetDefaultFolderWithFallback(null, SpecialFolderType.DefaultCalendar);
                    return account.GetSpecialFolder(SpecialFolderType.DefaultCalendar, true);
                }
                else if (srcFolder.FolderPath == tasksFolderPath)
                {
                    if (cda != null)
                        return cda.GetSpecialFolder(SpecialFolderType.DefaultTasks, false) ?? UIUtils.GetDefaultFolderWithFallback(null, SpecialFolderType.DefaultTasks);
                    return account.GetSpecialFolder(SpecialFolderType.DefaultTasks, true);
                }
                else if (srcFolder.FolderPath == inboxFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Inbox, true);
                }
                else if (srcFolder.FolderPath == outboxFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Outbox, true);
                }
                else if (srcFolder.FolderPath == sentMailFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Sent, true);
                }
                else if (srcFolder.FolderPath == junkFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Spam, true);
                }
                else if (srcFolder.FolderPath == draftsFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Draft, true);
                }
                else if (srcFolder.FolderPath == deletedItemsFolderPath)
                {
                    return account.GetSpecialFolder(SpecialFolderType.Trash, true);
                }

                // On Outlook 14 and above, this recognises default mail folders in the folder's
                // own store, which may differ from the default store the recorded paths came from.
                // Each of the six types is looked up in that store, and the first whose path
                // equals this folder's path decides the special type.
                if (majorVersion >= 14)
                {
                    using (var store = srcFolder.Store)
                    {
                        foreach (var type in specialTypes)
                        {
                            try
                            {
                                using (MAPIFolder mapiFolder = store.GetDefaultFolder(type.Key))
                                    if (mapiFolder != null && mapiFolder.FolderPath == srcFolder.FolderPath)
                                        return account.GetSpecialFolder(type.Value, true);
                            }
                            catch (ArgumentException)
                            { } //Can happen with OL 2010/2007 
                            catch (COMException)
                            { } //Can happen with OL 2010/2007 
                        }    
                    }
                                    
                }
            }

            // Also returned when no rule matched, for example for a user-created folder. The
            // caller then builds the destination from the folder path.
            return null;
        }

        /// <summary>
        /// Gives the file path of the folder's store on Outlook 14 and above, and null on older
        /// versions. Both sides are then null, so folder matching falls back to comparing paths
        /// alone.
        /// </summary>
        private string GetStorePath(MAPIFolder folder)
        {
            if (majorVersion >= 14)
            {
                using (var store = folder.Store)
                {
                    return store.FilePath;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Creates one MailAccount for each Outlook account that is selected, non-local and of type
        /// MAPI or POP3, and records the mapping in importedAccounts. The work runs on the main UI
        /// control through SafeInvoke. The map is recreated on each call, so only this run's
        /// accounts are in it.
        /// </summary>
        private void importAccounts()
        {
            UIUtils.GetMainInvokeControl().SafeInvoke(new MethodInvoker(() =>
            {
                importedAccounts = new Dictionary<OutlookImportAccount, MailAccount>();

                foreach (OutlookImportAccount account in accounts)
                {
                    if (account.Import && !account.IsLocalAccount)
                    {
                        var importAccountType = account.AccountData.AccountType;
                        // Only MAPI and POP3 accounts are imported. Every other account type is
                        // skipped, gets no entry in importedAccounts, and its folders later
                        // resolve to the fallback account.
                        if (importAccountType != AccountType.MAPI && importAccountType != AccountType.POP3)
                        {
                            continue; //Only support mapi or pop3 accounts
                        }

                        string email = account.AccountData.EmailID;
                        int index = email.LastIndexOf('@');
                        string domain2 = email.Substring(index + 1);

                        // No secret is carried over: each credentials configuration gets
                        // SecretType.None and only a login name.
                        MailAccountConfiguration mailAccountConfiguration = new MailAccountConfiguration(account.AccountData.AccountName,
                                                                               account.AccountData.UserDisplayName,
                                                                               email,
                                                                               AuthenticationSource.Stored,
                                                                               new CredentialsConfiguration(SecretType.None, account.AccountData.IncomingLoginName, Sensitive.None, false), true, true, 0);

                        //The credentials model settings for smtp
                        string smtpLoginName = string.Empty;
                        CredentialsModelTypes smtpCredentialsModelType;
                        // Three cases for SMTP credentials. With authentication off, the login is
                        // anonymous and the name stays empty. With the incoming server's
                        // authentication, the incoming login name and the account defaults are
                        // used. Otherwise the outgoing login name is used with the binding-account
                        // model.
                        if (account.AccountData.OutgoingUseAuthentication == false)
                        {
                            smtpCredentialsModelType = CredentialsModelTypes.Anonymous;
                        }
                        else if (account.AccountData.OutgoingServerAuthenticationType == OutgoingServerAuthenticationType.UseIncoming)
                        {
                            smtpCredentialsModelType = CredentialsModelTypes.UseAccountDefaults;
                            //Use login for pop3/imap account as the login name of smtp account
                            smtpLoginName = account.AccountData.IncomingLoginName;
                        }
                        else
                        {
                            smtpCredentialsModelType = CredentialsModelTypes.UseBindingAccount;
                            smtpLoginName = account.AccountData.OutgoingLoginName;
                        }

                        // A missing outgoing port becomes 25. OutgoingSSL must have a value
                        // because .Value is read: true maps to UseTlsOnSpecialPort and false to
                        // UseTlsAlways. The same mapping is used for the incoming configuration
                        // below.
                        SmtpAccountConfiguration smtp = new SmtpAccountConfiguration(account.AccountData.AccountName,
                                                                        new CredentialsConfiguration(SecretType.None, smtpLoginName, Sensitive.None, false),
                                                                        true, 
                                                                        0, 
                                                                        account.AccountData.OutgoingServer, 
                                                                        account.AccountData.OutgoingPort ?? 25, 
                                                                        account.AccountData.OutgoingSSL.Value ? TlsType.UseTlsOnSpecialPort : TlsType.UseTlsAlways,
                                                                        smtpCredentialsModelType);

                        mailAccountConfiguration.AccountConfigurations.Add(smtp);

                        // A POP3 account gets a POP3 incoming configuration, with port 110 when
                        // none is set. The other allowed type, MAPI, gets an IMAP configuration,
                        // with port 143 when none is set.
                        if (account.AccountData.AccountType == AccountType.POP3)
                        {
                            IBindableAccountConfiguration pop3 = new Pop3AccountConfiguration(account.AccountData.AccountName,
                                                                                 new CredentialsConfiguration(SecretType.None, account.AccountData.IncomingLoginName, Sensitive.None, false),
                                                                                 true,
                                                                                 0,
                                                                                 account.AccountData.IncomingServer,
                                                                                 account.AccountData.IncomingPort ?? 110,
                                                                                 account.AccountData.IncomingSSL.Value ? TlsType.UseTlsOnSpecialPort : TlsType.UseTlsAlways,
                                                                                 CredentialsModelTypes.UseBindingAccount,
                                                                                 true,
                                                                                 7,
                                                                                 true,
                                                                                 new NotificationSettingCollection());
                            mailAccountConfiguration.AccountConfigurations.Add(pop3);
                        }
                        else
                        {
                            IBindableAccountConfiguration imap = new ImapAccountConfiguration(account.AccountData.AccountName,
                                                                                 new CredentialsConfiguration(SecretType.None, account.AccountData.IncomingLoginName, Sensitive.None, false),
                                                                                 true,
                                                                                 0,
                                                                                 account.AccountData.IncomingServer,
                                                                                 account.AccountData.IncomingPort ?? 143,
                                                                                 account.AccountData.IncomingSSL.Value ? TlsType.UseTlsOnSpecialPort : TlsType.UseTlsAlways,
                                                                                 CredentialsModelTypes.UseBindingAccount,
                                                                                 new NotificationSettingCollection());
                            mailAccountConfiguration.AccountConfigurations.Add(imap);
                        }

                        // The bound protocol configurations are linked to the mail account; adding it
                        // creates the accounts and, when online, starts receiving.
                        foreach (IBindableAccountConfiguration bindableConfiguration in mailAccountConfiguration.AccountConfigurations)
                        {
                            bindableConfiguration.BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID;
                        }

                        // The account manager receives the whole configuration, including the
                        // bound SMTP and incoming entries, with this class's name as the source.
                        MailAccount mailAccount = Program.AccountManager.Add(mailAccountConfiguration, nameof(OutlookImport)) as MailAccount;

                        //Use the first account as the default local account
                        if (Program.AccountManager.DefaultLocalAccount == null ||
                            Program.AccountManager.DefaultLocalAccount == Program.AccountManager.FallbackMailAccount)
                        {
                            Program.AccountManager.DefaultLocalAccount = mailAccount;
                        }

                        importedAccounts.Add(account, mailAccount);
                    }
                }
            }));
        }

        /// <summary>
        /// Imports category definitions for accounts flagged both Import and ImportCategories. The
        /// local pseudo-account takes the session-wide categories on Outlook 12 and above. Other
        /// accounts must also have been created by importAccounts, and their store categories are
        /// read only on Outlook 14 and above. Outlook accounts are matched by DisplayName against
        /// the imported account names.
        /// </summary>
        private void importAccountsCategories(NameSpace nameSpace, BackgroundWorker worker)
        {
            //Only import categories for importing accounts and categories
            Dictionary<string, int> accountNames = new Dictionary<string, int>();
            foreach (OutlookImportAccount account in accounts)
            {
                if (account.IsLocalAccount)
                {
                    if (majorVersion >= 12 && account.Import && account.ImportCategories)
                    {
                        importCategories(new List<CategoryCom>(nameSpace.Categories), worker);
                    }
                }
                else if (account.Import && account.ImportCategories && importedAccounts.ContainsKey(account))
                {
                    // Account names must be distinct here, because Dictionary.Add throws
                    // ArgumentException on a repeated key.
                    accountNames.Add(account.AccountData.AccountName, 0);
                }
            }

            //If the account of the specific name exists, then it means that the account is imported and need to import the categories            
            if (majorVersion >= 14)
            {
                //Account and AccountCollection must be disposed separately
                foreach (var accountObj in nameSpace.Accounts)
                {
                    using (accountObj)
                    {
                        // Only Outlook accounts whose display name equals an imported account's
                        // name have their delivery store read; the rest are released unread.
                        if (accountNames.ContainsKey(accountObj.ComObject.DisplayName))
                        {
                            using (var store = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.Store>(accountObj.ComObject.DeliveryStore))
                            {
                                using (var categories = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Categories, Microsoft.Office.Interop.Outlook.Category>(store.ComObject.Categories, (object c) => (Microsoft.Office.Interop.Outlook.Category)c))
                                {
                                    List<CategoryCom> categoriesCom = new List<CategoryCom>();
                                    foreach (var category in categories)
                                    {
                                        categoriesCom.Add(new CategoryCom(category));
                                    }
                                    importCategories(categoriesCom, worker);
                                    foreach (var category in categoriesCom)
                                    {
                                        category.Dispose();
                                    }
                                }
                            }
                            accountNames[accountObj.ComObject.DisplayName]++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds each category that does not exist locally yet, coloured from its gradient bottom
        /// colour and tied to no item type. Existing categories are left unchanged. Progress
        /// messages count from 0 to the list size, the same way as the colour cache does. Each COM
        /// category is disposed as it is processed.
        /// </summary>
        private void importCategories(IList<CategoryCom> categories, BackgroundWorker worker)
        {
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Importing Categories Started", "OUTLOOK");
            int totalRemainCount = categories.Count;
            int remainCount = 0;

            worker.ReportProgress(0, string.Format(Resources.Importers.Outlook.ImportingAccountCategories, remainCount++, totalRemainCount));
            foreach (CategoryCom category in categories)
            {
                using (category)
                {
                    // Unlike GetCategory, this neither changes the colour nor adds an item type to
                    // a category that already exists.
                    if (!Program.CategoryManager.TryGetCategory(category.Name, out _))
                        Program.CategoryManager.AddCategory(category.Name, category.GradientBottomColor.ToArgb(), 0, ItemType.None);
                }
                worker.ReportProgress(0, string.Format(Resources.Importers.Outlook.ImportingAccountCategories, remainCount++, totalRemainCount));
            }
            Trace.WriteLineIf(ImportTrace.TraceVerbose, "Importing Categories Finished", "OUTLOOK");
        }

        /// <summary>
        /// Looks up the tree node from Connect that matches a live MAPI folder. Both the folder
        /// path and the store path must be equal, so identical paths in two stores stay distinct.
        /// The search is depth-first across the store roots in order. It returns null when the
        /// folder's path cannot be read, or when no node matches, for example for a folder created
        /// after Connect.
        /// </summary>
        private OutlookImportFolder findOutlookImportFolder(MAPIFolder searchfolder)
        {
            try
            {
                // Probes FolderPath first, so that an unreachable folder makes the lookup return
                // null instead of throwing out of the loop.
                string tmp = searchfolder.FolderPath;
            }
            catch (COMException ex)
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                return null;
            }

            string searchStorePath = GetStorePath(searchfolder);
            foreach (OutlookImportFolder folder in rootFolders)
            {
                if (searchfolder.FolderPath == folder.FolderPath && searchStorePath == folder.StorePath)
                {
                    return folder;
                }
                
                OutlookImportFolder found = findOutlookImportFolderRecursively(searchfolder, folder);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches one node's subtree depth-first and returns the first match. A COMException from
        /// the live folder ends the search with null.
        /// </summary>
        private OutlookImportFolder findOutlookImportFolderRecursively(MAPIFolder searchfolder, OutlookImportFolder parentfolder)
        {
            try
            {
                string tmp = searchfolder.FolderPath;
                string searchStorePath = GetStorePath(searchfolder);
                foreach (OutlookImportFolder folder in parentfolder.SubFolders)
                {
                    if (searchfolder.FolderPath == folder.FolderPath && searchStorePath == folder.StorePath)
                    {
                        return folder;
                    }
                    OutlookImportFolder found = findOutlookImportFolderRecursively(searchfolder, folder);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            catch (COMException ex)
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                return null;
            }

            return null;
        }

        /// <summary>
        /// Tells whether this folder or any folder below it is selected, so that importFolder and
        /// messageCount can skip subtrees with nothing to import. The folder modes answer from the
        /// Import flags on the Connect tree. Accounts mode walks the live MAPI hierarchy and asks
        /// isSelectedForImport at every level.
        /// </summary>
        private bool containsSomeSelectedFolders(MAPIFolder searchfolder)
        {
            if (ImportType == ImportType.FoldersToSpecificAccount || ImportType == ImportType.FoldersToSpecificFolder)
            {
                OutlookImportFolder folder = findOutlookImportFolder(searchfolder);
                if (folder == null)
                {
                    return false;
                }

                // A folder with its own Import flag counts at once, without looking at its
                // children.
                if (folder.Import) //If the folder is selected
                    return true;

                foreach (OutlookImportFolder subfolder in folder.SubFolders)
                {
                    if (containsSomeSelectedFoldersRecursively(subfolder))
                        return true;
                }
                return false;                
            }
            else
            {
                return containsSomeMAPIFolderSelectedForImport(searchfolder);
            }
        }

        /// <summary>
        /// Pure tree walk with no COM calls. A null node counts as unselected.
        /// </summary>
        private bool containsSomeSelectedFoldersRecursively(OutlookImportFolder currentfolder)
        {
            if(currentfolder == null)
            {
                return false;
            }

            if (currentfolder.Import)
            {
                return true;
            }

            foreach (OutlookImportFolder subfolder in currentfolder.SubFolders)
            {
                if(containsSomeSelectedFoldersRecursively(subfolder))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first folder in this subtree, the folder itself included, that
        /// isSelectedForImport accepts. Each child COM folder is released after it is checked. A
        /// COMException while listing children shows a warning and then reports no selection for
        /// the rest of the subtree.
        /// </summary>
        private bool containsSomeMAPIFolderSelectedForImport(MAPIFolder searchfolder)
        {
            if (isSelectedForImport(searchfolder))
            {
                return true;
            }

            try
            {
                foreach (MAPIFolder curfolder in searchfolder.Folders)
                {
                    using (curfolder)
                    {
                        if (containsSomeMAPIFolderSelectedForImport(curfolder))
                            return true;
                    }
                }
            }
            catch (COMException ex)
            {
                int hr = Marshal.GetHRForException(ex);
                // Same low-16-bit test as in ImportDataWorker, which shows the data-file warning.
                if ((hr & 0xFFFF) == 0x0119)
                {
                    MessageBox.Show(Resources.Importers.Outlook.MAPIDataFileNotFound, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    string message = string.Empty;
                    if (!IsKnownExceptionMessage(ex, out message))
                    {
                        ReportErrorAsync(ex);
                    }

                    MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
            }

            return false;
        }

        /// <summary>
        /// In the folder modes, the Import flag of the matching tree node decides, and a folder
        /// with no node is unselected. Otherwise the owning account must be selected, and the flag
        /// that matches the folder's default item type decides. Mail, contacts, appointments and
        /// tasks are the only types that can be selected. Any COMException counts as not selected.
        /// </summary>
        private bool isSelectedForImport(MAPIFolder searchfolder)
        {                                    
            if (ImportType == ImportType.FoldersToSpecificFolder || ImportType == ImportType.FoldersToSpecificAccount)
            {
                OutlookImportFolder importfolder = findOutlookImportFolder(searchfolder);
                if (importfolder == null)
                {
                    return false;
                }
                return importfolder.Import;
            }
            else
            {
                try
                {
                    OutlookImportAccount importaccount = GetAccountForOutlookFolder(searchfolder);
                    if(importaccount.Import)
                    {
                        if (searchfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
                        {
                            return importaccount.ImportMails;
                        }
                        else if (searchfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olContactItem)
                        {
                            return importaccount.ImportContacts;
                        }
                        else if (searchfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem)
                        {
                            return importaccount.ImportEvents;
                        }
                        else if (searchfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem)
                        {
                            return importaccount.ImportTasks;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }                    
                }
                catch (COMException)
                {
                    return false;
                }
            }
        }

        private Folder getDestinationMailFolder(MAPIFolder searchfolder)
        {
            Folder mailFolder = null;
            if (searchfolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem)
            {
                if (searchfolder.FolderPath.Equals(inboxFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Inbox, true);
                }
                else if (searchfolder.FolderPath.Equals(outboxFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Outbox, true);
                }
                else if (searchfolder.FolderPath.Equals(sentMailFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Sent, true);
                }
                else if (searchfolder.FolderPath.Equals(deletedItemsFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Trash, true);
                }
                else if (searchfolder.FolderPath.Equals(draftsFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Draft, true);
                }
                else if (searchfolder.FolderPath.Equals(junkFolderPath))
                {
                    mailFolder = Program.AccountManager.FallbackMailAccount.GetSpecialFolder(SpecialFolderType.Spam, true);
                }
                else
                {
                    mailFolder = null;
                }
            }

            return mailFolder;
        }

        /// <summary>
        /// Counts the items that will be imported in this folder and in its selected descendants. A
        /// folder's own items are counted only if it is selected, but its children are still
        /// visited when a descendant is selected. When Count fails with a resumable error, the user
        /// may skip the folder, which drops its whole subtree from the total, or cancel the worker.
        /// Choosing neither continues with the children and leaves this folder's items out.
        /// </summary>
        private int messageCount(BackgroundWorker worker, MAPIFolder folder)
        {
            int result = 0;

            if (containsSomeSelectedFolders(folder))
            {
                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Calculating items count for folder: {0}", folder.FolderPath), "OUTLOOK");
                
                worker.ReportProgress(0, string.Format(Resources.Importers.Outlook.CalculatingNumberOfItemsForFolder, folder.FolderPath));
                if (isSelectedForImport(folder))
                {                    
                    using (var items = folder.Items)
                    {
                        try
                        {
                            result += items.Count;    
                        }
                        catch (System.Exception ex)
                        {                            
                            string errorMsg;
                            bool rethrow;
                            bool allowResume;

                            //Prepare popup window as we can continue to import other folders
                            if (!IsKnownExceptionMessage(ex, out errorMsg, out rethrow, out allowResume))
                            {
                                ReportErrorAsync(ex);
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, ex.ToString(), "OUTLOOK");
                            }

                            // allowResume is false for codes that mean Outlook itself is unusable.
                            // Those show a warning and cancel the run, while other errors let the
                            // user choose.
                            if (allowResume)
                            {
                                AskUserResult ret = invokeAskUserOnFailure(string.Format(Resources.Importers.Outlook.CalculatingNumberOfItemsFailed, folder.FolderPath, errorMsg), false);

                                switch (ret)
                                {
                                    case AskUserResult.SkipFolder:
                                        return 0;                                        
                                    case AskUserResult.Cancel:
                                        worker.CancelAsync();
                                        return 0;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Resources.Importers.Outlook.CalculatingNumberOfItemsFailed, folder.FolderPath, errorMsg), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                worker.CancelAsync();
                                return 0;
                            }
                        }
                    }                                        
                }

                // Subfolders are visited even when this folder is not selected, because
                // containsSomeSelectedFolders has already found a selection somewhere below.
                try
                {
                    foreach (MAPIFolder subfolder in folder.Folders)
                    {
                        using (subfolder)
                        {
                            result += messageCount(worker, subfolder);
                        }
                    }
                }
                catch (COMException comex)
                {
                    // The mask keeps the severity bit and the low 20 bits. For example, 0x80004005
                    // is unchanged and shows the data-file warning; any other COM error is thrown
                    // again.
                    uint code = (uint)(comex.ErrorCode & 0x800FFFFF);

                    //E_FAIL
                    if (code == 0x80004005)
                    {
                        MessageBox.Show(Resources.Importers.Outlook.MAPIDataFileNotFound, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        throw comex;
                    }
                }
                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Items count for folder {0}: {1}", folder.FolderPath, result), "OUTLOOK");
            }

            return result;
        }

        /// <summary>
        /// Converts each mail item into a MIME message and adds it to localfolder in batches.
        /// Unsupported items, failures the user skips, and SkipFolder still advance alreadyDone, so
        /// progress stays consistent. Mail that is already batched is written in the finally block,
        /// even on cancellation or an early return.
        /// </summary>
        private void importMailFolder(BackgroundWorker worker, MAPIFolder outlookfolder, Folder localfolder)
        {
            List<RenriVel.Storage.Application.Mail.MailItem> addBatch = new List<RenriVel.Storage.Application.Mail.MailItem>();
            long batchSize = 0;

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing mail folder: {0}", outlookfolder.FolderPath), "OUTLOOK");

            if (isSelectedForImport(outlookfolder))
            {
                using (var items = outlookfolder.Items)
                {
                    try
                    {
                        // expectedCount is read before the loop, so SkipFolder can add the items
                        // that remain. For example, with 50 expected and 20 handled, skipping adds
                        // 30 to alreadyDone.
                        int expectedCount = items.Count;
                        int countedItems = 0;

                        foreach (object item in items)
                        {
                            if (worker.CancellationPending)
                            {
                                break;
                            }

                            // Items of another type, such as meeting requests or reports stored in
                            // a mail folder, are released and counted as done without being
                            // imported.
                            if (!(item is MailItem))
                            {
                                // Some item types may not be supported, but it's
                                // still desirable to process successful imports,
                                // therefore the foreach is not interrupted.
                                using (item as IDisposable)
                                { }
                                alreadyDone++;
                                countedItems++;

                                reportProgress(worker, outlookfolder.Name);
                                continue;
                            }

                            try
                            {
                                using (MailItem outlookMailItem = item as MailItem)
                                {
                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing mail item: {0} ({1})", outlookMailItem.Subject, outlookMailItem.ReceivedTime), "OUTLOOK");
                                    
                                    // Checked again once the COM item is open, so a cancellation
                                    // raised while an earlier item was processed stops here; the
                                    // finally block still writes the batch so far.
                                    if (worker.CancellationPending)
                                    {
                                        return;
                                    }

                                    // A plain-format mail gets only the text body. HTML and
                                    // rich-text mail get both bodies, with HTMLBody as the HTML
                                    // alternative.
                                    MailBodyComposer bodyComposser = new MailBodyComposer();
                                    if (outlookMailItem.BodyFormat == OlBodyFormat.olFormatPlain)
                                        bodyComposser.SetMainBody(null /*htmlbody*/, outlookMailItem.Body);
                                    else
                                        bodyComposser.SetMainBody(outlookMailItem.HTMLBody, outlookMailItem.Body);

                                    foreach (Attachment attachment in outlookMailItem.Attachments)
                                    {
                                        using (attachment)
                                        {

                                            if (worker.CancellationPending)
                                            {
                                                return;
                                            }

                                            // OLE-object attachments are skipped; every other type
                                            // is written to a temp file and read back as a stream.
                                            if (attachment.Type != OlAttachmentType.olOLE) //if type is not an OLE object
                                            {
                                                try
                                                {
                                                    // GetTempFileName creates an empty file with a
                                                    // unique name, which SaveAsFile then overwrites with
                                                    // the attachment's bytes.
                                                    string tmpFileName = System.IO.Path.GetTempFileName();
                                                    attachment.SaveAsFile(tmpFileName);
                                                    // FileShare.Delete lets the file be deleted while a
                                                    // handle to it may still be open.
                                                    using (var strm = new FileStream(tmpFileName, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete))
                                                    {
                                                        MimePart attachmentPart = bodyComposser.AddAttachment(attachment.FileName, "application", "octet-stream", strm);
                                                        // The part's Name becomes the display name, while
                                                        // the disposition file name keeps the attachment's
                                                        // FileName set by AddAttachment.
                                                        attachmentPart.Name = attachment.DisplayName;

                                                        // On Outlook 12 and above, four MAPI properties
                                                        // overwrite the media type, content id, content
                                                        // location and inline flag. Each read has its own
                                                        // try, so a missing property leaves the others
                                                        // unaffected.
                                                        if (majorVersion >= 12) // Outlook2007+
                                                        {
                                                            using (var accessor = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.PropertyAccessor>(attachment.ComObject.PropertyAccessor))
                                                            {
                                                                try
                                                                {
                                                                    attachmentPart.MediaType = accessor.ComObject.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x370e001e") as string;
                                                                }
                                                                catch { }
                                                                try
                                                                {
                                                                    attachmentPart.ContentId = accessor.ComObject.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001e") as string;
                                                                }
                                                                catch { }
                                                                try
                                                                {
                                                                    attachmentPart.ContentLocation = accessor.ComObject.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3713001e") as string;
                                                                }
                                                                catch { }
                                                                try
                                                                {
                                                                    // The property is converted to an int, and only the
                                                                    // value 1 marks the part as inline; any other value
                                                                    // makes it an attachment.
                                                                    attachmentPart.ContentDisposition.Inline = Convert.ToInt32(accessor.ComObject.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x7ffe000b")) == 1;
                                                                }
                                                                catch { }
                                                            }
                                                        }

                                                    }

                                                    File.Delete(tmpFileName);
                                                }
                                                //These exceptions are skippable
                                                catch (IOException ex)
                                                {
                                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing attachment {0} failed with exception (skipped): \r\n{1}", attachment.FileName, ex.ToString()), "OUTLOOK");
                                                }
                                                catch (COMException ex)
                                                {
                                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing attachment {0} failed with exception (skipped): \r\n{1}", attachment.FileName, ex.ToString()), "OUTLOOK");
                                                }
                                            }
                                        }
                                    }

                                    MailEnvelope envelope = null;

                                    try
                                    {
                                        // On Outlook 12 and above, the stored header block is
                                        // parsed. An envelope is built from it only if at least
                                        // one header name does not start with "x-", so a block
                                        // holding nothing but X- headers falls back to the Outlook
                                        // fields below. Any failure is traced and also leads to
                                        // that fallback.
                                        if (majorVersion >= 12)
                                        {
                                            using (var accessor = new AutoReleaseComObject<Microsoft.Office.Interop.Outlook.PropertyAccessor>(outlookMailItem.ComObject.PropertyAccessor))
                                            {
                                                string headers = accessor.ComObject.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x007d001e") as string;
                                                if (!string.IsNullOrEmpty(headers))
                                                {
                                                    // Encoding.ASCII replaces any character outside
                                                    // ASCII with '?' before the header block is parsed.
                                                    using (ScatteredMemoryStream strm = new ScatteredMemoryStream(Encoding.ASCII.GetBytes(headers)))
                                                    {
                                                        MailHeaderDictionary allHeaders = new MailHeaderDictionary(strm);
                                                        bool createEnvelope = false;
                                                        foreach (string header in allHeaders.Keys)
                                                        {
                                                            if (!header.ToLower().StartsWith("x-"))
                                                            {
                                                                createEnvelope = true;
                                                                break;
                                                            }
                                                        }
                                                        if (createEnvelope)
                                                        {
                                                            envelope = new MailEnvelope(allHeaders);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("GetProperty(\"http://schemas.microsoft.com/mapi/proptag/0x007d001e\") failed with exception: {0} )", ex.ToString()), "OUTLOOK");
                                    }

                                    // Builds the envelope from Outlook's own fields. Recipients
                                    // with an address are sorted into originator, To, CC and BCC;
                                    // recipients without an address and other types are dropped.
                                    if (envelope == null)
                                    {
                                        MailAddress subj = null, replyTo = null;
                                        MailAddressCollection to = new MailAddressCollection();
                                        MailAddressCollection cc = new MailAddressCollection();
                                        MailAddressCollection bcc = new MailAddressCollection();

                                        using (Recipients recipients = outlookMailItem.Recipients)
                                        {
                                            foreach (Recipient recipient in recipients)
                                            {
                                                using (recipient)
                                                {
                                                    if (recipient.Address != null)
                                                    {
                                                        MailAddress address = new MailAddress(recipient.Name, recipient.Address);
                                                        switch (recipient.Type)
                                                        {
                                                            case (int)OlMailRecipientType.olOriginator:
                                                                subj = address;
                                                                break;
                                                            case (int)OlMailRecipientType.olTo:
                                                                to.Add(address);
                                                                break;
                                                            case (int)OlMailRecipientType.olCC:
                                                                cc.Add(address);
                                                                break;
                                                            case (int)OlMailRecipientType.olBCC:
                                                                bcc.Add(address);
                                                                break;
                                                            default:
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //When:Email of imported Contact
                                        //Problem:There are imported messages(received) with no sender address                                        
                                        if (subj == null)
                                        {
                                            // Before Outlook 11, the sender is taken from the
                                            // first recipient with an address on a reply draft. If
                                            // there is none, the address is empty.
                                            if (majorVersion < 11) // pre-Outlook2003
                                            {
                                                using (MailItem replyItem = outlookMailItem.Reply())
                                                {
                                                    using (Recipients recipients = replyItem.Recipients)
                                                    {
                                                        foreach (Recipient recipient in recipients)
                                                        {
                                                            using (recipient)
                                                            {
                                                                if (recipient.Address != null)
                                                                {
                                                                    MailAddress address = new MailAddress(recipient.Name, recipient.Address);
                                                                    subj = address;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                if (subj == null)
                                                {
                                                    subj = new MailAddress(string.Empty);
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(outlookMailItem.SenderEmailAddress))
                                            {
                                                // With no sender address, a non-empty sender name
                                                // still yields a named address with an empty
                                                // mailbox, and otherwise an entirely empty address.
                                                if (string.IsNullOrEmpty(outlookMailItem.SenderName))
                                                {
                                                    subj = new MailAddress(string.Empty);
                                                }
                                                else
                                                {
                                                    subj = new MailAddress(outlookMailItem.SenderName, string.Empty);
                                                }
                                               
                                            }
                                            else
                                            {
                                                subj = new MailAddress(outlookMailItem.SenderName ?? String.Empty, outlookMailItem.SenderEmailAddress);
                                            }
                                        }


                                        // The first reply-to recipient is used, through Outlook's
                                        // one-based index, and only when it has an address. With
                                        // no reply-to recipients, reply-to becomes the sender.
                                        using (Recipients replyRecipients = outlookMailItem.ReplyRecipients)
                                        {
                                            if (replyRecipients.Count > 0)
                                            {
                                                using (Recipient replyRecipient = replyRecipients[1])
                                                {
                                                    if (replyRecipient.Address != null)
                                                    {
                                                        replyTo = new MailAddress(replyRecipient.Name, replyRecipient.Address);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                replyTo = subj;
                                            }
                                        }

                                        // A SentOn year of 4000 or more is treated as Outlook's
                                        // no-value date, and ReceivedTime is used instead. Both
                                        // are converted to UTC. The sender address fills both the
                                        // From and the Sender slot.
                                        envelope = new MailEnvelope(outlookMailItem.SentOn.Year < 4000 ? outlookMailItem.SentOn.ToUniversalTime() : outlookMailItem.ReceivedTime.ToUniversalTime(),
                                                                      outlookMailItem.Subject ?? string.Empty,
                                                                      subj,
                                                                      subj ,
                                                                      replyTo, 
                                                                      to, 
                                                                      cc, 
                                                                      bcc,
                                                                      new MessageIdCollection(), new MessageIdCollection(), new MessageId(null as string));//Sender, ReplyTo, To, CC, BCC
                                    }

                                    // Each category name also ensures a matching local category
                                    // for mail.
                                    List<string> categories = new List<string>();
                                    foreach (string category in outlookMailItem.Categories)
                                    {
                                        categories.Add(GetCategory(category, ItemType.Mail));
                                    }

                                    // The storage mail is tied to the fallback account's
                                    // configuration UID, and ReceivedTime, in UTC, is its received
                                    // date.
                                    RenriVel.Storage.Application.Mail.MailItem storageMail = new RenriVel.Storage.Application.Mail.MailItem(new MailComposer(envelope, bodyComposser.GenerateStructure()),
                                                                                         Program.AccountManager.FallbackMailAccount.Configuration.ConfigurationUID, //We create the email as local mail first
                                                                                         outlookMailItem.ReceivedTime.ToUniversalTime(),
                                                                                         null,
                                                                                         null,
                                                                                         categories);
                                    // Read state and any Outlook flag status, whatever its value,
                                    // become the HasBeenRead and Flagged flags.
                                    if (!outlookMailItem.UnRead)
                                    {
                                        storageMail.Flags |= RenriVel.Storage.MailFlags.HasBeenRead;
                                    }
                                    if (outlookMailItem.FlagStatus != OlFlagStatus.olNoFlag)
                                    {
                                        storageMail.Flags |= RenriVel.Storage.MailFlags.Flagged;
                                    }
                                    alreadyDone++;
                                    countedItems++;

                                    addBatch.Add(storageMail);

                                    batchSize += storageMail.Size;
                                    // The batch is written once it holds more than 1 MB, or when
                                    // alreadyDone reaches totalCount. For example, ten 150 KB
                                    // mails flush on the seventh, at about 1.03 MB.
                                    if (alreadyDone >= totalCount || batchSize > (1 << 20)/* 1 MB */)
                                    {
                                        localfolder.MailItems.AddRange(addBatch.ToArray());
                                        addBatch.Clear(); batchSize = 0;
                                    }

                                    reportProgress(worker, outlookfolder.Name);
                                }
                            }
                            catch (COMException comex)
                            {
                                // Per-item COM failure. Recognised codes get their message.
                                // Unrecognised ones are reported silently and traced, then handled
                                // by the allowResume rule below.
                                string message;
                                bool rethrow;
                                bool allowResume;

                                //Prepare popup window as we can continue to import other emails                                
                                if (!IsKnownExceptionMessage(comex, out message, out rethrow, out allowResume))
                                {
                                    ReportErrorAsync(comex);
                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, comex.ToString(), "OUTLOOK");
                                }

                                if (allowResume)
                                {
                                    AskUserResult ret = invokeAskUserOnFailure(message, true);

                                    switch (ret)
                                    {
                                        case AskUserResult.SkipItem:
                                            alreadyDone++;
                                            countedItems++;
                                            continue;
                                        case AskUserResult.SkipFolder:
                                            alreadyDone += expectedCount - countedItems;
                                            return;    
                                        case AskUserResult.Cancel:
                                            worker.CancelAsync();
                                            return;
                                        // Any other dialog result leaves the switch and moves on
                                        // to the next item without counting this one.
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    worker.CancelAsync();
                                    return;
                                }
                            }
                        }
                    }
                    catch (COMException comex)
                    {
                        // Catches a COMException from Count or from enumerating the items, so the
                        // failure ends this folder only and the walk goes on.
                        Trace.WriteLineIf(ImportTrace.TraceVerbose, comex.ToString(), "OUTLOOK");
                    }
                    finally
                    {
                        // Runs on every exit path, so mail already batched is stored even after
                        // cancellation, SkipFolder or an exception.
                        if (addBatch.Count > 0)
                        {
                            localfolder.MailItems.AddRange(addBatch.ToArray());
                            addBatch.Clear();
                        }
                    }
                }

            }

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing mail folder done: {0}", outlookfolder.FolderPath), "OUTLOOK");
        }

        /// <summary>
        /// Imports contact and distribution-list items into localfolder.ContactItems one at a time,
        /// with no batching. Other item types are released and counted, and errors follow the same
        /// skip, ask or cancel rules as mail.
        /// </summary>
        private void importContactFolder(BackgroundWorker worker, MAPIFolder outlookfolder, Folder localfolder)
        {
            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing contact folder: {0}", outlookfolder.FolderPath), "OUTLOOK");

            if (isSelectedForImport(outlookfolder))
            {
                using (var items = outlookfolder.Items)
                {
                    int expectedCount = items.Count;
                    int countedItems = 0;

                    foreach (object item in items)
                    {
                        if (worker.CancellationPending)
                        {
                            return;
                        }

                        // Both casts are tried once. At most one of them succeeds, and it decides
                        // which branch builds the contact.
                        var citem = item as ContactItem;
                        var ditem = item as DistListItem;

                        try
                        {
                            if (citem != null) // ContactItem
                            {
                                using (citem)
                                {
                                    ContactClass schedule;
                                    // Normal maps to public. Personal and private both map to
                                    // private. Any other value keeps its enum name as a custom
                                    // class.
                                    switch (citem.Sensitivity)
                                    {
                                        case OlSensitivity.olNormal:
                                            schedule = new ContactClass(StandardContactClass.Public);
                                            break;
                                        case OlSensitivity.olPersonal:
                                        case OlSensitivity.olPrivate:
                                            schedule = new ContactClass(StandardContactClass.Private);
                                            break;
                                        case OlSensitivity.olConfidential:
                                            schedule = new ContactClass(StandardContactClass.Confidential);
                                            break;
                                        default:
                                            schedule = new ContactClass(citem.Sensitivity.ToString());
                                            break;
                                    }

                                    Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing contact item: {0}", citem.FullName), "OUTLOOK");

                                    System.Drawing.Image contactImage = null;
                                    // Below Outlook 12 HasPicture is not consulted, so attachments
                                    // are always searched there. The first by-value attachment
                                    // with one of the two picture file names is used, and the
                                    // search stops at it.
                                    if (majorVersion < 12 || citem.HasPicture)
                                    {
                                        foreach (Attachment attachment in citem.Attachments)
                                        {
                                            using (attachment)
                                            {
                                                if (attachment.Type == OlAttachmentType.olByValue)
                                                {
                                                    if (attachment.FileName == "ContactPicture.jpg" || attachment.FileName == "ContactPhoto")
                                                    {
                                                        string outfilepath = System.IO.Path.GetTempFileName() + ".jpg";                                                        
                                                        attachment.SaveAsFile(outfilepath);
                                                        try
                                                        {
                                                            // The image is copied into a new Bitmap so that the
                                                            // file can be released and deleted. A picture that
                                                            // cannot be read is ignored and leaves contactImage
                                                            // null.
                                                            using (System.Drawing.Image image = System.Drawing.Image.FromFile(outfilepath))
                                                            {
                                                                contactImage = new System.Drawing.Bitmap(image);                                                                
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            //Ignore any exceptions on reading image
                                                        }
                                                        System.IO.File.Delete(outfilepath);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    ContactName cn = null;
                                    // Null Outlook fields become empty strings; the nickname is
                                    // passed in the parameter slot that the nickname is rebuilt
                                    // from below.
                                    cn = new ContactName(citem.Title ?? string.Empty,
                                                         citem.FirstName ?? string.Empty,
                                                         citem.MiddleName ?? string.Empty,
                                                         citem.LastName ?? string.Empty,
                                                         citem.Suffix ?? string.Empty,
                                                         string.Empty,
                                                         citem.NickName ?? string.Empty, // an alias for the displayname                                              
                                                         citem.Initials ?? string.Empty,
                                                         string.Empty);
                                    // The display name is first, middle and last joined with
                                    // single spaces, skipping empty parts. For example, "Ann" and
                                    // "Lee" give "Ann Lee", and "Ann" alone gives "Ann " with a
                                    // trailing space.
                                    cn = new ContactName(cn.Prefix, cn.FirstName, cn.MiddleName, cn.LastName, cn.Suffix,
                                                     (string.IsNullOrEmpty(cn.FirstName) ? string.Empty : cn.FirstName + " ") +
                                                     (string.IsNullOrEmpty(cn.MiddleName) ? string.Empty : cn.MiddleName + " ") +
                                                     (string.IsNullOrEmpty(cn.LastName) ? string.Empty : cn.LastName),
                                                     cn.NickName, cn.Initials, cn.Salutation);                                        

                                    List<string> categories = new List<string>();
                                    foreach (string category in citem.Categories)
                                    {
                                        categories.Add(GetCategory(category, ItemType.Contact));
                                    }

                                    ContactComposer contact = null;
                                    // Outlook's no-value birthday and anniversary become
                                    // DateTime.MinValue. When FileAs is null, the alias is
                                    // composed from the name.
                                    contact = new ContactComposer(Contact.ContactType.Contact,
                                                                  Contact.Gender.Unknown,
                                                                  citem.Birthday == OutlookNoValueDateTime ? DateTime.MinValue : citem.Birthday,
                                                                  cn,
                                                                  citem.FileAs ?? RenriVel.UI.Contacts.CommonOperations.ComposeAlias(cn, string.Empty),
                                                                  string.Empty,
                                                                  string.Empty,
                                                                  string.Empty,
                                                                  null,
                                                                  null,
                                                                  null,
                                                                  null,
                                                                  null,
                                                                  citem.Body ?? string.Empty,
                                                                  string.Empty,
                                                                  citem.CompanyName ?? string.Empty,
                                                                  citem.JobTitle ?? string.Empty,
                                                                  null,
                                                                  null,
                                                                  categories,
                                                                  AvatarHelper.ToData(contactImage),
                                                                  citem.AssistantName ?? string.Empty,
                                                                  citem.AssistantTelephoneNumber ?? string.Empty,
                                                                  citem.ManagerName ?? string.Empty,
                                                                  string.Empty,
                                                                  citem.ReferredBy ?? string.Empty,
                                                                  citem.Spouse ?? string.Empty,
                                                                  citem.Children ?? string.Empty,
                                                                  citem.Anniversary == OutlookNoValueDateTime ? DateTime.MinValue : citem.Anniversary,
                                                                  citem.Hobby ?? string.Empty,
                                                                  citem.Department ?? string.Empty,
                                                                  DateTime.MinValue /*Creation*/,
                                                                  DateTime.MinValue/*Modification*/,
                                                                  citem.Profession ?? string.Empty,
                                                                  citem.OfficeLocation ?? string.Empty,
                                                                  citem.Account ?? string.Empty,
                                                                  string.Empty, string.Empty, string.Empty, string.Empty, // User preferences
                                                                  schedule);


                                    // Each of the three e-mail slots is added only when its
                                    // address is non-empty, and every one gets preference 1.
                                    if (string.IsNullOrEmpty(citem.Email1Address) == false)
                                    {
                                        contact.Emails.Add(
                                            new ContactEmail(new MailAddress(citem.Email1DisplayName ?? string.Empty, citem.Email1Address),
                                             "EMAIL_1", string.Empty, 1));
                                    }

                                    if (string.IsNullOrEmpty(citem.Email2Address) == false)
                                    {
                                        contact.Emails.Add(
                                            new ContactEmail(new MailAddress(citem.Email2DisplayName ?? string.Empty, citem.Email2Address),
                                             "EMAIL_2", string.Empty, 1));
                                    }

                                    if (string.IsNullOrEmpty(citem.Email3Address) == false)
                                    {
                                        contact.Emails.Add(
                                            new ContactEmail(new MailAddress(citem.Email3DisplayName ?? string.Empty, citem.Email3Address),
                                             "EMAIL_3", string.Empty, 1));
                                    }

                                    // Phone numbers are added in a fixed order. The first number
                                    // actually added gets preference 1 and every later one gets
                                    // 100. For example, a contact with only mobile and home
                                    // numbers gets mobile at 1 and home at 100.
                                    if (string.IsNullOrEmpty(citem.PrimaryTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.PrimaryTelephoneNumber, string.Empty, "OTHER_1", string.Empty, 1));
                                    }

                                    if (string.IsNullOrEmpty(citem.MobileTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.MobileTelephoneNumber, string.Empty, "CELL_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.HomeTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.HomeTelephoneNumber, string.Empty, "HOME_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.Home2TelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.Home2TelephoneNumber, string.Empty, "HOME_2", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.BusinessTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.BusinessTelephoneNumber, string.Empty, "WORK_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.Business2TelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.Business2TelephoneNumber, string.Empty, "WORK_2", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.BusinessFaxNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.BusinessFaxNumber, string.Empty, "FAXWORK_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.CallbackTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.CallbackTelephoneNumber, string.Empty, "CALLBACK_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.CarTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.CarTelephoneNumber, string.Empty, "CAR_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.CompanyMainTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.CompanyMainTelephoneNumber, string.Empty, "COMPANY_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.HomeFaxNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.HomeFaxNumber, string.Empty, "FAXHOME_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.ISDNNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.ISDNNumber, string.Empty, "ISDN_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.OtherFaxNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.OtherFaxNumber, string.Empty, "FAXOTHER_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.OtherTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.OtherTelephoneNumber, string.Empty, "OTHER_2", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.PagerNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.PagerNumber, string.Empty, "PAGER_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.RadioTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.RadioTelephoneNumber, string.Empty, "RADIO_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.TelexNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.TelexNumber, string.Empty, "TELEX_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.TTYTDDTelephoneNumber) == false)
                                    {
                                        contact.Telephones.Add(
                                            new ContactTelephone(string.Empty, citem.TTYTDDTelephoneNumber, string.Empty, "TTYTDD_1", string.Empty, contact.Telephones.Count == 0 ? 1 : 100));
                                    }                                    

                                    // An address gets preference 1 when its full text equals
                                    // Outlook's mailing address, and 100 otherwise; it is added
                                    // only when the full address is non-empty.
                                    if (string.IsNullOrEmpty(citem.HomeAddress) == false)
                                    {
                                        contact.Addresses.Add(
                                            new ContactAddress(string.Empty,
                                                           citem.HomeAddressStreet ?? string.Empty,
                                                           string.Empty,
                                                           citem.HomeAddressCity ?? string.Empty,
                                                           citem.HomeAddressCountry ?? string.Empty,
                                                           citem.HomeAddressPostalCode ?? string.Empty,
                                                           "HOME_1",
                                                           string.Empty,
                                                           string.Empty,
                                                           citem.HomeAddress == citem.MailingAddress ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.BusinessAddress) == false)
                                    {
                                        contact.Addresses.Add(
                                            new ContactAddress(string.Empty,
                                                       citem.BusinessAddressStreet ?? string.Empty,
                                                       string.Empty,
                                                       citem.BusinessAddressCity ?? string.Empty,
                                                       citem.BusinessAddressCountry ?? string.Empty,
                                                       citem.BusinessAddressPostalCode ?? string.Empty,
                                                       "WORK_1",
                                                       string.Empty,
                                                       string.Empty,
                                                       citem.BusinessAddress == citem.MailingAddress ? 1 : 100));
                                    }

                                    if (string.IsNullOrEmpty(citem.OtherAddress) == false)
                                    {
                                        contact.Addresses.Add(
                                            new ContactAddress(string.Empty,
                                                       citem.OtherAddressStreet ?? string.Empty,
                                                       string.Empty,
                                                       citem.OtherAddressCity ?? string.Empty,
                                                       citem.OtherAddressCountry ?? string.Empty,
                                                       citem.OtherAddressPostalCode ?? string.Empty,
                                                       "OTHER_1",
                                                       string.Empty,
                                                       string.Empty,
                                                       citem.OtherAddress == citem.MailingAddress ? 1 : 100));
                                    }                                    

                                    if (string.IsNullOrEmpty(citem.WebPage) == false)
                                    {
                                        contact.URIs.Add(
                                            new ContactHomepage(citem.WebPage, "URL_1", string.Empty));
                                    }

                                    // The IM address fills both the handle and the display slot,
                                    // with an unknown protocol type.
                                    if (string.IsNullOrEmpty(citem.IMAddress) == false)
                                    {
                                        contact.InstantMessengers.Add(
                                            new ContactIM(citem.IMAddress,
                                                          IMType.Unknown,
                                                          citem.IMAddress,
                                                          string.Empty,
                                                          string.Empty,
                                                          string.Empty,
                                                          string.Empty,
                                                          string.Empty));
                                    }

                                    localfolder.ContactItems.Add(
                                        new RenriVel.Storage.Application.Contact.ContactItem(contact));                                    
                                }
                                // Progress is reported before the counters go up here, while the
                                // mail importer increments first, so a contact report shows one
                                // item fewer.
                                reportProgress(worker, outlookfolder.Name);
                                alreadyDone++;
                                countedItems++;
                            }
                            else if (ditem != null) // DistListItem
                            {
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing distribution list: {0}", ditem.DLName), "OUTLOOK");

                                using (ditem)
                                {
                                    ContactClass schedule;
                                    switch (ditem.Sensitivity)
                                    {
                                        case OlSensitivity.olNormal:
                                            schedule = new ContactClass(StandardContactClass.Public);
                                            break;
                                        case OlSensitivity.olPersonal:
                                        case OlSensitivity.olPrivate:
                                            schedule = new ContactClass(StandardContactClass.Private);
                                            break;
                                        case OlSensitivity.olConfidential:
                                            schedule = new ContactClass(StandardContactClass.Confidential);
                                            break;
                                        default:
                                            schedule = new ContactClass(ditem.Sensitivity.ToString());
                                            break;
                                    }

                                    ContactName cn = null;
                                    // The list name is parsed as a person's name where possible.
                                    // When parsing fails, the whole name becomes the display name.
                                    if (ContactName.TryParse(ditem.DLName, out cn) == false)
                                    {
                                        cn = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                                             ditem.DLName, string.Empty, string.Empty, string.Empty);
                                    }

                                    //It may be better to try resolve each member to an individual contact,
                                    //then create group/organization contact,
                                    //benifit is support some contact exchange protocols
                                    ContactComposer contact = new ContactComposer(Contact.ContactType.DistributionList,
                                                                                  Contact.Gender.Unknown,
                                                                                  default(DateTime) /* BirthDay */,
                                                                                  cn,
                                                                                  ditem.DLName /* Fullname */,
                                                                                  String.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  null /* Contact.IContactEmail*/,
                                                                                  null/* Contact.IContactHomepage */,
                                                                                  null /* Contact.IContactTelephone */,
                                                                                  null /* Contact.IContactAddress */,
                                                                                  null/*Contact.IContactIM*/,
                                                                                  ditem.Body ?? string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  null,
                                                                                  null,
                                                                                  null,
                                                                                  null/*image*/,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  default(DateTime) /*Anniversary*/,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  ditem.CreationTime,
                                                                                  DateTime.Now,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty,
                                                                                  string.Empty, string.Empty, string.Empty, string.Empty, // User preferences
                                                                                  schedule);


                                    // Each member with an address becomes a "mailto:" URI tagged
                                    // MEMBER. The member's name travels in an X-CN parameter of a
                                    // composed iCalendar property.
                                    foreach (Recipient member in ditem.Members)
                                    {
                                        if (member != null && member.Address != null)
                                        {
                                            MailAddress address = new MailAddress(member.Name, member.Address);
                                            string resourceValue = "mailto:" + member.Address;
                                            iCalendar.Property memberProperty = new iCalendar.Property("X", new iCalendar.IValue[] { new iCalendar.TextValue(String.Empty, false) });
                                            memberProperty.Parameters.SetParameterValueParameter("X-CN", member.Name, true);

                                            contact.URIs.Add(
                                                new ContactHomepage(resourceValue, "MEMBER", memberProperty.Compose()));
                                        }
                                    }

                                    localfolder.ContactItems.Add(new RenriVel.Storage.Application.Contact.ContactItem(contact));
                                }
                                reportProgress(worker, outlookfolder.Name);
                                alreadyDone++;
                                countedItems++;
                            }
                            else
                            {                                
                                //Not supported
                                using (item as IDisposable)
                                { }
                                // Unsupported items count as done so that alreadyDone still
                                // reaches the folder's expected count.
                                countedItems++;
                                alreadyDone++;

                                reportProgress(worker, outlookfolder.Name);
                                continue;
                            }
                        }
                        catch (COMException comex)
                        {
                            string message;
                            bool rethrow;
                            bool allowResume;

                            //Prepare popup window as we can continue to import other contacts
                            if (!IsKnownExceptionMessage(comex, out message, out rethrow, out allowResume))
                            {
                                ReportErrorAsync(comex);
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, comex.ToString(), "OUTLOOK");
                            }

                            if (allowResume)
                            {
                                AskUserResult ret = invokeAskUserOnFailure(message, true);

                                switch (ret)
                                {
                                    case AskUserResult.SkipItem:
                                        alreadyDone++;
                                        countedItems++;
                                        continue;
                                    case AskUserResult.SkipFolder:
                                        alreadyDone += expectedCount - countedItems; return;
                                    case AskUserResult.Cancel:
                                        worker.CancelAsync();
                                        return;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                worker.CancelAsync();
                                return;
                            }
                        }
                    }
                }
            }

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing contact folder done: {0}", outlookfolder.FolderPath), "OUTLOOK");
        }       

        /// <summary>
        /// Imports appointments into localfolder.EventItems. A recurring master also yields one
        /// child item for each modified occurrence, and those overridden ids are recorded on the
        /// master. Deleted occurrences are handled by UpdateRecurrence. Cancellation is checked
        /// only after each item has been imported.
        /// </summary>
        private void importCalendarFolder(BackgroundWorker worker, MAPIFolder outlookfolder, Folder localfolder)
        {
            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing calendar folder: {0}", outlookfolder.FolderPath), "OUTLOOK");

            if (isSelectedForImport(outlookfolder))
            {
                using (var items = outlookfolder.Items)
                {
                    int expectedCount = items.Count;
                    int countedItems = 0;

                    foreach (object item in items)
                    {
                        // Non-appointment items are released and counted; this loop has no
                        // cancellation check before the type test.
                        if (!(item is AppointmentItem))
                        {
                            using (item as IDisposable)
                            { }
                            alreadyDone++;
                            countedItems++;
                            reportProgress(worker, outlookfolder.Name);
                            continue;
                        }

                        try
                        {
                            using (AppointmentItem calendarItem = item as AppointmentItem)
                            {
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing event item: {0}", calendarItem.Subject), "OUTLOOK");
                                // A top-level event has no parent and DateTime.MinValue as its
                                // recurrence id.
                                var eventItem = ImportEventItem(calendarItem, null /*Parent*/, DateTime.MinValue /*RecurrenceId*/);
                                localfolder.EventItems.Add(eventItem);

                                // Only a recurring master enumerates its exceptions; occurrences
                                // and exceptions reached on their own are imported as standalone
                                // events.
                                if (calendarItem.RecurrenceState == OlRecurrenceState.olApptMaster)
                                {
                                    using (RecurrencePattern recurrencePattern = calendarItem.GetRecurrencePattern())
                                    {
                                        List<EventItem> extraItems = new List<EventItem>();
                                        foreach (ComWrappers.Exception calendarException in recurrencePattern.Exceptions)
                                        {
                                            using (calendarException)
                                            {
                                                // A deleted occurrence carries no appointment, so it
                                                // is skipped here. UpdateRecurrence has already
                                                // recorded it among the master's exception ids.
                                                if (calendarException.Deleted == false) //when an occurance is deleted, it is not stored in AppointmentItem
                                                {
                                                    using (AppointmentItem eventCalendarItem = calendarException.AppointmentItem)
                                                    {
                                                        // The modified occurrence is imported as a child of
                                                        // the master, with its original date as the
                                                        // recurrence id, so it replaces that instance.
                                                        var eventItemForException = ImportEventItem(eventCalendarItem, eventItem, calendarException.OriginalDate);
                                                        extraItems.Add(eventItemForException);

                                                        // The overridden-id array grows by one for each
                                                        // modified occurrence, and the new last slot
                                                        // receives the original date. After three modified
                                                        // occurrences it holds three ids, in the order
                                                        // Outlook lists them.
                                                        int oldLength = eventItem.Recurrence.OverriddenRecurrenceIds.Length;
                                                        DateTime[] tmpIds = eventItem.Recurrence.OverriddenRecurrenceIds;
                                                        Array.Resize(ref tmpIds, oldLength + 1);
                                                        eventItem.Recurrence.OverriddenRecurrenceIds = tmpIds;
                                                        eventItem.Recurrence.OverriddenRecurrenceIds[oldLength] = calendarException.OriginalDate;
                                                    }
                                                }
                                            }
                                        }

                                        if (extraItems.Count > 0)
                                        {
                                            localfolder.EventItems.AddRange(extraItems);
                                        }
                                    }
                                }
                            }

                            if (worker.CancellationPending)
                            {
                                return;
                            }

                            reportProgress(worker, outlookfolder.Name);
                            alreadyDone++;
                            countedItems++;
                        }
                        catch (COMException comex)
                        {
                            string message;
                            bool rethrow;
                            bool allowResume;

                            //Prepare popup window as we can continue to import other calendaritems
                            if (!IsKnownExceptionMessage(comex, out message, out rethrow, out allowResume))
                            {
                                ReportErrorAsync(comex);
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, comex.ToString(), "OUTLOOK");
                            }

                            if (allowResume)
                            {
                                AskUserResult ret = invokeAskUserOnFailure(message, true);

                                switch (ret)
                                {
                                    case AskUserResult.SkipItem:
                                        alreadyDone++;
                                        countedItems++;
                                        continue;
                                    case AskUserResult.SkipFolder:
                                        alreadyDone += expectedCount - countedItems;
                                        return;
                                    case AskUserResult.Cancel:
                                        worker.CancelAsync();
                                        return;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                worker.CancelAsync();
                                return;
                            }
                        }
                    }
                }

            }

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing calendar folder done: {0}", outlookfolder.FolderPath), "OUTLOOK");

        }

        /// <summary>
        /// Imports task items through ImportTaskItem, one at a time into localfolder.TaskItems.
        /// Cancellation is checked before each item, and errors follow the same skip, ask or cancel
        /// rules as the other importers.
        /// </summary>
        private void importTaskFolder(BackgroundWorker worker, MAPIFolder outlookfolder, Folder localfolder)
        {

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing task folder: {0}", outlookfolder.FolderPath), "OUTLOOK");

            if (isSelectedForImport(outlookfolder))
            {
                using (var items = outlookfolder.Items)
                {
                    int expectedCount = items.Count;
                    int countedItems = 0;

                    foreach (object item in items)
                    {
                        if (worker.CancellationPending)
                        {
                            return;
                        }

                        if (!(item is TaskItem))
                        {
                            using (item as IDisposable)
                            { }
                            alreadyDone++;
                            countedItems++;
                            reportProgress(worker, outlookfolder.Name);
                            continue;
                        }

                        try
                        {
                            using (TaskItem taskItem = item as TaskItem)
                            {
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing task item: {0}", taskItem.Subject), "OUTLOOK");
                                // A top-level task has no parent and DateTime.MinValue as its
                                // recurrence id, which ImportTaskItem replaces with the start
                                // date.
                                var storageTask = ImportTaskItem(taskItem, null /*Parent*/, DateTime.MinValue/*RecurrenceId*/);
                                localfolder.TaskItems.Add(storageTask);
                            }
                            reportProgress(worker, outlookfolder.Name);
                            alreadyDone++;
                            countedItems++;
                        }
                        catch (COMException comex)
                        {
                            string message;
                            bool rethrow;
                            bool allowResume;

                            //Prepare popup window as we can continue to import other tasks
                            if (!IsKnownExceptionMessage(comex, out message, out rethrow, out allowResume))
                            {
                                ReportErrorAsync(comex);
                                Trace.WriteLineIf(ImportTrace.TraceVerbose, comex.ToString(), "OUTLOOK");
                            }

                            if (allowResume)
                            {
                                AskUserResult ret = invokeAskUserOnFailure(message, true);

                                switch (ret)
                                {
                                    case AskUserResult.SkipItem:
                                        alreadyDone++;
                                        countedItems++;
                                        continue;
                                    case AskUserResult.SkipFolder:
                                        alreadyDone += expectedCount - countedItems;
                                        return;
                                    case AskUserResult.Cancel:
                                        worker.CancelAsync();
                                        return;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                MessageBox.Show(message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                worker.CancelAsync();
                                return;
                            }
                        }

                    }
                }
            }

            Trace.WriteLineIf(ImportTrace.TraceVerbose, string.Format("Importing task folder done: {0}", outlookfolder.FolderPath), "OUTLOOK");
        }

        private void invokeReportError(string error)
        {
            UIUtils.GetMainInvokeControl().SafeInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(error, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }));
        }

        /// <summary>
        /// Shorter overloads for callers that only need the message, or the message and the rethrow
        /// flag.
        /// </summary>
        public static bool IsKnownExceptionMessage(System.Exception ex, out string message)
        {
            bool rethrow;
            return IsKnownExceptionMessage(ex, out message, out rethrow);
        }

        public static bool IsKnownExceptionMessage(System.Exception ex, out string message, out bool rethrow)
        {
            bool allowResume;
            return IsKnownExceptionMessage(ex, out message, out rethrow, out allowResume);
        }

        /// <summary>
        /// Returns true with a user-facing message for recognised failures, and false otherwise.
        /// allowResume tells callers whether to offer skipping. rethrow is true only for exceptions
        /// that are neither COM, nor a known cast failure, nor a known null-pointer failure. The
        /// default COM case also returns false, so callers report the code silently while still
        /// allowing a resume.
        /// </summary>
        public static bool IsKnownExceptionMessage(System.Exception ex, out string message, out bool rethrow, out bool allowResume)
        {
            COMException comex = ex as System.Runtime.InteropServices.COMException;
            if (comex != null)
            {
                rethrow = false;
                // The error code is formatted as hex and its last five digits are compared. For
                // example, 0x80020009 formats as "80020009" and ends in "20009", which gives the
                // cannot-connect message. A string shorter than five digits never matches.
                string fullCode = string.Format("{0:X}", (uint)comex.ErrorCode);
                string lastCode = fullCode.Length < 5 ? string.Empty : fullCode.Substring(fullCode.Length - 5);
                if (lastCode.Equals("20009"))
                {
                    allowResume = false;
                    message = Resources.Importers.Outlook.CannotConnect;
                    return true;
                }
                // The mask keeps the severity bit and the low 20 bits, so codes that differ only
                // in bits 20 to 30 fall into the same case.
                uint code = (uint)(comex.ErrorCode & 0x800FFFFF);

                switch (code)
                {
                    case 0x80004004: //E_ABORT
                        allowResume = false;
                        message = String.Format(Resources.Importers.Outlook.AccessDeniedPleaseRestartAndAllow, System.Windows.Forms.Application.ProductName);
                        return true;
                    case 0x80004005: //E_FAIL
                        allowResume = false;
                        message = Resources.Importers.Outlook.OutlookCommunication_E_Fail;
                        return true;
                    case 0x80020009: //DISP_E_EXCEPTION
                        allowResume = false;
                        message = Resources.Importers.Outlook.CannotConnect;
                        return true;
                    case 0x8002801D: //TYPE_E_LIBNOTREGISTERED
                        allowResume = false;
                        message = Resources.Importers.Outlook.OutlookLibraryNotRegistered;
                        return true;
                    case 0x80040154: //REGDB_E_CLASSNOTREG
                    case 0x80040155: //REGDB_E_IIDNOTREG
                        allowResume = false;
                        message = Resources.Importers.Outlook.OutlookIsNotInstalledPleaseInstallOutlookFirst;
                        return true;
                    case 0x80070005: //E_ACCESSDENIED
                        allowResume = true;
                        message = comex.Message;
                        return true;
                    case 0x800702E4: //ERROR_ELEVATION_REQUIRED
                        allowResume = false;
                        message = string.Format(Resources.Importers.Outlook.OutlookRequiresElevation, BrandingUtils.BrandName);
                        return true;
                    case 0x800706BA: //RPC_S_SERVER_UNAVAILABLE
                        allowResume = false;
                        message = Resources.Importers.Outlook.ConnectingFailedOutlookClosed;
                        return true;
                    case 0x80080005: //CO_E_SERVER_EXEC_FAILURE
                        allowResume = true;
                        message = Resources.Importers.Outlook.OutlookAlreadyRunningPleaseClose;
                        return true;
                    case 0x80090020: //NTE_FAIL
                        allowResume = true;
                        message = Resources.Importers.Outlook.CannotFindCertificate;
                        return true;
                    // An unrecognised COM code still allows a resume. The message includes the raw
                    // code and the product name, and the false return makes callers report it
                    // silently.
                    default:
                        allowResume = true;
                        message = string.Format(Resources.Importers.Outlook.MSOutlookThrewAnExceptionWithCode,
                                                                         comex.ErrorCode,
                                                                         System.Windows.Forms.Application.ProductName);
                        return false;
                }                
            }

            // A failed interface cast is matched through its HRESULT; three library-loading codes
            // give the library-error message.
            InvalidCastException cex = ex as InvalidCastException;
            if (cex != null)
            {
                uint ccode = (uint)Marshal.GetHRForException(cex);
                switch (ccode)
                {
                    case 0x80004002: //E_NOINTERFACE
                    case 0x8002802B: //TYPE_E_ELEMENTNOTFOUND
                    case 0x80029C4A: //TYPE_E_CANTLOADLIBRARY
                        rethrow = false;
                        allowResume = false;
                        message = Resources.Importers.Outlook.ErrorLoadingLibrary;
                        return true;
                    default:
                        break;
                }
            }

            ArgumentNullException nex = ex as ArgumentNullException;
            if (nex != null)
            {
                uint ncode = (uint)Marshal.GetHRForException(nex);
                switch (ncode)
                {
                    case 0x80004003: //E_POINTER
                        rethrow = false;
                        allowResume = false;
                        message = Resources.Importers.Outlook.OutlookWasClosed;
                        return true;
                    default:
                        break;
                }
            }
            
            // Any other exception gets a generic message built from ex.Message, is flagged to be
            // rethrown, and still allows a resume.
            rethrow = true;
            allowResume = true;
            message = string.Format(Resources.Importers.Outlook.AnExceptionHappened, ex.Message);
            return false;
        }

        /// <summary>
        /// Reports with the Outlook version recorded by Connect, or "unknown" before Connect has
        /// run.
        /// </summary>
        public void ReportErrorAsync(System.Exception ex)
        {
            reportStaticErrorAsync(ex, FullVersion);
        }

        public static void ReportStaticErrorAsync(System.Exception ex)
        {
            reportStaticErrorAsync(ex, null);
        }

        private static void reportStaticErrorAsync(System.Exception ex, string outlookVersion)
        {
            // The version is stored in the exception's Data under a fixed key, replacing any
            // earlier value, and the report is sent in silent mode.
            ex.Data["Outlook Version"] = outlookVersion ?? "unknown";
            Program.ErrorReporterFactory.Create().ReportException(ex, RenriVel.ErrorReporter.ReporterMode.Silent);
        }

        /// <summary>
        /// The percentage is alreadyDone over totalCount, truncated. For example, 37 of 150 gives
        /// 24. When alreadyDone passes the estimated total, 100% is reported with the same message.
        /// </summary>
        private void reportProgress(BackgroundWorker worker, String foldername)
        {
            String msg = String.Format(Resources.Importers.Outlook.ImportingFolderCompleted, foldername, alreadyDone.ToString(), totalCount.ToString());

            if (alreadyDone > totalCount)
            {
                worker.ReportProgress(100, msg);
                return;
            }

            worker.ReportProgress((int)(((float)alreadyDone / (float)totalCount) * 100), msg);
        }

        //Imports the given outlook appointment item into an EventItem.
        private EventItem ImportEventItem(AppointmentItem outlookappointment, EventItem parent, DateTime recurrenceId)
        {
            // Times are interpreted in the machine's local zone. Start, end and recurrence id each
            // get a UTC copy next to the local value.
            TimeZoneInfo timezone = TimeZoneInfo.Local;
            // A MinValue recurrence id marks a top-level event. An exception passes the
            // occurrence's original date here.
            DateTime timezonedRecurrenceId = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, timezone);

            ScheduleTransparency scheduleType;

            List<string> categories = new List<string>();
            foreach (string category in outlookappointment.Categories)
            {
                categories.Add(GetCategory(category, ItemType.Event));
            }

            // Free maps to transparent, and out-of-office and tentative keep their own values.
            // Busy, working elsewhere and any other status are opaque.
            switch((int) outlookappointment.BusyStatus)
            {
                case (int)OlBusyStatus.olFree:
                    scheduleType = ScheduleTransparency.Transparent;
                    break;
                case (int)OlBusyStatus.olOutOfOffice:
                    scheduleType = ScheduleTransparency.OutOfOffice;
                    break;
                case (int)OlBusyStatus.olTentative:
                    scheduleType = ScheduleTransparency.Tentative;
                    break;
                case (int)OlBusyStatus.olBusy:
                case (int)OlBusyStatus.olWorkingElsewhere:
                default:
                    scheduleType = ScheduleTransparency.Opaque;
                    break;
            }                     

            // Null subject, body and location become empty strings. The reminder offset is the
            // number of minutes before the start. The class is always public.
            EventComposer evt = new EventComposer(parent, 
                                                  null /*recurrence*/, 
                                                  outlookappointment.CreationTime, 
                                                  outlookappointment.Start, 
                                                  TimeZoneConvert.ConvertTimeToUtc(outlookappointment.Start, timezone), 
                                                  timezone, 
                                                  outlookappointment.End, 
                                                  TimeZoneConvert.ConvertTimeToUtc(outlookappointment.End, timezone),
                                                  timezone, 
                                                  ScheduleStatus.NoStatus,
                                                  (outlookappointment.Subject == null ? string.Empty : outlookappointment.Subject),
                                                  (outlookappointment.Body == null ? string.Empty : outlookappointment.Body), 
                                                  (outlookappointment.Location == null ? string.Empty : outlookappointment.Location),
                                                  null, 
                                                  categories,
                                                  null, 
                                                  string.Empty, 
                                                  null, 
                                                  new ScheduleClass(StandardScheduleClass.Public), 
                                                  scheduleType,
                                                  new TimeSpan(0, outlookappointment.ReminderMinutesBeforeStart, 0), 
                                                  default(DateTime), 
                                                  recurrenceId, 
                                                  timezonedRecurrenceId, 
                                                  timezone,
                                                  null);

            var eventItemVar = new EventItem(evt);
            // The reminder flag is set separately, so a reminder offset is kept even when no
            // reminder is active.
            eventItemVar.HasReminder = outlookappointment.IsReminderSet;

            // Only a recurring master gets a recurrence rule; an exception item created with a
            // parent keeps the parent link alone.
            if(outlookappointment.RecurrenceState == OlRecurrenceState.olApptMaster)
            {
                UpdateRecurrence(eventItemVar, outlookappointment.GetRecurrencePattern());
            }

            return eventItemVar;
        }

        //Imports a given outlook taskitem into a TaskItem.
        private RenriVel.Storage.Application.Task.TaskItem ImportTaskItem(TaskItem outlooktask, RenriVel.Storage.Application.Task.TaskItem parent, DateTime recurrenceId)
        {
            // The exact no-value date becomes DateTime.MinValue. Any other year above 4000 is
            // replaced by the task's creation time. The due date gets the same treatment below.
            DateTime start = outlooktask.Start;            
            if (start == OutlookNoValueDateTime)
            {
                start = DateTime.MinValue;
            }
            else if (start.Year > 4000)
            {
                //This often happens if the task starts on 4501-01-01:
                //"A ‘no value’ date has a year field of 0x1335, which corresponds to 4501 AD."
                //Use the creation date instead
                start = outlooktask.CreationTime;                
            }

            DateTime end = outlooktask.DueDate;
            if (end == OutlookNoValueDateTime)
            {
                end = DateTime.MinValue;
            }
            else if (end.Year > 4000)
            {
                end = outlooktask.CreationTime;                
            }

            // A completion date with no value becomes DateTime.MaxValue.
            DateTime completed = outlooktask.DateCompleted;            
            if (completed == OutlookNoValueDateTime) // !IsComplete
            {
                completed = DateTime.MaxValue;
            }

            TimeZoneInfo localzone = TimeZoneInfo.Local;

            // A top-level task, marked by a MinValue recurrence id, uses its normalised start as
            // the recurrence id.
            if(recurrenceId == DateTime.MinValue)
            {
                recurrenceId = start;
            }

            DateTime timezonedStart = TimeZoneConvert.ConvertTimeToUtc(recurrenceId, localzone);

            // Deferred tasks become cancelled. Not started, and any status not listed, become no
            // status.
            ScheduleStatus status;
            switch(outlooktask.Status)
            {
                case OlTaskStatus.olTaskNotStarted:
                    status = ScheduleStatus.NoStatus;
                    break;
                case OlTaskStatus.olTaskInProgress:
                    status = ScheduleStatus.InProcess;
                    break;
                case OlTaskStatus.olTaskComplete:
                    status = ScheduleStatus.Completed;
                    break;
                case OlTaskStatus.olTaskWaiting:
                    status = ScheduleStatus.WaitingOnOthers;
                    break;
                case OlTaskStatus.olTaskDeferred:
                    status = ScheduleStatus.Cancelled;
                    break;
                default:
                    status = ScheduleStatus.NoStatus;
                    break;                    
            }

            List<string> categories= new List<string>();
            foreach (string category2 in outlooktask.Categories)
            {
                categories.Add(GetCategory(category2, ItemType.Task));
            }

            // The reminder and recurrence-id slots get fixed values and a floating zone, while
            // start and end carry local and UTC times; null subject and body become empty strings.
            TaskComposer tc = new TaskComposer(parent,
                                               null /*recurrence*/, 
                                               outlooktask.CreationTime, 
                                               start, 
                                               TimeZoneConvert.ConvertTimeToUtc(start, localzone), 
                                               localzone, 
                                               end,
                                               TimeZoneConvert.ConvertTimeToUtc(end, localzone), 
                                               localzone, 
                                               completed, 
                                               outlooktask.PercentComplete,
                                               status, 
                                               (outlooktask.Subject == null ? string.Empty : outlooktask.Subject),
                                               (outlooktask.Body == null ? string.Empty : outlooktask.Body), 
                                               string.Empty, 
                                               null, 
                                               categories,
                                               null, 
                                               string.Empty, 
                                               null, 
                                               new ScheduleClass(StandardScheduleClass.Public),
                                               ScheduleTransparency.Opaque,
                                               new TimeSpan(-1), 
                                               default(DateTime), 
                                               DateTime.MinValue, 
                                               DateTime.MinValue,
                                               TimeZoneConvert.Floating,
                                               null);


            var taskItemVar = new RenriVel.Storage.Application.Task.TaskItem(tc);
            // Any recurring task gets a rule; tasks have no exception items imported.
            if(outlooktask.IsRecurring)
            {
                UpdateRecurrence(taskItemVar, outlooktask.GetRecurrencePattern());
            }
            return taskItemVar;
        }

        //Updates a given recurrencePattern to accept a given ScheduleItem.
        private void UpdateRecurrence(IScheduleObject scheduleItem, RecurrencePattern recurrencePattern)
        {
            // The pattern passed in is disposed here once the rule has been copied, so callers
            // must not use it afterwards.
            using (RecurrencePattern pattern = recurrencePattern) //This action is by the call!; we dispose the Recurrencepattern.
            {
                // The recurrence start joins the pattern's start date with its start time of day,
                // dropping any milliseconds.
                scheduleItem.Recurrence.RecurrenceStart =
                                    new DateTime(recurrencePattern.PatternStartDate.Year,
                                                 recurrencePattern.PatternStartDate.Month,
                                                 recurrencePattern.PatternStartDate.Day,
                                                 recurrencePattern.StartTime.Hour,
                                                 recurrencePattern.StartTime.Minute,
                                                 recurrencePattern.StartTime.Second);
                // Outlook gives the duration in minutes; for example 90 becomes a span of 1 hour
                // 30 minutes.
                scheduleItem.Recurrence.RecurrenceDuration = new TimeSpan(0, recurrencePattern.Duration, 0);

                // A type not listed below keeps the preset interval of 1 and sets no frequency.
                int interval = 1; //no msdn documentation claims, this may default to 0
                switch (recurrencePattern.RecurrenceType)
                {                    
                    case OlRecurrenceType.olRecursDaily:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Daily;                        
                        interval = recurrencePattern.Interval;                        
                        break;
                    case OlRecurrenceType.olRecursWeekly:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Weekly;                        
                        interval = recurrencePattern.Interval;
                        // Weekly rules list every day in the mask with an order of 0, meaning
                        // every such weekday. An empty mask leaves ByDay as it was.
                        if (recurrencePattern.DayOfWeekMask != 0)
                        {
                            scheduleItem.Recurrence.ByDay = GetDaysFromMask(recurrencePattern.DayOfWeekMask, 0);
                        }
                        break;
                    case OlRecurrenceType.olRecursMonthly:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Monthly;                        
                        interval = recurrencePattern.Interval;                        
                        // A monthly rule fixes one day of the month; for example day 15 gives
                        // ByMonthDay set to 15.
                        scheduleItem.Recurrence.ByMonthDay = new int[] { recurrencePattern.DayOfMonth };
                        break;
                    case OlRecurrenceType.olRecursMonthNth:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Monthly;                        
                        interval = recurrencePattern.Interval;
                        if (recurrencePattern.DayOfWeekMask != 0)
                        {
                            // Nth rules pass Instance as the order of each weekday. For example,
                            // the second Tuesday gives order 2 with Tuesday.
                            scheduleItem.Recurrence.ByDay = GetDaysFromMask(recurrencePattern.DayOfWeekMask, recurrencePattern.Instance);
                        }
                        break;
                    case OlRecurrenceType.olRecursYearly:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Yearly;                        
                        interval = recurrencePattern.Interval;                        
                        // A yearly rule fixes both month and day; the nth-yearly rule below fixes
                        // the month and takes the weekday order from the mask.
                        scheduleItem.Recurrence.ByMonth = new int[] { recurrencePattern.MonthOfYear };
                        scheduleItem.Recurrence.ByMonthDay = new int[] { recurrencePattern.DayOfMonth };
                        break;
                    case OlRecurrenceType.olRecursYearNth:
                        scheduleItem.Recurrence.Frequency = Schedule.Recurrence.RecurrenceFrequency.Yearly;                        
                        interval = recurrencePattern.Interval;
                        if (recurrencePattern.DayOfWeekMask != 0)
                        {
                            scheduleItem.Recurrence.ByDay = GetDaysFromMask(recurrencePattern.DayOfWeekMask, recurrencePattern.Instance);
                        }
                        scheduleItem.Recurrence.ByMonth = new int[] {recurrencePattern.MonthOfYear};
                        break;
                    default:
                        break;
                }

                // Any interval below 1, including 0, is stored as 1.
                scheduleItem.Recurrence.Interval = Math.Max(interval, 1);

                // With an end, the occurrence count is stored; a pattern with no end date leaves
                // Count unset.
                if (recurrencePattern.NoEndDate == false)
                {
                    scheduleItem.Recurrence.Count = recurrencePattern.Occurrences;
                }

                // Each deleted occurrence is recorded as an exception id. It takes the date of its
                // original occurrence and the time of day of the item's start. For example, an
                // original date at midnight and a start at 09:30 give that date at 09:30.
                foreach (ComWrappers.Exception e in recurrencePattern.Exceptions)
                {
                    using (e)
                    {
                        if(e.Deleted)
                        {
                            int oldLength = scheduleItem.Recurrence.ExceptionRecurrenceIds.Length;
                            DateTime[] tmpIds = scheduleItem.Recurrence.ExceptionRecurrenceIds;
                            Array.Resize(ref tmpIds, oldLength + 1);
                            tmpIds[oldLength] = new DateTime(e.OriginalDate.Year,
                                                             e.OriginalDate.Month,
                                                             e.OriginalDate.Day,
                                                             scheduleItem.Start.Hour,
                                                             scheduleItem.Start.Minute,
                                                             scheduleItem.Start.Second);
                            scheduleItem.Recurrence.ExceptionRecurrenceIds = tmpIds;
                        }
                    }
                }
            }
        }
        
        //Gets all days from a given bitmask.
        private WeekDayNum[] GetDaysFromMask(OlDaysOfWeek daysMask, int orderWeek)
        {
            // Counts the set bits of the mask with a well-known bit-counting formula, so the array
            // length equals the number of days added below. For example, Monday, Wednesday and
            // Friday give 2 | 8 | 32 = 42. The first step turns that into 17, and the second into
            // 3.
            int x = (int)daysMask;
            x = x - ((x >> 1) & unchecked((int)0xdb6db6db)) - ((x >> 2) & 0x49249249);
            x = ((x + (x >> 3)) & unchecked((int)0xc71c71c7)) % 63;
            WeekDayNum[] result = new WeekDayNum[x];
            int i = 0;

            // The days are added from Sunday to Saturday, so the result's order does not depend on
            // the order of the bits.
            if ((daysMask & OlDaysOfWeek.olSunday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Sunday);
            if ((daysMask & OlDaysOfWeek.olMonday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Monday);
            if ((daysMask & OlDaysOfWeek.olTuesday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Tuesday);
            if ((daysMask & OlDaysOfWeek.olWednesday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Wednesday);
            if ((daysMask & OlDaysOfWeek.olThursday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Thursday);
            if ((daysMask & OlDaysOfWeek.olFriday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Friday);
            if ((daysMask & OlDaysOfWeek.olSaturday) != 0)
                result[i++] = new WeekDayNum(orderWeek, DayOfWeek.Saturday);

            return result;
        }
        
        /// <summary>
        /// Mail, contact, appointment and task folders map to their own folder types; every other
        /// Outlook item type gives FolderType.None.
        /// </summary>
        private FolderType OutlookTypeToFolderType(OlItemType itemType)
        {
            switch (itemType)
            {
                case Microsoft.Office.Interop.Outlook.OlItemType.olMailItem:
                    return FolderType.Mail;

                case Microsoft.Office.Interop.Outlook.OlItemType.olContactItem:
                    return FolderType.Contact;

                case Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem:
                    return FolderType.Event;

                case Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem:
                    return FolderType.Task;

                default:
                    return FolderType.None;
            }
        }

        /// <summary>
        /// Imports one Outlook folder and then recurses into its subfolders, skipping any subtree
        /// with nothing selected. In Accounts mode the destination account is looked up per folder.
        /// The default store's root, and a store root named like its account, are only traversed
        /// and never imported themselves. The destination is a recognised special folder or a
        /// folder created by path, and the folder's default item type picks the importer.
        /// </summary>
        private void importFolder(BackgroundWorker worker, MAPIFolder outlookFolder)
        {
            if (containsSomeSelectedFolders(outlookFolder)) //Do not need to import folders with no folders selected
            {                
                OutlookImportAccount parent;
                IAccountWithFolder account = this.targetAccount;

                bool localFolders = false;

                if (ImportType == ImportType.Accounts)
                {
                    // The default store's root compares equal to rootFolderPath and is marked so
                    // that only its children are imported.
                    if (rootFolderPath != null && outlookFolder.FolderPath == rootFolderPath)
                    {
                        localFolders = true;
                    }
                    else
                    {
                        parent = GetAccountForOutlookFolder(outlookFolder);
                        // findAccount falls back to the fallback mail account, so the
                        // null-coalescing only keeps the previous value if that lookup itself
                        // returns null.
                        account = findAccount(outlookFolder) ?? account;

                        // A folder named like its account's display name is treated as a container
                        // and only traversed.
                        if (outlookFolder.Name == parent.DisplayAccountName)
                        {
                            localFolders = true;
                        }
                    }
                }

                // Folders marked above get no destination and no import; only their subfolders are
                // processed.
                if (!localFolders)
                {
                    Folder localfolder = null;

                    if (ImportType == ImportType.FoldersToSpecificAccount
                        || ImportType == ImportType.Accounts)
                    {
                        // Special-folder matching is not used in FoldersToSpecificFolder, where
                        // everything goes under the chosen target folder.
                        localfolder = findSpecialFolder(outlookFolder);
                    }

                    if (localfolder == null)
                    {
                        // The path drops the store name. For example, \\Store\Inbox\Sub gives
                        // Inbox and Sub, which are placed under targetPath in the destination
                        // account.
                        FolderType type = OutlookTypeToFolderType(outlookFolder.DefaultItemType);
                        var path = outlookFolder.FolderPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Skip(1);
                        localfolder = ImportUtils.GetOrCreateFolderForImport(type, path, account, this.targetPath ?? new string[] { });
                    }

                    // Recorded so that ImportedToLocalFolders can report afterwards whether
                    // anything went into local folders.
                    if (ImportUtils.IsInLocalFolders(localfolder))
                    {
                        importedToLocalFolders = true;
                    }

                    // Folder types with no importer, such as notes, still get a destination folder
                    // above, but no items are imported into it.
                    switch (outlookFolder.DefaultItemType)
                    {
                        case Microsoft.Office.Interop.Outlook.OlItemType.olMailItem:
                            importMailFolder(worker, outlookFolder, localfolder);
                            break;

                        case Microsoft.Office.Interop.Outlook.OlItemType.olContactItem:
                            importContactFolder(worker, outlookFolder, localfolder);
                            break;

                        case Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem:
                            importCalendarFolder(worker, outlookFolder, localfolder);
                            break;

                        case Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem:
                            importTaskFolder(worker, outlookFolder, localfolder);
                            break;
                        default:
                            break;
                    }
                }

                // Checked after this folder's items and before its children, so a cancellation
                // stops the rest of the subtree.
                if (worker.CancellationPending)
                    return;

                // Each subfolder is released after its own subtree is done, and the recursion
                // visits every branch that still holds a selection.
                foreach (MAPIFolder subOutlookFolder in outlookFolder.Folders)
                {
                    using (subOutlookFolder)
                    {
                        importFolder(worker, subOutlookFolder);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a TaskDialog on the main UI control and returns the button chosen. SkipItem is
        /// offered only when showSkipItem is true; messageCount passes false, because it handles
        /// whole folders. The result stays Cancel if the dialog never sets it.
        /// </summary>
        private AskUserResult invokeAskUserOnFailure(string message, bool showSkipItem)
        {
            AskUserResult result = AskUserResult.Cancel;

            UIUtils.GetMainInvokeControl().SafeInvoke(new MethodInvoker(() =>
            {
                TaskDialog td = new TaskDialog();
                td.WindowTitle = Resources.Importers.Outlook.ImportError;
                td.MainInstruction = Resources.Importers.Outlook.ImportingOfCurrentItemFailed;
                td.Content = string.Format(Resources.Importers.Outlook.ErrorMessage0WhatAction, message);

                if (showSkipItem)
                {
                    td.Buttons = new TaskDialogButton[] { 
                    new TaskDialogButton((int)AskUserResult.SkipItem, Resources.Importers.Outlook.SkipItem),
                    new TaskDialogButton((int)AskUserResult.SkipFolder, Resources.Importers.Outlook.SkipFolder),
                    new TaskDialogButton((int)AskUserResult.Cancel, Resources.Importers.Outlook.AbortImport)                          
                    };
                }
                else
                {
                    td.Buttons = new TaskDialogButton[] { 
                    new TaskDialogButton((int)AskUserResult.SkipFolder, Resources.Importers.Outlook.SkipFolder),
                    new TaskDialogButton((int)AskUserResult.Cancel, Resources.Importers.Outlook.AbortImport)                          
                    };
                }

                td.VerificationText = null;

                // The default button is always SkipItem, even when that button is not shown.
                td.DefaultButton = (int)AskUserResult.SkipItem;
                // The dialog's integer result is cast back to the enum, because the button ids
                // above are the enum's own values.
                result = (AskUserResult)td.Show(UIUtils.GetMainInvokeControl());

            }));
            return result;
        }

        /// <summary>
        /// Display name of the import job, taken from localised resources.
        /// </summary>
        public string Name
        {
            get
            {
                return Resources.Importers.Outlook.ImportingFromOutlook;
            }
        }
        
        /// <summary>
        /// Reads the flag set by importFolder; it stays true once any run has imported into local
        /// folders.
        /// </summary>
        public bool ImportedToLocalFolders
        {
            get
            {
                return importedToLocalFolders;
            }
        }
    }
}
