/*
 * Finds the mail profiles under a Thunderbird- or Postbox-style data folder and turns them into
 * import accounts, folder trees and settings importers. The constructor does all the scanning. It
 * reads profiles.ini, builds one import account per non-group account, tags accounts with their
 * group name, then calls refreshFolders to build each account's root folder and its mail tree from
 * the ".sbd" directory layout. Only after that does it attach calendars from the profile
 * preferences. The accountIdMap dictionary is shared by every account built here and by the
 * signature importers yielded later. Static helpers find the two data roots, check that they
 * exist, and detect a running client in the current session.
 */
using RenriVel.Logging;
using RenriVel.Resources.Importers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using RenriVel.Storage.Application;
using System;
using IniParser;
using ThunderbirdAccountType = RenriVel.Importers.Thunderbird.ThunderbirdAccountType;

namespace RenriVel.Import.Thunderbird
{
    [SuppressMessage("Major Bug", "S3453:Classes should not have only \"private\" constructors", Justification = "<Pending>")]
    class ThunderbirdImporter : AccountImporter, IImporterWithFullDiskAccess
    {
        /// <summary>
        /// Folder that holds profiles.ini; profile paths not marked absolute are combined with it.
        /// </summary>
        string rootDirectory;
        /// <summary>
        /// Filled only during construction: regular mail accounts, plus one extra account per
        /// CalDAV calendar, sorted by name at the end.
        /// </summary>
        List<IImportAccount> accounts;
        List<ThunderbirdProfile> profiles;
        /// <summary>
        /// Hands out a new list each time, so callers cannot add or remove profiles here, though
        /// the profile objects themselves are shared.
        /// </summary>
        public List<ThunderbirdProfile> Profiles { get { return new List<ThunderbirdProfile>(profiles); } }
        /// <summary>
        /// One root folder per account handled by refreshFolders, each carrying its nested mail,
        /// contact and calendar subfolders.
        /// </summary>
        public List<ThunderbirdImportFolder> RootFolders{get; private set;}
        public override IList<IImportAccount> Accounts
        {
            get { return accounts; }
        }

        /// <summary>
        /// The same dictionary instance goes to every ThunderbirdImportAccount built here and to
        /// each signatures importer, so all of them share one map.
        /// </summary>
        Dictionary<string, string> accountIdMap = new Dictionary<string, string>();

        /// <summary>
        /// All discovery runs synchronously here, so Accounts, Profiles and RootFolders are
        /// complete as soon as the constructor returns.
        /// </summary>
        public ThunderbirdImporter(string rootDirectory)
        {
            this.rootDirectory=rootDirectory;

            // These lists must exist before getProfiles runs, because refreshFolders clears
            // RootFolders and getProfiles adds to profiles.
            RootFolders = new List<ThunderbirdImportFolder>();
            profiles = new List<ThunderbirdProfile>();
            accounts = new List<IImportAccount>();

            getProfiles(rootDirectory);
        }

        /// <summary>
        /// A lazy iterator: nothing is checked until it is enumerated, and each enumeration builds
        /// new importers. Every profile yields zero to three importers, depending on which
        /// postbox-* files exist in its directory.
        /// </summary>
        public override IEnumerable<Importer> GetSettingsImporters()
        {
            foreach (var profile in profiles)
            {
                var postboxSignatures = Path.Combine(profile.Path, "postbox-signatures");
                if (File.Exists(postboxSignatures))
                {
                    // The signatures importer gets only the accounts whose ProfileName matches
                    // this profile, together with the shared accountIdMap.
                    yield return new PostboxSignaturesImporter(postboxSignatures, accounts.OfType<ThunderbirdImportAccount>().Where(a => a.ProfileName == profile.Name).ToList(), accountIdMap);
                }

                var postboxCannedResponses = Path.Combine(profile.Path, "postbox-responses");
                if (File.Exists(postboxCannedResponses))
                {
                    yield return new PostboxQuickTextImporter(postboxCannedResponses);
                }

                var postboxTags = Path.Combine(profile.Path, "postbox-topics");
                if (File.Exists(postboxTags))
                {
                    yield return new PostboxCategoryImporter(postboxTags);
                }
            }
        }

