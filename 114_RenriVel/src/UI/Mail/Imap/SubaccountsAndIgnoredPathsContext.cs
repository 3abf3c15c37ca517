/*
 * Loads the IMAP account's folder list and namespaces once, then turns them into the choices and
 * checks for a dialog that configures delegated accounts, public folders and ignored paths. Each
 * public GetAvailable… method first awaits GetAvailablePathsAsync, which fills availablePaths,
 * namespaces and the namespace sets. It then builds its own cached list and filters a copy of it
 * against the current IgnoredPaths, PublicFolderPaths and DelegatedAccountPaths. The CheckIfNew…
 * validators read those caches and the inbox field, so they test conflicts only after the matching
 * GetAvailable… method has run; before that they accept any non-blank path. Derived types supply
 * the folder listing and the message boxes.
 */
using RenriVel.Imap.Base;
using RenriVel.Protocols.Imap;
using System;

namespace RenriVel.UI.Mail.Imap;

/// <summary>
/// Context for showing <see cref="SubaccountsAndIgnoredPathsWindow"/>.
/// </summary>
public abstract record SubaccountsAndIgnoredPathsContext
{
	/// <summary>
	/// <see cref="ImapAccount"/> for possible Imap Subaccounts.
	/// </summary>
	public abstract required ImapAccount Account { get; init; }
	/// <summary>
	/// Previously ignored <see cref="ImapAccount"/> paths.
	/// </summary>
	public abstract required IEnumerable<ImapAccountConfiguration.PathMatch> IgnoredPaths { get; init; }
	/// <summary>
	/// Previously chosen delegated account paths.
	/// </summary>
	public abstract required IEnumerable<(string Path, bool Wildcard, bool Delete, bool Root)> DelegatedAccountPaths { get; init; }
	/// <summary>
	/// Previously chosen public folder paths.
	/// </summary>
	public abstract required IEnumerable<(string Path, bool Wildcard, bool Delete, bool Root)> PublicFolderPaths { get; init; }

	/// <summary>
	/// Lists all paths of <see cref="Account"/> together with its namespaces.
	/// </summary>
	protected abstract Task<(List<(string Path, char Delimiter, bool IsSubscribed, bool IsChildOfInbox)> Paths, INamespaceDescriptor? Namespaces)> ListAllPathsAsync();

	/// <summary>
	/// Shows error message.
	/// </summary>
	protected abstract Task ShowErrorAsync(string message);

	/// <summary>
	/// Shows warning that has to be confirmed.
	/// </summary>
	protected abstract Task<bool> ShowWarningAsync(string message, string title);

	/// <summary>
	/// Shows prompt that has to be confirmed.
	/// </summary>
	protected abstract Task<bool> ShowPromptAsync(string message, string title);

	/// <summary>
	/// Available <see cref="Account"/> paths acquired from IMAP account.
	/// </summary>
	private List<(string Path, char Delimiter, bool IsSubscribed, bool IsChildOfInbox)>? availablePaths;
	/// <summary>
	/// Namespace descriptor from the last successful listing; the delegated and public-folder
	/// custom path methods also read it directly to drop the other kind's prefixes.
	/// </summary>
	private INamespaceDescriptor? namespaces;
	/// <summary>
	/// Prefixes of the other-users and shared namespaces only; the personal namespace is left out.
	/// It is used to tell whether a path is a whole namespace, and it stays null until a listing
	/// succeeds, so namespace tests then read as false.
	/// </summary>
	private HashSet<string>? availableNamespaces;
	/// <summary>
	/// Personal, other-users and shared namespaces in that order; GetNameFromPath takes the first
	/// one whose prefix starts the path. It is filled once, together with availableNamespaces.
	/// </summary>
	private List<Namespace> allNamespaces = [];
	/// <summary>
	/// Available <see cref="Account"/> paths sorted by delimiters within <see cref="Namespace"/> prefixes.
	/// </summary>
	private List<(string Path, char Delimiter, string Prefix)>? availableUsersNamespaceSubaccountPaths;
	/// <summary>
	/// Available <see cref="Account"/> paths sorted by assigned <see cref="Namespace.Delimiter"/>.
	/// </summary>
	private List<(string Path, char Delimiter, string Prefix)>? availableSharedNamespaceSubaccountPaths;
	/// <summary>
	/// Available <see cref="Account"/> paths sorted by delimiters and inbox subfolders.
	/// </summary>
	private List<(string Path, char Delimiter)>? availableSubaccountPaths;
	/// <summary>
	/// Inbox path as the server names it. The path builders reset it to "Inbox" and, when the
	/// personal namespace has a prefix, extend it to prefix + delimiter + "Inbox"; the validators
	/// compare new paths against it.
	/// </summary>
	private string inbox = "Inbox";
	/// <summary>
	/// Cached available <see cref="Account"/> paths.
	/// </summary>
	private List<(string Path, char Delimiter)>? availableIgnorePaths;

