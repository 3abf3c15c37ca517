/*
 * Reads mail account records from a SQLite database into a tree of MailAppAccountData objects.
 * TryCreate looks up an account's type identifier through MailAppAccountTypeUtils, recurses into
 * rows whose zparentaccount points at it, and keeps the account when its type is recognised or at
 * least one child survives. createAccountData fills the fields first from the zaccount row, then
 * from key/value rows in zaccountproperty whose values are decoded as Foundation objects. An
 * "accountdelegate" dictionary found among those rows is applied afterwards, so its values
 * overwrite earlier ones, and aliases equal to the final email address are dropped last.
 */
namespace RenriVel.Import.MailApp;

using RenriVel.Accounts;
using RenriVel.Mail;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One account's settings plus the child accounts that survived their own TryCreate; nullable
/// members stay null when no source supplied a value.
/// </summary>
public class MailAppAccountData
{
	/// <summary>
	/// Filled only through SubaccountsData by TryCreate, after the children have been built
	/// recursively.
	/// </summary>
	private List<MailAppAccountData> subaccounts = new List<MailAppAccountData>();

	public string AccountName { get; set; } = string.Empty;
	public string UserDisplayName { get; set; } = string.Empty;
	public string UserName { get; set; } = string.Empty;
	public string Id { get; set; } = string.Empty;
	public string EmailId { get; set; }
	public ushort? Port { get; set; }
	public string Password { get; set; }
	public bool? RememberPassword { get; set; }
	public bool? UseSSL { get; set; }
	public bool? AllowAnonymous { get; set; }
	public string ServerName { get; set; }
	public string SendingAccountId { get; set; }
	public MailAddress[] Aliases { get; set; }
	public CredentialsModelTypes CredentialsModel { get; set; }

	public List<MailAppAccountData> SubaccountsData => this.subaccounts;

	public MailAppAccountType AccountType { get; set; } = MailAppAccountType.Unknown;
	/// <summary>
	/// Set only by ProcessAccountDelegate from its smtp keys; otherwise these stay null.
	/// </summary>
	public string OutgoingServer { get; private set; }
	public int? OutgoingPort { get; private set; }
	public static bool? OutgoingSSL { get; private set; }

	/// <summary>
	/// Attempts to extract account data from the provided database connection and Pk value.
	/// </summary>
	/// <param name="connection">The database connection.</param>
	/// <param name="pk">The primary key of the account to extract the data for.</param>
	/// <returns>The account data, or null when neither the account nor any of its subaccounts is of a supported type.</returns>
	public static MailAppAccountData? TryCreate(SqliteConnection connection, int pk)
	{
		// Stays Unknown when the query finds no row or a non-string value, because the null from
		// the cast matches no listed identifier.
		MailAppAccountType parentAccountType = MailAppAccountType.Unknown;

		using (SqliteCommand cmd = new SqliteCommand($"SELECT zaccounttype.zidentifier FROM zaccount INNER JOIN zaccounttype ON zaccount.zaccounttype=zaccounttype.z_pk WHERE zaccount.z_pk = @pk", connection))
		{
			cmd.Parameters.AddWithValue("@pk", pk);

			parentAccountType = MailAppAccountTypeUtils.AccountTypeStringToAccountType(cmd.ExecuteScalar() as string);
		}

		// All child keys are collected before any recursion, so each recursive call runs its
		// commands after this reader has been disposed.
		List<int> pks = new List<int>();

		using (SqliteCommand cmd = new SqliteCommand($"SELECT z_pk FROM zaccount WHERE zparentaccount = @parent_id", connection))
		{
			cmd.Parameters.AddWithValue("@parent_id", pk);

			using (SqliteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					pks.Add(reader.GetInt32(0));
				}
			}
		}

		List<MailAppAccountData> subaccounts = new List<MailAppAccountData>();

		// Children that return null are dropped; for example an Unknown parent with one IMAP child
		// still yields a parent holding that single subaccount.
		foreach (int ipk in pks)
		{
			MailAppAccountData? childData = TryCreate(connection, ipk);

			if (childData is not null)
			{
				subaccounts.Add(childData);
			}
		}

		//	No subaccounts and no supported root account type? Discard it.
		if (subaccounts.Count == 0 && parentAccountType == MailAppAccountType.Unknown)
		{
			return null;
		}

		// AccountType is assigned after creation, replacing the Unknown default with the type
		// found by the first query.
		MailAppAccountData accountData = createAccountData(connection, pk);

		accountData.SubaccountsData.AddRange(subaccounts);
		accountData.AccountType = parentAccountType;