        /// <summary>
        /// Reads profiles.ini under the root, then builds accounts, groups, folders and calendars,
        /// in that order. Any exception is only traced, and whatever profiles and accounts were
        /// gathered before the failure stay in place.
        /// </summary>
        void getProfiles(string rootDirectory)
        {
            try
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before getting profiles", "THUNDERBIRD");

                var fileIniDataParser = new FileIniDataParser();
                var data = fileIniDataParser.LoadFile(Path.Combine (rootDirectory, "profiles.ini"));

                var profileCount = 0;

                // Sections are probed as Profile0, Profile1 and so on, stopping at the first
                // missing number. With Profile0 and Profile2 but no Profile1, only Profile0 is
                // read.
                while (true)
                {
                    var profileLabel = string.Format("Profile{0}", profileCount);
                    if (!data.Sections.ContainsSection(profileLabel))
                    {
                        break;
                    }

                    var name = data[profileLabel]["Name"];
                    var isRelative = data[profileLabel]["IsRelative"];
                    // Forward slashes become the platform separator. With IsRelative "1" and Path
                    // "Profiles/abc.default" under root R on Windows, the result is
                    // R\Profiles\abc.default; with IsRelative "0" the converted path is used as it
                    // stands.
                    var path = data[profileLabel]["Path"].Replace('/', Path.DirectorySeparatorChar);

                    // A section that lacks a name or a path is skipped, but the counter still
                    // advances so the scan goes on.
                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(path))
                    {
                        var profilePath = (isRelative == "0") ? path : Path.Combine(rootDirectory, path);

                        profiles.Add(new ThunderbirdProfile(name, profilePath));
                    }
                    profileCount++;
                }

                accounts = new List<IImportAccount>();
                foreach (var prof in profiles)
                {
                    // Profiles that are not Valid add no accounts and are also skipped for
                    // calendars.
                    if (prof.Valid)
                    {
                        // Maps a group's display name to the account IDs it lists. A second group
                        // with the same display name replaces the first one's entry.
                        var groups = new Dictionary<string, List<string>>();

                        foreach (var acc in prof.Accounts)
                        {
                            if (acc.AccountType == ThunderbirdAccountType.Group)
                            {
                                groups[acc.DisplayAccountName] = acc.GroupAccounts();
                            }
                            else
                            {
                                // Group entries never become import accounts; every other account
                                // type does.
                                accounts.Add(new ThunderbirdImportAccount(acc, accountIdMap));
                            }
                        }

                        foreach (var grp in groups)
                        {
                            foreach (var accountId in grp.Value)
                            {
                                // Members are matched by profile and AccountID only after the
                                // whole profile has been scanned, so a group may list accounts
                                // that come after it. IDs with no matching account are ignored.
                                var impAcc = accounts
                                    .OfType<ThunderbirdImportAccount>()
                                    .FirstOrDefault(a => a.Profile == prof && a.AccountData.AccountID == accountId);
                                if (impAcc != null)
                                {
                                    impAcc.AccountGroup = grp.Key;
                                }
                            }
                        }
                    }
                }

                refreshFolders();

                //folders must be created first, to know which folderuri should be assigned a calendar