	/// <summary>
	/// Fetches the folder list and namespaces only while availablePaths is null. An offline
	/// account, a cancellation or a TargetInvocationException leaves it null, so the next caller
	/// tries again and every caller must handle the null.
	/// </summary>
	private async Task GetAvailablePathsAsync()
	{
		if (availablePaths is null)
		{
			if (Account?.IsOnline is true)
			{
				try
				{
					var (paths, namespaceDescriptor) = await ListAllPathsAsync();

					availablePaths = paths;

					namespaces = namespaceDescriptor;

					// The namespace sets are built only on the first success, so allNamespaces
					// gains no duplicates when the listing is repeated.
					if (availableNamespaces is null)
					{
						availableNamespaces = [];

						if (namespaceDescriptor?.PersonalNamespace is not null)
						{
							allNamespaces.Add(namespaceDescriptor.PersonalNamespace);
						}

						if (namespaceDescriptor?.OtherUserNamespaces?.Length > 0)
						{
							foreach (var ns in namespaceDescriptor.OtherUserNamespaces)
							{
								availableNamespaces.Add(ns.Prefix);
								allNamespaces.Add(ns);
							}
						}

						if (namespaceDescriptor?.SharedNamespaces?.Length > 0)
						{
							foreach (var ns in namespaceDescriptor.SharedNamespaces)
							{
								availableNamespaces.Add(ns.Prefix);
								allNamespaces.Add(ns);
							}
						}
					}
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch (System.Reflection.TargetInvocationException)
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// Gets available Imap account paths.
	/// </summary>
	/// <returns>Values in parameters:
	/// <para>Name - Deduced account name from path.</para>
	/// <para>Path - <see cref="ImapAccountConfiguration.PathMatch"/> value for resulting path entered, selected available or previously chosen.</para>
	/// <para>Unavailable - <see langword="true"/> when the path is marked for deletion in <see cref="DelegatedAccountPaths"/>.</para>
	/// <para>ListOnly - <see langword="true"/> when the path is only listed and not chosen by a pattern.</para>
	/// </returns>
	public async Task<IEnumerable<(string Name, ImapAccountConfiguration.PathMatch Path, bool Unavailable, bool ListOnly)>> GetAvailableDelegatedAccountsAsync()
	{
		// Built once per instance. For each other-users namespace it keeps the subscribed paths
		// that are not inbox children, start with the prefix, use the namespace delimiter and are
		// not the prefix itself. The cache stays null when the server reports no such namespace.
		if (availableUsersNamespaceSubaccountPaths is null)
		{
			await GetAvailablePathsAsync();

			if (availablePaths is not null)
			{
				if (namespaces?.OtherUserNamespaces?.Length > 0)
				{
					availableUsersNamespaceSubaccountPaths = [];

					foreach (var ns in namespaces.OtherUserNamespaces)
					{
						foreach (var (path, delimiter, isSubscribed, isChildOfInbox) in availablePaths)
						{
							if (path == ns.Prefix)
							{
								continue;
							}

							if (!isSubscribed)
							{
								continue;
							}

							if (isChildOfInbox)
							{
								continue;
							}

							if (!path.StartsWith(ns.Prefix))
							{
								continue;
							}

							if (delimiter != ns.Delimiter)
							{
								continue;
							}

							if (path.Contains(delimiter))
							{
								continue;
							}

							// The prefix is stored with each path so that a deletion mark on the
							// whole namespace can be found below.
							availableUsersNamespaceSubaccountPaths.Add((path, delimiter, ns.Prefix));
						}
					}
				}
			}
		}

		// The result is rebuilt on every call from the cache and the current
		// DelegatedAccountPaths, so edits to that list show up without a new listing.
		var resultPaths = new List<(string Name, ImapAccountConfiguration.PathMatch Path, bool Unavailable, bool ListOnly)>();

		if (availableUsersNamespaceSubaccountPaths?.Count > 0)
		{
			foreach (var (path, delimiter, prefix) in availableUsersNamespaceSubaccountPaths)
			{
				var name = GetNameFromPath(path);
				var unavailable = false;
				var listOnly = true;
				// A deletion mark on the namespace prefix itself makes every listed path in that
				// namespace unavailable and not list-only.
				if (DelegatedAccountPaths.Any(p => p.Delete && p.Path == prefix))
				{
					unavailable = true;
					listOnly = false;
				}
				else if (DelegatedAccountPaths.Any(p => p.Delete && p.Path.StartsWith(path) && p.Path.Length > path.Length && p.Path[path.Length] == delimiter))
				{
					unavailable = false;
					listOnly = false;
				}
				else
				{
					// Otherwise a case-insensitive match decides. Its Delete flag becomes
					// Unavailable, and ListOnly stays true only for a non-wildcard entry whose
					// case matches exactly; with no match, FirstOrDefault yields a default tuple
					// with a null Path and both flags keep their defaults.
					var matchPath = DelegatedAccountPaths.FirstOrDefault(p => string.Equals(p.Path, path, StringComparison.OrdinalIgnoreCase));
					if (matchPath.Path is not null)
					{
						unavailable = matchPath.Delete;
						listOnly = matchPath.Wildcard is false && matchPath.Path == path;
					}
				}
				
				// Listed paths are always returned as non-wildcard matches.
				resultPaths.Add((name, new ImapAccountConfiguration.PathMatch(path, false), unavailable, listOnly));
			}
		}

		// Saved entries not already present with the same exact path and wildcard flag are
		// appended as list-only. Saved choices therefore appear even when the account is offline
		// or the path is no longer listed; wildcard entries are named "*".
		foreach (var p in DelegatedAccountPaths)
		{
			if (!resultPaths.Any(_ => _.Path.Path == p.Path && _.Path.Wildcard == p.Wildcard))
			{
				var name = p.Wildcard ? "*" : GetNameFromPath(p.Path);
				resultPaths.Add((name, new ImapAccountConfiguration.PathMatch(p.Path, p.Wildcard), p.Delete, true));
			}
		}

		return resultPaths;
	}

	/// <summary>
	/// Gets available Imap account paths.
	/// </summary>
	/// <returns>Values in parameters:
	/// <para>Name - Deduced account name from path.</para>
	/// <para>Path - <see cref="ImapAccountConfiguration.PathMatch"/> value for resulting path entered, selected available or previously chosen.</para>
	/// <para>Unavailable - <see langword="true"/> when the path is marked for deletion in <see cref="PublicFolderPaths"/>.</para>
	/// <para>ListOnly - <see langword="true"/> when the path is only listed and not chosen by a pattern.</para>
	/// </returns>
	public async Task<IEnumerable<(string Name, ImapAccountConfiguration.PathMatch Path, bool Unavailable, bool ListOnly)>> GetAvailablePublicFoldersAsync()
	{
		// Unlike delegated accounts, one entry is kept per shared namespace: the prefix itself. It
		// is added only if at least one listed path, subscribed or not, starts with it.
		if (availableSharedNamespaceSubaccountPaths is null)
		{
			await GetAvailablePathsAsync();

			if (availablePaths is not null)
			{
				if (namespaces?.SharedNamespaces?.Length > 0)
				{
					availableSharedNamespaceSubaccountPaths = [];

					foreach (var ns in namespaces.SharedNamespaces)
					{
						if (availablePaths.Any(p => p.Path.StartsWith(ns.Prefix)))
						{
							availableSharedNamespaceSubaccountPaths.Add((ns.Prefix, ns.Delimiter, ns.Prefix));
						}
					}
				}
			}
		}

		var resultPaths = new List<(string Name, ImapAccountConfiguration.PathMatch Path, bool Unavailable, bool ListOnly)>();

		if (availableSharedNamespaceSubaccountPaths?.Count > 0)
		{
			foreach (var (path, delimiter, prefix) in availableSharedNamespaceSubaccountPaths)
			{
				var name = GetNameFromPath(path);
				var unavailable = false;
				var listOnly = true;
				// Only a deletion mark on a delimiter-separated descendant of the prefix is
				// handled specially here; it leaves the entry available and not list-only.
				if (PublicFolderPaths.Any(p => p.Delete && p.Path.StartsWith(path) && p.Path.Length > path.Length && p.Path[path.Length] == delimiter))
				{
					unavailable = false;
					listOnly = false;
				}
				else
				{
					// Same rule as for delegated accounts: a case-insensitive match sets
					// Unavailable from Delete, and ListOnly needs a non-wildcard entry with
					// exactly the same case.
					var matchPath = PublicFolderPaths.FirstOrDefault(p => string.Equals(p.Path, path, StringComparison.OrdinalIgnoreCase));
					if (matchPath.Path is not null)
					{
						unavailable = matchPath.Delete;
						listOnly = matchPath.Wildcard is false && matchPath.Path == path;
					}
				}
				resultPaths.Add((name, new ImapAccountConfiguration.PathMatch(path, false), unavailable, listOnly));
			}
		}

		// Saved public folder entries missing from the result by exact path and wildcard flag are
		// appended as list-only, with "*" as the name of wildcards.
		foreach (var p in PublicFolderPaths)
		{
			if (!resultPaths.Any(_ => _.Path.Path == p.Path && _.Path.Wildcard == p.Wildcard))
			{
				var name = p.Wildcard ? "*" : GetNameFromPath(p.Path);
				resultPaths.Add((name, new ImapAccountConfiguration.PathMatch(p.Path, p.Wildcard), p.Delete, true));
			}
		}

		return resultPaths;
	}

	/// <summary>
	/// Gets friendly account name from account path.
	/// </summary>
	/// <param name="path">Imap account path.</param>
	/// <returns>Deduced subaccount name.</returns>
	public string GetNameFromPath(string path)
	{
		// A configured subaccount whose namespace prefix equals the path supplies its stored name
		// first.
		var subs = Account?.Accounts.OfType<ImapSubaccountConfiguration>().FirstOrDefault(a => a.Namespace.Prefix == path);
		if (subs?.AccountName is string n)
		{
			return n;
		}

		var delimiter = '\0';
		var prefix = string.Empty;
		// Example: with prefix "Other Users/" and delimiter '/', the path "Other Users/" returns
		// "Other Users". The path "Other Users/user1/" has the prefix cut and the trailing
		// delimiter trimmed, giving "user1". The first namespace whose prefix starts the path
		// wins, so an empty personal prefix, which every path starts with, ends the search there.
		foreach (var ns in allNamespaces)
		{
			if (ns.Prefix == path)
			{
				return path.TrimEnd(ns.Delimiter);
			}

			if (path.StartsWith(ns.Prefix))
			{
				delimiter = ns.Delimiter;
				prefix = ns.Prefix;

				break;
			}
		}

		// With no matching namespace the delimiter comes from the listing. An unlisted path yields
		// the default tuple, whose delimiter is '\0'.
		if (delimiter == '\0' && availablePaths is not null)
		{
			delimiter = availablePaths.FirstOrDefault(p => p.Path == path).Delimiter;
		}

		if (!string.IsNullOrEmpty(prefix))
		{
			path = path[prefix.Length..];
		}

		// Without a delimiter the name is empty. Otherwise the last segment is returned:
		// "Public/Team/Docs" with '/' and no matching namespace gives "Docs".
		if (delimiter > '\0')
		{
			path = path.TrimEnd(delimiter);

			var i = path.LastIndexOf(delimiter);
			if (i > -1)
			{
				return path[(i + 1)..];
			}

			return path;
		}

		return string.Empty;
	}

	/// <summary>
	/// Gets available <see cref="Account"/> paths.
	/// </summary>
	/// <param name="keep">Keep previous selection.</param>
	/// <returns>Available paths that include subfolders.</returns>
	public async Task<IEnumerable<(string Path, char Delimiter)>> GetAvailableCustomPathsAsync(string? keep = null)
	{
		// Cached list built once per instance: the other-users namespace prefixes come first, then
		// folders one level below each user's top folder, then the remaining subscribed folders.
		if (availableSubaccountPaths is null)
		{
			await GetAvailablePathsAsync();

			if (availablePaths is not null)
			{
				// Only subscribed folders that are not inbox children are candidates; this working
				// copy is consumed as entries move into the result.
				var subscribedPaths = availablePaths.Where(t => t.IsChildOfInbox is false && t.IsSubscribed).Select(t => (t.Path, t.Delimiter)).ToList();
				availableSubaccountPaths = [];

				if (namespaces?.OtherUserNamespaces?.Length > 0)
				{
					foreach (var ns in namespaces.OtherUserNamespaces)
					{
						availableSubaccountPaths.Add((ns.Prefix, ns.Delimiter));
					}

					if (subscribedPaths.Count > 0)
					{
						// A user's top folder, with no delimiter after the prefix such as "Other
						// Users/user1", is dropped from the candidates.
						foreach (var ns in namespaces.OtherUserNamespaces)
						{
							for (var i = subscribedPaths.Count - 1; i >= 0; i--)
							{
								(var spath, var sdelimiter) = subscribedPaths[i];
								if (spath.StartsWith(ns.Prefix))
								{
									if (spath.AsSpan(ns.Prefix.Length).IndexOf(sdelimiter) < 0)
									{
										subscribedPaths.RemoveAt(i);
									}
								}
							}
						}

						// Folders with exactly one delimiter after the prefix, such as "Other
						// Users/user1/Sent", move into the result. Walking backwards while
						// inserting at the fixed index si keeps them in listing order after the
						// entries already present.
						foreach (var ns in namespaces.OtherUserNamespaces)
						{
							var si = availableSubaccountPaths.Count;
							for (var spi = subscribedPaths.Count - 1; spi >= 0; spi--)
							{
								(var ssPath, var ssDelimiter) = subscribedPaths[spi];
								if (ssPath.StartsWith(ns.Prefix) && ssPath.AsSpan(ns.Prefix.Length).Count(ssDelimiter) == 1)
								{
									availableSubaccountPaths.Insert(si, (ssPath, ssDelimiter));
									subscribedPaths.RemoveAt(spi);
								}
							}
						}
					}
				}

				if (namespaces?.SharedNamespaces?.Length > 0)
				{
					foreach (var ns in namespaces.SharedNamespaces)
					{
						// Subscribed folders under a shared namespace are removed, and so is a
						// shared prefix without its trailing delimiter, e.g. "#Public" for
						// "#Public/".
						subscribedPaths.RemoveAll(p => p.Path.StartsWith(ns.Prefix));
					}

					foreach (var ns in namespaces.SharedNamespaces)
					{
						if (ns.Prefix.EndsWith(ns.Delimiter))
						{
							var _ns = ns.Prefix.TrimEnd(ns.Delimiter);
							if (!string.IsNullOrEmpty(_ns))
							{
								subscribedPaths.RemoveAll(p => p.Path == _ns);
							}
						}
					}

					if (subscribedPaths != null && subscribedPaths.Count > 0)
					{
						foreach (var ns in namespaces.SharedNamespaces)
						{
							var si = availableSubaccountPaths.Count;
							for (var spi = subscribedPaths.Count - 1; spi >= 0; spi--)
							{
								(var ssPath, var ssDelimiter) = subscribedPaths[spi];
								if (ssPath.StartsWith(ns.Prefix) && ssPath.AsSpan(ns.Prefix.Length).IndexOf(ssDelimiter) < 0)
								{
									availableSubaccountPaths.Insert(si, (ssPath, ssDelimiter));
									subscribedPaths.RemoveAt(spi);
								}
							}
						}

						foreach (var ns in namespaces.SharedNamespaces)
						{
							var si = availableSubaccountPaths.Count;
							for (var spi = subscribedPaths.Count - 1; spi >= 0; spi--)
							{
								(var ssPath, var ssDelimiter) = subscribedPaths[spi];
								if (ssPath.StartsWith(ns.Prefix) && ssPath.AsSpan(ns.Prefix.Length).Count(ssDelimiter) == 1)
								{
									availableSubaccountPaths.Insert(si, (ssPath, ssDelimiter));
									subscribedPaths.RemoveAt(spi);
								}
							}
						}
					}
				}

				if (subscribedPaths != null && subscribedPaths.Count > 0)
				{
					// The plain "Inbox" is removed. With personal prefix "Personal" and delimiter
					// '/', the field becomes "Personal/Inbox" and that path is removed too. The
					// inbox field is only updated here when folders are left.
					inbox = "Inbox";

					subscribedPaths.RemoveAll(p => inbox.Equals(p.Path, StringComparison.OrdinalIgnoreCase));

					if (namespaces?.PersonalNamespace != null)
					{
						if (!string.IsNullOrEmpty(namespaces.PersonalNamespace.Prefix))
						{
							inbox = string.Concat(namespaces.PersonalNamespace.Prefix, namespaces.PersonalNamespace.Delimiter, inbox);

							subscribedPaths.RemoveAll(p => inbox.Equals(p.Path, StringComparison.OrdinalIgnoreCase));
						}
					}

					// The remaining folders keep their listing order at the end.
					availableSubaccountPaths.AddRange(subscribedPaths.Select(t => (t.Path, t.Delimiter)));
				}
			}
		}

		// Filtering works on a copy, so the cache keeps every listed path for later calls with
		// other settings.
		var paths = availableSubaccountPaths?.ToList() ?? [];

		foreach (var (ignorePath, includeSubfolders) in IgnoredPaths)
		{
			// If at most one path equals the ignored one ignoring case, it is removed
			// case-insensitively. If several differ only in case, only the exact-case one is
			// removed.
			if (paths.Count(p => p.Path.Equals(ignorePath, StringComparison.OrdinalIgnoreCase)) <= 1)
			{
				paths.RemoveAll(p => p.Path.Equals(ignorePath, StringComparison.OrdinalIgnoreCase));
			}
			else
			{
				paths.RemoveAll(p => p.Path == ignorePath);
			}

			// With subfolders, a path below the ignored one is removed when the ignored path is a
			// namespace, ends with the delimiter, or is followed by the delimiter in the
			// candidate. Ignoring "Archive" with '/' removes "Archive/2020" but keeps "Archives",
			// whose next character is 's'.
			if (includeSubfolders)
			{
				var groups = paths.GroupBy(p => p.Path, StringComparer.OrdinalIgnoreCase);

				foreach (var group in groups.Select(g => (g.Key, Count: g.Count(), g.First().Delimiter)).ToList())
				{
					var (path, count, d) = group;

					if (path.Length > ignorePath.Length &&
						path.StartsWith(ignorePath, StringComparison.OrdinalIgnoreCase))
					{
						var isNamespace = availableNamespaces?.Contains(ignorePath) is true;
						if (isNamespace || ignorePath.EndsWith(d) || (path.Length > ignorePath.Length + 1 && path[ignorePath.Length] == d))
						{
							if (count == 1)
							{
								paths.RemoveAll(p => p.Path == path);
							}
							else
							{
								paths.RemoveAll(p => p.Path == ignorePath);
							}
						}
					}
				}
			}
		}

		// Paths already chosen as public folders are taken out, except the keep value, so an entry
		// being edited still shows its own path. For a namespace prefix, everything below it goes;
		// otherwise its delimiter-separated descendants go. In both cases the first namespace
		// prefix that starts it is also removed.
		foreach (var pfp in PublicFolderPaths)
		{
			if (pfp.Path != keep)
			{
				paths.RemoveAll(ap => ap.Path == pfp.Path);

				if (availableNamespaces?.Contains(pfp.Path) is true)
				{
					paths.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(pfp.Path, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > pfp.Path.Length);
				}
				else
				{
					paths.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(pfp.Path, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > pfp.Path.Length + 1 && ap.Path[pfp.Path.Length] == ap.Delimiter);
					// Ancestors go too: with '/', choosing "Public/Team" removes "Public".
					paths.RemoveAll(ap => ap.Path != keep && pfp.Path.StartsWith(ap.Path, StringComparison.OrdinalIgnoreCase) && pfp.Path.Length > ap.Path.Length + 1 && pfp.Path[ap.Path.Length] == ap.Delimiter);
				}

				var ns = availableNamespaces?.FirstOrDefault(ns => ns != keep && pfp.Path.StartsWith(ns, StringComparison.OrdinalIgnoreCase));
				if (ns is not null)
				{
					paths.RemoveAll(ap => ap.Path == ns);
				}
			}
		}

		// Delegated account entries are filtered the same way, but only those marked Delete.
		foreach (var dap in DelegatedAccountPaths)
		{
			if (dap.Delete && dap.Path != keep)
			{
				paths.RemoveAll(ap => ap.Path == dap.Path);

				if (availableNamespaces?.Contains(dap.Path) is true)
				{
					paths.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(dap.Path, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > dap.Path.Length);
				}
				else
				{
					paths.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(dap.Path, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > dap.Path.Length + 1 && ap.Path[dap.Path.Length] == ap.Delimiter);
					paths.RemoveAll(ap => ap.Path != keep && dap.Path.StartsWith(ap.Path, StringComparison.OrdinalIgnoreCase) && dap.Path.Length > ap.Path.Length + 1 && dap.Path[ap.Path.Length] == ap.Delimiter);
				}

				var ns = availableNamespaces?.FirstOrDefault(ns => ns != keep && dap.Path.StartsWith(ns, StringComparison.OrdinalIgnoreCase));
				if (ns is not null)
				{
					paths.RemoveAll(ap => ap.Path == ns);
				}
			}
		}

		return paths;
	}

	/// <summary>
	/// Gets available <see cref="Account"/> paths.
	/// </summary>
	/// <param name="keep">Keep previous selection.</param>
	/// <returns>Available paths that include subfolders.</returns>
	public async Task<IEnumerable<string>> GetAvailableDelegatedAccountCustomPathsAsync(string? keep = null)
	{
		var paths = (await GetAvailableCustomPathsAsync(keep)).ToList();

		// This is read after the await, so the namespaces field is filled. Paths under shared
		// prefixes are removed, which leaves delegated account candidates; with no listing the
		// array is empty and nothing is removed.
		var namespaces = this.namespaces?.SharedNamespaces ?? [];

		foreach (var ns in namespaces)
		{
			paths.RemoveAll(p => p.Path.StartsWith(ns.Prefix));
		}

		return paths.Select(p => p.Path);
	}
	/// <summary>
	/// Gets available <see cref="Account"/> paths.
	/// </summary>
	/// <param name="keep">Keep previous selection.</param>
	/// <returns>Available paths that include subfolders.</returns>
	public async Task<IEnumerable<string>> GetAvailablePublicFolderCustomPathsAsync(string? keep = null)
	{
		var paths = (await GetAvailableCustomPathsAsync(keep)).ToList();

		// Mirror of the delegated variant: paths under other-users prefixes are removed, which
		// leaves public folder candidates.
		var namespaces = this.namespaces?.OtherUserNamespaces ?? [];

		foreach (var ns in namespaces)
		{
			paths.RemoveAll(p => p.Path.StartsWith(ns.Prefix));
		}

		return paths.Select(p => p.Path);
	}

	/// <summary>
	/// Gets available <see cref="Account"/> paths.
	/// </summary>
	/// <param name="keep">Keep previous selection.</param>
	/// <returns>Available paths.</returns>
	public async Task<IEnumerable<string>> GetAvailableIgnorePathsAsync(string? keep = null)
	{
		// Unlike the custom-path cache, every listed path is offered, subscribed or not and
		// including inbox children. They follow the other-users and shared namespace prefixes.
		if (availableIgnorePaths is null)
		{
			await GetAvailablePathsAsync();

			if (availablePaths is not null)
			{
				// Listed paths are copied, so the inbox removal below leaves availablePaths
				// intact.
				var paths = availablePaths.Select(t => (t.Path, t.Delimiter)).ToList();
				availableIgnorePaths = [];


				if (namespaces?.OtherUserNamespaces?.Length > 0)
				{
					foreach (var ns in namespaces.OtherUserNamespaces)
					{
						availableIgnorePaths.Add((ns.Prefix, ns.Delimiter));
					}
				}

				if (namespaces?.SharedNamespaces?.Length > 0)
				{
					foreach (var ns in namespaces.SharedNamespaces)
					{
						availableIgnorePaths.Add((ns.Prefix, ns.Delimiter));
					}
				}

				if (paths != null && paths.Count > 0)
				{
					inbox = "Inbox";

					// The inbox is hidden only when exactly one entry matches the plain or
					// prefixed name; entries equal to the final inbox value are then removed. With
					// two or more matches, all are kept.
					var inboxCount = paths.Count(p => p.Path.Equals(inbox, StringComparison.OrdinalIgnoreCase));
					if (namespaces?.PersonalNamespace is not null)
					{
						if (!string.IsNullOrEmpty(namespaces.PersonalNamespace.Prefix))
						{
							inbox = string.Concat(namespaces.PersonalNamespace.Prefix, namespaces.PersonalNamespace.Delimiter, inbox);

							inboxCount += paths.Count(p => p.Path.Equals(inbox, StringComparison.OrdinalIgnoreCase));
						}
					}

					if (inboxCount == 1)
					{
						paths.RemoveAll(p => inbox.Equals(p.Path, StringComparison.OrdinalIgnoreCase));
					}

					availableIgnorePaths.AddRange(paths.Select(t => (t.Path, t.Delimiter)));
				}
			}
		}

		var ignore = availableIgnorePaths?.ToList() ?? [];

		// Paths already ignored drop out of the choices by exact case, except keep. A namespace
		// prefix takes everything beneath it; other paths take their delimiter-separated
		// descendants only when they include subfolders.
		foreach (var (ignorePath, includeSubfolders) in IgnoredPaths)
		{
			if (ignorePath != keep)
			{
				ignore.RemoveAll(ap => ap.Path == ignorePath);

				if (availableNamespaces?.Contains(ignorePath) is true)
				{
					ignore.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(ignorePath, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > ignorePath.Length);
				}
				else if (includeSubfolders)
				{
					ignore.RemoveAll(ap => ap.Path != keep && ap.Path.StartsWith(ignorePath, StringComparison.OrdinalIgnoreCase) && ap.Path.Length > ignorePath.Length + 1 && ap.Path[ignorePath.Length] == ap.Delimiter);
				}
			}
		}

		return ignore.Select(p => p.Path);
	}

	/// <summary>
	/// Checks if new delegated account path is valid.
	/// </summary>
	/// <param name="newPath">New path.</param>
	/// <param name="oldPath">Old path.</param>
	/// <returns><see langword="true"/> if path is valid.</returns>
	public async Task<bool> CheckIfNewDelegatedAccountPathIsValidAsync(string newPath, string? oldPath = null)
	{
		// Checks run in a fixed order and stop at the first error or declined prompt.
		if (string.IsNullOrWhiteSpace(newPath))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_EmptyPathError);
			return false;
		}

		// Without the cache from GetAvailableCustomPathsAsync, or with an empty listing, any
		// non-blank path is accepted.
		if (availableSubaccountPaths is null || availableSubaccountPaths.Count == 0)
		{
			return true;
		}

		// A duplicate in either list is rejected, compared ignoring case. Passing the entry's own
		// old path lets an unchanged edit through.
		if (newPath != oldPath && DelegatedAccountPaths.Any(sap => newPath.Equals(sap.Path, StringComparison.OrdinalIgnoreCase)))
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.Subaccounts_PathWasAlreadyAddedError, newPath));
			return false;
		}