		return accountData;
	}

	private static MailAppAccountData createAccountData(SqliteConnection connection, int pk)
	{
		MailAppAccountData accountData = new MailAppAccountData();
		
		// z_pk identifies one row; if none matches, Id, AccountName and UserName keep their empty
		// defaults.
		using (SqliteCommand cmd = new SqliteCommand("SELECT \r\n\t\t\t\tzactive, zidentifier, zaccountdescription, zusername, zauthenticationtype\r\n\t\t\t\tFROM zaccount WHERE z_pk = @parent_id", connection))
		{
			cmd.Parameters.AddWithValue("@parent_id", pk);

			using (SqliteDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.KeyInfo))
			{
				while (reader.Read())
				{
					accountData.Id = reader.GetString(1);
					accountData.AccountName = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
					accountData.UserName = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);
					// Only the exact value "parent" maps to UseBindingAccount (the parent's credentials);
					// a NULL or any other value, including a different case, gives UseAccountDefaults.
					accountData.CredentialsModel = reader.IsDBNull(4) || reader.GetString(4) != "parent" ? CredentialsModelTypes.UseAccountDefaults : CredentialsModelTypes.UseBindingAccount;
				}
			}
		}

		Foundation.NSDictionary? accountDelegate = null;

		using (SqliteCommand cmd = new SqliteCommand($"SELECT zkey, zvalue FROM zaccountproperty WHERE zowner = @parent_id", connection))
		{
			cmd.Parameters.AddWithValue("@parent_id", pk);

			using (SqliteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
				{
					// Keys are lower-cased, so property names match case-insensitively; keys not
					// listed below are ignored.
					string parameter = reader.GetString(0).ToLower();

					switch (parameter)
					{
						case "accountdelegate":
							accountDelegate = reader.GetNSObject<Foundation.NSDictionary>(1);
							break;

							case "identityemailaddress":
							// A null result from GetNSObject leaves EmailId null rather than
							// empty.
							accountData.EmailId = reader.GetNSObject<Foundation.NSString>(1)?.ToString();
							break;

						case "username":
							// Overrides the zusername column value when present, falling back to
							// an empty string instead of null.
							accountData.UserName = reader.GetNSObject<Foundation.NSString>(1)?.ToString() ?? string.Empty;
							break;

						case "hostname":
						case "servername":
						case "ewsexternalurl":
							// Three keys share ServerName, so whichever of these rows is read last
							// wins; the same holds for the two port keys and the two SSL keys.
							accountData.ServerName = reader.GetNSObject<Foundation.NSString>(1)?.ToString();
							break;

						case "sendingaccountidentifier":
							accountData.SendingAccountId = reader.GetNSObject<Foundation.NSString>(1)?.ToString();
							break;

						case "sslenabled":
						case "usessl":
							Foundation.NSNumber? usingSSl = reader.GetNSObject<Foundation.NSNumber>(1);
							// A missing number leaves any value set by an earlier row untouched
							// instead of clearing it.
							if (usingSSl is null)
							{
								break;
							}

							accountData.UseSSL = usingSSl.BoolValue;
							break;

						case "serverport":
							Foundation.NSNumber? serverPort = reader.GetNSObject<Foundation.NSNumber>(1);
							if (serverPort is null)
							{
								break;
							}

							accountData.Port = serverPort.UInt16Value;
							break;

						case "portnumber":
							Foundation.NSNumber? portNumber = reader.GetNSObject<Foundation.NSNumber>(1);
							if (portNumber is null)
							{
								break;
							}

							accountData.Port = portNumber.UInt16Value;
							break;

						case "allowsinsecureauthentication":
							Foundation.NSNumber? allowInsecure = reader.GetNSObject<Foundation.NSNumber>(1);
							if (allowInsecure is null)
							{
								break;
							}

							accountData.AllowAnonymous = allowInsecure.BoolValue;
							break;

						// GetAliases replaces Aliases wholesale, so if several alias rows exist
						// only the last one read counts.
						case "emailaliases":
							Foundation.NSArray? array = reader.GetNSObject<Foundation.NSArray>(1);
							if (array != null)
							{
								GetAliases(accountData, array);
							}

							break;
					}
				}
			}
		}

		//	Data inside the account delegate takes precedence.
		if (accountDelegate is not null)
		{
			ProcessAccountDelegate(accountData, accountDelegate);
		}

		if (accountData.Aliases != null)
		{
			// Runs after the delegate so it compares against the final EmailId, ignoring case;
			// with EmailId null nothing matches and all aliases are kept. Example: aliases a@x and
			// B@x with EmailId b@x leave only a@x.
			accountData.Aliases = accountData.Aliases.Where(a => a.Address.Equals(accountData.EmailId, StringComparison.InvariantCultureIgnoreCase) == false).ToArray();
		}

		return accountData;
	}

	/// <summary>
	/// Expects an array of dictionaries, each with a DisplayName and an EmailAddresses array of
	/// dictionaries holding EmailAddress; other item types are skipped. An empty array still yields
	/// an empty, non-null Aliases array.
	/// </summary>
	private static void GetAliases(MailAppAccountData accountData, Foundation.NSArray array)
	{
		List<MailAddress> addresses = new List<MailAddress>();

		for (nuint i = 0; i < array.Count; i++)
		{
			Foundation.NSObject item = array.GetItem<Foundation.NSObject>(i);

			if (item is Foundation.NSDictionary dict)
			{
				Foundation.NSObject? displayName = dict["DisplayName"];
				// A missing or non-numeric IsPrimary counts as false.
				bool isPrimary = (dict["IsPrimary"] as Foundation.NSNumber)?.BoolValue ?? false;

				// The first entry with a name sets UserDisplayName, and any later primary entry
				// overwrites it; a non-primary entry never replaces an existing name.
				if (displayName != null && (string.IsNullOrEmpty(accountData.UserDisplayName) || isPrimary))
				{
					accountData.UserDisplayName = displayName.ToString();
				}

				if (dict["EmailAddresses"] is Foundation.NSArray emailAddresses)
				{
					for (nuint x = 0; x < emailAddresses.Count; x++)
					{
						Foundation.NSObject emailItem = emailAddresses.GetItem<Foundation.NSObject>(x);

						if (emailItem is Foundation.NSDictionary emailDict)
						{
							if (emailDict["EmailAddress"] is Foundation.NSString emailString)
							{
								// Each address takes the display name of its own entry, or null
								// when that entry has none.
								MailAddress mailAddress = MailAddress.Create(displayName != null ? displayName.ToString() : null, emailString.ToString());
								addresses.Add(mailAddress);
							}
						}
					}
				}
			}
		}

		accountData.Aliases = addresses.ToArray();
	}

	/// <summary>
	/// Reads only the dictionary nested under the mobileme key and then its Mail data-class key;
	/// anything else in the delegate is ignored. Keys here match case-sensitively, unlike the
	/// property keys.
	/// </summary>
	private static void ProcessAccountDelegate(MailAppAccountData data, Foundation.NSDictionary dict)
	{
		if (dict["com.apple.mobileme"] is Foundation.NSDictionary mobileme)
		{
			if (mobileme["com.apple.Dataclass.Mail"] is Foundation.NSDictionary mail)
			{
				foreach (System.Collections.Generic.KeyValuePair<Foundation.NSObject, Foundation.NSObject> kv in mail)
				{
					string key = kv.Key.ToString();
					Foundation.NSObject value = kv.Value;

					switch (key)
					{
						case "EmailAddress":
							data.EmailId = kv.Value.ToString();
							break;

						case "Username":
							data.UserName = value.ToString();
							break;

						case "FullUserName":
							data.UserDisplayName = value.ToString();
							break;

						case "imapHostname":
							data.ServerName = value.ToString();
							break;

						case "imapPort":
							// Unlike the property path, a value that is not a number sets the port
							// to null, clearing an earlier value.
							data.Port = (value as Foundation.NSNumber)?.UInt16Value;
							break;

						case "imapRequiresSSL":
							data.UseSSL = (value as Foundation.NSNumber)?.BoolValue;
							break;

						case "smtpHostname":
							data.OutgoingServer = value.ToString();
							break;

						case "smtpPort":
							data.OutgoingPort = (value as Foundation.NSNumber)?.UInt16Value;
							break;

						case "smtpRequiresSSL":
							OutgoingSSL = (value as Foundation.NSNumber)?.BoolValue;
							break;
					}
				}
			}
		}
	}
}