                foreach (var prof in profiles)
                {
                    // Calendar IDs come from the space-separated sortOrder preference. A value of
                    // "a b" leads to lookups of calendar.registry.a.* and calendar.registry.b.*.
                    if (prof.Valid && prof.Preferences.ContainsKey("calendar.list.sortOrder"))
                    {
                        // Calendar folders hang off this account's RootFolder, which
                        // refreshFolders has just set. When the profile has no local account, only
                        // CalDAV calendars are imported.
                        var localAccount = accounts
                            .OfType<ThunderbirdImportAccount>()
                            .Where (ta => ta.AccountData.IsLocalAccount && ta.Profile == prof)
                            .FirstOrDefault();

                        //For each calendar in the list...
                        foreach (var calendar in prof.Preferences["calendar.list.sortOrder"].Split(' '))
                        {
                            // Calendars with no registry type entry are skipped. The name falls
                            // back to an empty string.
                            if (prof.Preferences.ContainsKey($"calendar.registry.{calendar}.type"))
                            {
                                var calendarName = prof.Preferences.ContainsKey($"calendar.registry.{calendar}.name") ?
                                    prof.Preferences[$"calendar.registry.{calendar}.name"] : string.Empty;

                                string url, user, pass;
                                var type = GetCalendarType(prof.Preferences, calendar, out url, out user, out pass);
                                // A CalDAV calendar becomes its own account and needs no local
                                // account. The ICS and storage types become Event folders under
                                // the local account, and any other type is dropped.
                                if (type == "caldav")
                                {
                                    //CalDav calendar, add a new account for it
                                    accounts.Add(new ThunderbirdCalDavImportAccount(prof.Name, calendarName, user, pass, url));
                                }
                                else
                                if (localAccount != null)
                                {
                                    if (type == "ics")
                                    {
                                        // For ICS calendars the folder path is the registry URI;
                                        // for storage calendars, the calendar ID is used instead.
                                        var calicsfolder = new ThunderbirdImportFolder(url, calendarName, FolderType.Event, localAccount);
                                        calicsfolder.IsIcs = true;
                                        localAccount.RootFolder.Subfolders.Add(calicsfolder);
                                    }
                                    else if (type == "storage")
                                    {
                                        //Folder to use as calendar
                                        localAccount.RootFolder.Subfolders.Add(new ThunderbirdImportFolder(calendar, calendarName, FolderType.Event, localAccount));
                                    }
                                }
                            }
                        }
                    }
                }

