/*
 * Adds a web calendar feed to an account as an event folder whose unique ID is the feed URL. The
 * full overload first finds or creates the web-calendar account, then stops if any existing
 * subfolder holds an equivalent address. Otherwise it creates the folder and starts synchronizing
 * it. The short overload rewrites webcal schemes and fills the other arguments itself.
 */
using System;
using System.Linq;
using RenriVel.Protocols.WebCal;
using RenriVel.Storage;
using RenriVel.Storage.Application;

namespace RenriVel.Accounts;

internal static class InternetCalendars
{
	public static void Subscribe(AccountManager accountManager, string uid, string group, string name, string localizedName, string url)
	{
		if (accountManager == null)
			throw new ArgumentNullException(nameof(accountManager));
		if (group == null)
			throw new ArgumentNullException(nameof(group));
		if (name == null)
			throw new ArgumentNullException(nameof(name));
		if (url == null)
			throw new ArgumentNullException(nameof(url));

		// The account is looked up by configuration UID first, then by an account name equal to
		// group. A new account is added only when both lookups miss.
		var webCalAccount = accountManager.Accounts.OfType<WebCalAccount>().Where(a => a.Configuration.ConfigurationUID == uid).FirstOrDefault();
		if (webCalAccount == null)
			webCalAccount = accountManager.Accounts.OfType<WebCalAccount>().Where(a => a.Configuration.AccountName == group).FirstOrDefault();
		if (webCalAccount == null)
			webCalAccount = (WebCalAccount)Program.AccountManager.Add(new WebCalAccountConfiguration(group, true, 0) { ConfigurationUID = uid });

		if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
			return;

		var existingFolders = webCalAccount?.FolderCache.AccountFolder?.Subfolders;
		if (existingFolders != null)
		{
			foreach (var folder in existingFolders)
			{
				var folderUid = folder.dataObject.UniqueId;
				if (folderUid != null && Uri.TryCreate(folderUid, UriKind.Absolute, out var folderUri) && Uri.Compare(uri, folderUri, UriComponents.HttpRequestUrl, UriFormat.SafeUnescaped, StringComparison.InvariantCultureIgnoreCase) == 0)
					return;
			}
		}

		var newFolder = new Folder(webCalAccount, FolderType.Event, name, '/', (FolderFlags)4352);
		if (localizedName != null)
		{
			newFolder.dataObject.DisplayName = localizedName!;
			newFolder.dataObject.Properties["displayNameIsTemporary"] = true;
		}
		newFolder.dataObject.UniqueId = url;

		if (webCalAccount != null)
		{
			var parentFolder = webCalAccount.FolderCache.AccountFolder;
			if (parentFolder == null)
				return;

			var folder = parentFolder.CreateFolder(newFolder);
			if (folder == null)
				return;

			// The first synchronization is not awaited, so Subscribe returns before it completes.
			_ = folder.SynchronizeAsync(true, false);
		}
	}

	public static void Subscribe(AccountManager accountManager, string url)
	{
		var uri = new Uri(url, UriKind.Absolute);
		if (uri.Scheme.Equals("webcals", StringComparison.OrdinalIgnoreCase))
		{
			url = "https" + url.Substring(7);
		}
		else if (uri.Scheme.Equals("webcal", StringComparison.OrdinalIgnoreCase))
		{
			url = "http" + url.Substring(6);
		}
		// Fresh GUIDs serve as the UID and the folder name. The URL also goes in as the localized
		// name, so it becomes a display name flagged as temporary.
		Subscribe(accountManager, Guid.CreateVersion7().ToString(), "Internet Calendars", Guid.CreateVersion7().ToString(), url, url);
	}
}