/// <summary>
/// Maps account type identifier strings read from the database to MailAppAccountType values.
/// </summary>
internal class MailAppAccountTypeUtils
{
	/// <summary>
	/// A type may list several identifiers, such as a current and a legacy form; any of them maps
	/// to the same type.
	/// </summary>
	public static Dictionary<MailAppAccountType, string[]> SupportedAccountTypes = new Dictionary<MailAppAccountType, string[]>()
	{
		{ MailAppAccountType.Local, new[] { "com.apple.account.OnMyDevice" } },
		{ MailAppAccountType.Exchange, new[] { "com.apple.account.Exchange" } },
		{ MailAppAccountType.Hotmail, new[] { "com.apple.account.Hotmail" } },
		{ MailAppAccountType.Gmail, new[] { "com.apple.account.Google" } },
		{ MailAppAccountType.IMAP, new[] { "com.apple.account.IMAPMail", "com.apple.account.IMAP" } },
		{ MailAppAccountType.POP, new[] { "com.apple.account.POP" } },
		{ MailAppAccountType.SMTP, new[] { "com.apple.account.SMTP" } },
		{ MailAppAccountType.CalDAV, new[] { "com.apple.account.CalDAV", "com.apple.account.CalDAVLegacy" } },
		{ MailAppAccountType.CardDAV, new[] { "com.apple.account.CardDAV", "com.apple.account.CardDAVLegacy" } }
	};

	public static bool IsSupportedAccountType(string accountType)
	{
		return AccountTypeStringToAccountType(accountType) != MailAppAccountType.Unknown;
	}

	/// <summary>
	/// Scans the types in turn and returns the first whose list contains the exact string; null or
	/// an unlisted string gives Unknown. Because the comparer is case-sensitive, an identifier
	/// listed for IMAP maps to IMAP, while the same text in lower case maps to Unknown.
	/// </summary>
	public static MailAppAccountType AccountTypeStringToAccountType(string? accountType)
	{
		foreach (KeyValuePair<MailAppAccountType, string[]> kv in SupportedAccountTypes)
		{
			if (kv.Value.Contains(accountType, StringComparer.InvariantCulture))
			{
				return kv.Key;
			}
		}

		return MailAppAccountType.Unknown;
	}
}