		if (newPath != oldPath && PublicFolderPaths.Any(sap => newPath.Equals(sap.Path, StringComparison.OrdinalIgnoreCase)))
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.PublicFolders_PathWasAlreadyAddedError, newPath));
			return false;
		}

		// When the listing uses a single delimiter, a path ending in it is rejected unless it is
		// an other-users or shared namespace prefix.
		var delimiters = availableSubaccountPaths.GroupBy(ap => ap.Delimiter).Select(g => g.Key).ToList();
		if (delimiters.Count == 1 && newPath.EndsWith(delimiters[0]) && availableNamespaces?.Contains(newPath) is not true)
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_PathEndsWithDelimiterError);
			return false;
		}

		// Both the literal "Inbox" and the inbox field, which may carry the personal prefix, are
		// refused.
		if (newPath.Equals("Inbox", StringComparison.OrdinalIgnoreCase) || newPath.Equals(inbox, StringComparison.OrdinalIgnoreCase))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.DelegatedAccounts_InboxPathError);
			return false;
		}

		(string path, var listedDelimiter) = availableSubaccountPaths.FirstOrDefault(ap => ap.Path.Equals(newPath, StringComparison.OrdinalIgnoreCase));

		// For an unlisted newPath, FirstOrDefault gives the default tuple: path is null and
		// listedDelimiter is '\0'. Overlap with a public folder, as a parent or child split by
		// that delimiter, is a hard error.
		string? parentPath = PublicFolderPaths.FirstOrDefault(sap => newPath.StartsWith(sap.Path, StringComparison.OrdinalIgnoreCase) && newPath.Length > sap.Path.Length + 1 && newPath[sap.Path.Length] == listedDelimiter).Path;

		if (parentPath is not null)
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.PublicFolders_ParentPathAlreadyExistsError, parentPath, newPath));
			return false;
		}

		string? childPath = PublicFolderPaths.FirstOrDefault(sap => sap.Path.StartsWith(newPath, StringComparison.OrdinalIgnoreCase) && sap.Path.Length > newPath.Length + 1 && sap.Path[newPath.Length] == listedDelimiter).Path;
		if (childPath is not null)
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.PublicFolders_ChildPathAlreadyExistsError, newPath, childPath));
			return false;
		}

		// An unlisted path needs confirmation as a custom path.
		if (path is null && !await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.Subaccounts_UseCustomPathConfirm, newPath), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
		{
			return false;
		}

		// Rejects a path that ends with the delimiter straight after a listed parent, e.g. "Other
		// Users/user1/" when "Other Users/user1" is listed with '/'.
		if (availableSubaccountPaths.Any(ap => newPath.Length > ap.Path.Length && newPath.StartsWith(ap.Path, StringComparison.OrdinalIgnoreCase) && newPath[ap.Path.Length] == ap.Delimiter && newPath.EndsWith(ap.Delimiter)))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_PathEndsWithDelimiterError);
			return false;
		}

		// Overlap with another delegated account is allowed after confirmation. A parent is looked
		// for first, and a child only when there is no parent.
		string? parent = DelegatedAccountPaths.FirstOrDefault(sap => newPath.StartsWith(sap.Path, StringComparison.OrdinalIgnoreCase) && newPath.Length > sap.Path.Length + 1 && newPath[sap.Path.Length] == listedDelimiter).Path;

		if (parent is not null)
		{
			if (!await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.DelegatedAccounts_ParentPathAlreadyExistsConfirm, parent, newPath), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
			{
				return false;
			}
		}
		else
		{
			var match = DelegatedAccountPaths.FirstOrDefault(sap => sap.Path.StartsWith(newPath, StringComparison.OrdinalIgnoreCase) && sap.Path.Length > newPath.Length + 1 && sap.Path[newPath.Length] == listedDelimiter);

			if (match.Path is not null)
			{
				if (!await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.DelegatedAccounts_ChildPathAlreadyExistsConfirm, newPath, match.Path), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Checks if new public folder path is valid.
	/// </summary>
	/// <param name="newPath">New path.</param>
	/// <param name="oldPath">Old path.</param>
	/// <returns><see langword="true"/> if path is valid.</returns>
	public async Task<bool> CheckIfNewPublicFolderPathIsValidAsync(string newPath, string? oldPath = null)
	{
		// Same sequence as the delegated account check with the two lists swapped: delegated
		// account overlaps are errors, and public folder overlaps need confirmation.
		if (string.IsNullOrWhiteSpace(newPath))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_EmptyPathError);
			return false;
		}

		if (availableSubaccountPaths is null || availableSubaccountPaths.Count == 0)
		{
			return true;
		}

		if (newPath != oldPath && PublicFolderPaths.Any(sap => newPath.Equals(sap.Path, StringComparison.OrdinalIgnoreCase)))
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.Subaccounts_PathWasAlreadyAddedError, newPath));
			return false;
		}

		if (newPath != oldPath && DelegatedAccountPaths.Any(sap => newPath.Equals(sap.Path, StringComparison.OrdinalIgnoreCase)))
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.DelegatedAccounts_PathWasAlreadyAddedError, newPath));
			return false;
		}

		var delimiters = availableSubaccountPaths.GroupBy(ap => ap.Delimiter).Select(g => g.Key).ToList();
		if (delimiters.Count == 1 && newPath.EndsWith(delimiters[0]) && availableNamespaces?.Contains(newPath) is not true)
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_PathEndsWithDelimiterError);
			return false;
		}

		if (newPath.Equals("Inbox", StringComparison.OrdinalIgnoreCase) || newPath.Equals(inbox, StringComparison.OrdinalIgnoreCase))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.PublicFolders_InboxPathError);
			return false;
		}

		(string path, char delimiter) = availableSubaccountPaths.FirstOrDefault(ap => ap.Path.Equals(newPath, StringComparison.OrdinalIgnoreCase));

		// The delimiter of the listed path drives the parent and child tests; for an unlisted path
		// it is '\0'.
		string? parentPath = DelegatedAccountPaths.FirstOrDefault(sap => newPath.StartsWith(sap.Path, StringComparison.OrdinalIgnoreCase) && newPath.Length > sap.Path.Length + 1 && newPath[sap.Path.Length] == delimiter).Path;
		if (parentPath is not null)
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.DelegatedAccounts_ParentPathAlreadyExistsError, parentPath, newPath));
			return false;
		}

		string? childPath = DelegatedAccountPaths.FirstOrDefault(sap => sap.Path.StartsWith(newPath, StringComparison.OrdinalIgnoreCase) && sap.Path.Length > newPath.Length + 1 && sap.Path[newPath.Length] == delimiter).Path;
		if (childPath is not null)
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.DelegatedAccounts_ChildPathAlreadyExistsError, newPath, childPath));
			return false;
		}

		if (path is null && !await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.Subaccounts_UseCustomPathConfirm, newPath), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
		{
			return false;
		}

		if (availableSubaccountPaths.Any(ap => newPath.Length > ap.Path.Length && newPath.StartsWith(ap.Path, StringComparison.OrdinalIgnoreCase) && newPath[ap.Path.Length] == ap.Delimiter && newPath.EndsWith(ap.Delimiter)))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.Subaccounts_PathEndsWithDelimiterError);
			return false;
		}

		string? parent = PublicFolderPaths.FirstOrDefault(sap => newPath.StartsWith(sap.Path, StringComparison.OrdinalIgnoreCase) && newPath.Length > sap.Path.Length + 1 && newPath[sap.Path.Length] == delimiter).Path;

		if (parent is not null)
		{
			if (!await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.PublicFolders_ParentPathAlreadyExistsConfirm, parent, newPath), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
			{
				return false;
			}
		}
		else
		{
			var match = PublicFolderPaths.FirstOrDefault(sap => sap.Path.StartsWith(newPath, StringComparison.OrdinalIgnoreCase) && sap.Path.Length > newPath.Length + 1 && sap.Path[newPath.Length] == delimiter);

			if (match.Path is not null)
			{
				if (!await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.PublicFolders_ChildPathAlreadyExistsConfirm, newPath, match.Path), Protocols.Imap.Resources.UI.Subaccount_CustomPathTitle))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Checks if new ignore path is valid.
	/// </summary>
	/// <param name="newPath">New path.</param>
	/// <param name="includeSubfolders"><see langword="true"/> if subfolders are to be ignored.</param>
	/// <param name="oldPath">Old path.</param>
	/// <returns><see langword="true"/> if path is valid.</returns>
	public async Task<(bool Ok, bool IncludeSubfolders)> CheckIfNewIgnorePathIsValidAsync(string newPath, bool includeSubfolders, string? oldPath = null)
	{
		// The result carries the includeSubfolders flag as well, because some confirmations below
		// switch it on and the caller gets the changed value.
		if (string.IsNullOrWhiteSpace(newPath))
		{
			await ShowErrorAsync(Protocols.Imap.Resources.UI.IgnorePaths_EmptyPathError);
			return (false, includeSubfolders);
		}

		// Without the cache from GetAvailableIgnorePathsAsync, or with an empty listing, any
		// non-blank path passes with the flag unchanged.
		if (availableIgnorePaths is null || availableIgnorePaths.Count == 0)
		{
			return (true, includeSubfolders);
		}

		if (newPath != oldPath && IgnoredPaths.Any(sap => newPath.Equals(sap.Path, StringComparison.OrdinalIgnoreCase)))
		{
			await ShowErrorAsync(string.Format(Protocols.Imap.Resources.UI.IgnorePaths_PathWasAlreadyAddedError, newPath));
			return (false, includeSubfolders);
		}

		// A namespace prefix can only be ignored with its subfolders; confirming the warning
		// forces the flag on.
		if (!includeSubfolders && availableNamespaces?.Contains(newPath) is true)
		{
			if (!await ShowWarningAsync(Protocols.Imap.Resources.UI.IgnorePaths_NamespaceIncludeSubfoldersConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
			{
				return (false, includeSubfolders);
			}

			includeSubfolders = true;
		}

		// A path ending in the single listing delimiter, other than a namespace prefix, is
		// confirmed as is when subfolders are included. Otherwise a warning must be confirmed, and
		// subfolders are switched on.
		var delimiters = availableIgnorePaths.GroupBy(ap => ap.Delimiter).Select(g => g.Key).ToList();
		if (delimiters.Count == 1 && newPath.EndsWith(delimiters[0]) && availableNamespaces?.Contains(newPath) is not true)
		{
			if (includeSubfolders)
			{
				if (!await ShowPromptAsync(Protocols.Imap.Resources.UI.IgnorePaths_PathEndsWithDelimiterConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
				{
					return (false, includeSubfolders);
				}
			}
			else
			{
				if (!await ShowWarningAsync(Protocols.Imap.Resources.UI.IgnorePaths_PathEndsWithDelimiterIncludeSubfoldersConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
				{
					return (false, includeSubfolders);
				}

				includeSubfolders = true;
			}
		}

		// Ignoring the inbox is allowed, unlike for accounts and folders, but needs confirmation.
		if (newPath.Equals(inbox, StringComparison.OrdinalIgnoreCase))
		{
			if (!await ShowPromptAsync(Protocols.Imap.Resources.UI.IgnorePaths_InboxPathConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
			{
				return (false, includeSubfolders);
			}
		}

		(string path, char listedDilimiter) = availableIgnorePaths.FirstOrDefault(ap => ap.Path.Equals(newPath, StringComparison.OrdinalIgnoreCase));

		// This per-parent test runs only when the listing has several delimiters or the path does
		// not end with the single one.
		if (delimiters.Count != 1 || !newPath.EndsWith(delimiters[0]))
		{
			if (availableIgnorePaths.Any(ap => newPath.Length > ap.Path.Length && newPath.StartsWith(ap.Path, StringComparison.OrdinalIgnoreCase) && newPath[ap.Path.Length] == ap.Delimiter && newPath.EndsWith(ap.Delimiter)))
			{
				if (includeSubfolders)
				{
					if (!await ShowPromptAsync(Protocols.Imap.Resources.UI.IgnorePaths_PathEndsWithDelimiterConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
					{
						return (false, includeSubfolders);
					}
				}
				else
				{
					if (!await ShowWarningAsync(Protocols.Imap.Resources.UI.IgnorePaths_PathEndsWithDelimiterIncludeSubfoldersConfirm, Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
					{
						return (false, includeSubfolders);
					}

					includeSubfolders = true;
				}
			}
		}

		// An existing wildcard ignore that is a delimiter-separated parent needs confirmation.
		// Otherwise, when subfolders are included, an existing ignored child needs confirmation;
		// listedDilimiter is '\0' for unlisted paths.
		var parent = IgnoredPaths.FirstOrDefault(ip => newPath.StartsWith(ip.Path, StringComparison.OrdinalIgnoreCase) && newPath.Length > ip.Path.Length + 1 && newPath[ip.Path.Length] == listedDilimiter);

		if (parent?.Path is not null && parent.Wildcard)
		{
			if (!await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.IgnorePaths_ParentPathAlreadyExistsConfirm, parent.Path, newPath), Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
			{
				return (false, includeSubfolders);
			}
		}
		else if (includeSubfolders)
		{
			string? child = IgnoredPaths.FirstOrDefault(ip => ip.Path.StartsWith(newPath, StringComparison.OrdinalIgnoreCase) && ip.Path.Length > newPath.Length + 1 && ip.Path[newPath.Length] == listedDilimiter)?.Path;
			if (child is not null && !await ShowPromptAsync(string.Format(Protocols.Imap.Resources.UI.IgnorePaths_ChildPathAlreadyExistsConfirm, newPath, child), Protocols.Imap.Resources.UI.IgnorePaths_IgnorePathTitle))
			{
				return (false, includeSubfolders);
			}
		}

		return (true, includeSubfolders);
	}
}