                // The sort runs after the calendar accounts are added, so CalDAV accounts are
                // mixed in by name with the mail accounts.
                accounts.Sort((a,b) => a.AccountName.CompareTo(b.AccountName));

                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After getting profiles", "THUNDERBIRD");
            }
            catch (System.Exception ex)
            {
                // The error goes only to the verbose trace; the caller gets no signal that reading
                // failed.
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "THUNDERBIRD");
            }

        }

        /// <summary>
        /// All three out values are always assigned, each one falling back to an empty string when
        /// its registry key is absent. The return value is the registry type, or an empty string
        /// when none exists.
        /// </summary>
        string GetCalendarType(Dictionary<string, string> profileProps, string calendar, out string url, out string user, out string pass)
        {
            url = profileProps.ContainsKey($"calendar.registry.{calendar}.uri") ?
                                    profileProps[$"calendar.registry.{calendar}.uri"] : string.Empty;
            user = profileProps.ContainsKey($"calendar.registry.{calendar}.user") ?
                        profileProps[$"calendar.registry.{calendar}.user"] : string.Empty;
            pass = profileProps.ContainsKey($"calendar.registry.{calendar}.pass") ?
                    profileProps[$"calendar.registry.{calendar}.pass"] : string.Empty;

            if (!profileProps.ContainsKey($"calendar.registry.{calendar}.type"))
                return string.Empty;

            return profileProps[$"calendar.registry.{calendar}.type"];
        }

        

        /// <summary>
        /// Rebuilds RootFolders from scratch and sets RootFolder on each import account.
        /// getProfiles calls it before it adds calendars, so CalDAV accounts added later get no
        /// root folder here.
        /// </summary>
        void refreshFolders()
        {
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before reading folders", "THUNDERBIRD");

            RootFolders.Clear();

            foreach(var account in Accounts.OfType<ThunderbirdImportAccount>())
            {
                // An account passes when it is not a Group or when it is local. Group entries were
                // already kept out of the accounts list, so in practice every
                // ThunderbirdImportAccount qualifies.
                if (account.AccountData.AccountType != ThunderbirdAccountType.Group || account.AccountData.IsLocalAccount)
                {
                    var dir = account.AccountData.Directory;
                    var folder = new ThunderbirdImportFolder(dir, account.AccountData.DisplayAccountName, FolderType.Root, account);
                    account.RootFolder = folder;
                    RootFolders.Add(folder);

                    // The root folder is registered even when its directory does not exist; it
                    // then simply has no mail subfolders.
                    if (Directory.Exists(dir))
                    {
                        addSubfolders(folder, dir, account);
                    }

                    if (account.AccountData.IsLocalAccount)
                    {
                        //Address books for this profile
                        var address_book = Path.Combine(account.AccountData.Profile.Path, "abook.mab");
                        // Only one address book file is used: abook.mab when present, and
                        // abook.sqlite only when it is not.
                        if (File.Exists(address_book))
                        {
                            folder.Subfolders.Add(new ThunderbirdImportFolder(address_book, LocalizedNames.Contacts, FolderType.Contact, account));
                        } else
                        {
                            address_book = Path.Combine(account.AccountData.Profile.Path, "abook.sqlite");
                            if (File.Exists(address_book))
                            {
                                folder.Subfolders.Add(new ThunderbirdImportFolder(address_book, LocalizedNames.Contacts, FolderType.Contact, account));
                            }
                        }

                        var otherSections = new Dictionary<string, Dictionary<string, string>>();

                        foreach (var key in account.AccountData.Profile.Preferences.Keys)
                        {
                            // Splits a preference key into section and value at the first dot
                            // after the prefix. "ldap_2.servers.pab.filename" gives section "pab"
                            // and value "filename".
                            if (key.StartsWith("ldap_2.servers."))
                            {
                                var reducedKey = key.AsSpan("ldap_2.servers.".Length);
                                var sectionID = reducedKey[..reducedKey.IndexOf(".")].ToString();
                                var valueName = reducedKey[(reducedKey.IndexOf(".") + 1)..].ToString();

                                if (!otherSections.ContainsKey(sectionID))
                                {
                                    var props = new Dictionary<string, string>();
                                    otherSections.Add(sectionID, props);
                                }
                                // Add cannot collide here, because each distinct preference key
                                // maps to a distinct section and value pair.
                                otherSections[sectionID].Add(valueName, account.AccountData.Profile.Preferences[key]);
                            }
                        }

                        foreach (var key in otherSections.Keys)
                        {
                            if (otherSections.ContainsKey(key) && otherSections[key].ContainsKey("dirType"))
                            {
                                //Only imports local databases.
                                //There might be a server database for it, but the exported one should be imported ok
                                //https://developer.mozilla.org/es/docs/Mozilla/Tech/LDAP/About_the_bak_file_format
                                if (otherSections[key]["dirType"] == "2" //Mork database
                                    || otherSections[key]["dirType"] == "101") //Mork database hosted in a server
                                {
                                    string description;
                                    // A directory with no description is shown under its section
                                    // ID.
                                    if (!otherSections[key].TryGetValue("description", out description))
                                    {
                                        description = key;
                                    }

                                    // Directories of these types with no filename entry are
                                    // skipped. The filename is resolved against the profile
                                    // directory.
                                    if (otherSections[key].ContainsKey("filename"))
                                    {
                                        folder.Subfolders.Add(new ThunderbirdImportFolder(Path.Combine(account.AccountData.Profile.Path, otherSections[key]["filename"]), description, FolderType.Contact, account));
                                    }
                                }
                            }
                        }

                        //Collected addresses for this profile
                        var collected_addresses = Path.Combine(account.AccountData.Profile.Path, "history.mab");
                        // As with the address book, history.mab is preferred, and history.sqlite
                        // is used only when it is missing.
                        if (File.Exists(collected_addresses))
                        {
                            folder.Subfolders.Add(new ThunderbirdImportFolder(collected_addresses, RenriVel.Resources.Importers.Thunderbird.CollectedAddresses, FolderType.Contact, account));
                        }
                        else
                        {
                            collected_addresses = Path.Combine(account.AccountData.Profile.Path, "history.sqlite");
                            if (File.Exists(collected_addresses))
                            {
                                folder.Subfolders.Add(new ThunderbirdImportFolder(collected_addresses, RenriVel.Resources.Importers.Thunderbird.CollectedAddresses, FolderType.Contact, account));
                            }
                        }
                    }
                }
            }
            
            Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After reading folders", "THUNDERBIRD");
        }

        /// <summary>
        /// Each file that is not one of the listed index, filter or log files becomes a mail
        /// folder, named by the profile's GetFolderName. Its children live in a sibling directory
        /// named after the file with ".sbd" appended, and the method recurses into that directory.
        /// </summary>
        void addSubfolders(ThunderbirdImportFolder importFolder, string directory, ThunderbirdImportAccount account)
        {
            if (Directory.Exists(directory))
            {
                var parentDir = new DirectoryInfo(directory);
                // Subfolders
                // -------------------------------------
                foreach (var file in parentDir.GetFiles())
                {
                    if (!file.Extension.Equals(".msf", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Extension.Equals(".snm", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Extension.Equals(".toc", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("msgfilterrules.dat", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("rules.dat", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("filterlog.html", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("junklog.html", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("rulesbackup.dat", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("popstate.dat", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("sort.dat", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("mailfilt.log", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("filters.js", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("feeds.rdf", System.StringComparison.InvariantCultureIgnoreCase) &&
                        !file.Name.Equals("feeditems.rdf", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        var folder = new ThunderbirdImportFolder(file.FullName, importFolder.Account.AccountData.Profile.GetFolderName(file.FullName), FolderType.Mail, account);

                        // A file ...\Inbox with a directory ...\Inbox.sbd holding Work makes Work
                        // a child of Inbox. Children are filled in before the folder is added to
                        // its parent.
                        var possibleSubfolderDirectory = $"{file.FullName}.sbd";
                        if (Directory.Exists(possibleSubfolderDirectory))
                        {
                            addSubfolders(folder, possibleSubfolderDirectory, account);
                        }

                        importFolder.Subfolders.Add(folder);
                    }
                }
            }
        }
        
        /// <summary>
        /// Both data roots sit under the roaming ApplicationData folder and differ only in their
        /// last directory name.
        /// </summary>
        public static string PostboxRootDirectory {
            get
            {
                return Path.Combine (GetAppDataFolder(), "PostboxApp");
            }
        }

        public static string ThunderbirdRootDirectory {
            get
            {
                return Path.Combine (GetAppDataFolder (), "Thunderbird");
            }
        }

        /// <summary>
        /// Both checks match the process name and also the main module's file name, and only count
        /// processes in the caller's session.
        /// </summary>
        public static bool IsPostboxRunning() =>
            IsAppRunning("postbox", "postbox.exe");

        public static bool IsThunderbirdRunning() =>
            IsAppRunning("thunderbird", "thunderbird.exe");

        /// <summary>
        /// Returns null here; being virtual, it can be overridden to supply paths.
        /// </summary>
        public virtual IEnumerable<string> GetDirectoryPathsForTestingAccessRights()
        {
            return null;
        }

        static string GetAppDataFolder()
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Combining a single element gives the ApplicationData path itself.
            return Path.Combine([appData]);
        }
        /// <summary>
        /// "Installed" here means only that the data root directory exists; nothing checks for
        /// profiles.ini or an executable.
        /// </summary>
        static public bool IsPostboxInstalled()
        {
            return Directory.Exists(PostboxRootDirectory);
        }
        static public bool IsThunderbirdInstalled()
        {
            return Directory.Exists(ThunderbirdRootDirectory);
        }

        /// <summary>
        /// Both factories scan right away, so a missing or unreadable profiles.ini yields an
        /// importer with no profiles or accounts.
        /// </summary>
        static public ThunderbirdImporter CreateThunderbird()
        {
            return new ThunderbirdImporter(ThunderbirdRootDirectory);
        }
        static public ThunderbirdImporter CreatePostbox()
        {
            return new ThunderbirdImporter(PostboxRootDirectory);
        }

        static bool IsAppRunning(string processName, string moduleName)
        {
            // Processes from other sessions, such as another signed-in user's, are not counted as
            // running.
            int session = Process.GetCurrentProcess ().SessionId;
            foreach (var process in Process.GetProcessesByName(processName))
            {
                try
                {
                    if (process.MainModule.ModuleName == moduleName &&
                        process.SessionId == session)
                    {
                        return true;
                    }
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // Elevated processes can't be accessed.
                    // They're definitely running.
                    return true;
                }
                catch (System.InvalidOperationException)
                {
                    // Process has exited.
                    return false;
                }
            }
            // Reached when no process with that name exists or none matches both the module name
            // and the session.
            return false;
        }
    }
}
