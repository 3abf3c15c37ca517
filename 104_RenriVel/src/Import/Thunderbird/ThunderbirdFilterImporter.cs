/*
 * Reads the filter file into Filter records, then turns each one into a UIRule and registers it
 * with the mail filter manager. Invocation comes from the type bits, conditions come from the
 * regex terms, and actions come in file order. Move and copy targets are translated through the
 * account id map. Reading is lazy, so the file is opened only when Import starts enumerating.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using RenriVel.Filters.UserRules;
using RenriVel.Storage.Rule;

namespace RenriVel.Import.Thunderbird
{
	/// <summary>
	/// Imports the message filters of a Thunderbird msgFilterRules.dat file as user rules. Each
	/// filter starts with its name line and is followed by enabled, type, action/actionValue and
	/// condition lines; conditions and actions with no counterpart here are left out, so the
	/// rule is still created with what was recognised.
	/// </summary>
	internal class ThunderbirdFilterImporter : Importer
	{
		/// <summary>
		/// Matches key="value" lines. The greedy group runs to the last quote on the line, so an
		/// escaped quote inside the value stays in the value. Lines that do not match are skipped.
		/// </summary>
		private static readonly Regex LineRegex = new Regex("^(\\w+)=\"(.*)\"$", RegexOptions.Compiled);
		/// <summary>
		/// Each match is one "AND|OR (attribute,operator,value)" term. The value is either a quoted
		/// string with backslash escapes or the shortest text up to ")". The lookahead makes a term
		/// end only before the next " AND (" or " OR (" or at the end. For example, "AND
		/// (subject,contains,Invoice) OR (from,is,a@b)" gives two matches.
		/// </summary>
		private static readonly Regex TermRegex = new Regex("(AND|OR) \\((.*?),(.*?),(\"(?:[^\"\\\\]|\\\\.)*\"|.*?)\\)(?= (?:AND|OR) \\(|$)", RegexOptions.Compiled);

		private readonly string file;
		private readonly IDictionary<string, string> accountIdMap;

		/// <param name="accountIdMap">The Thunderbird account URIs (e.g. "imap://user@host/") and the configuration ids they were imported as.</param>
		public ThunderbirdFilterImporter(string file, IDictionary<string, string> accountIdMap)
		{
			this.file = file;
			this.accountIdMap = accountIdMap;
		}

		private sealed class Filter
		{
			public string Name;
			public bool Enabled = true;
			/// <summary>
			/// With these defaults, a filter that has no enabled or type line becomes an active
			/// rule that runs on incoming mail.
			/// </summary>
			public int Type = 1;
			public string Condition;
			/// <summary>
			/// Each entry is an action and its value, and actionValue fills in the most recent
			/// action.
			/// </summary>
			public readonly List<(string Action, string Value)> Actions = new List<(string, string)>();
		}

		public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
		{
			foreach (var filter in ReadFilters())
			{
				// Cancellation is checked before each filter, and rules created for earlier
				// filters stay.
				cancellationToken.ThrowIfCancellationRequested();

				// For example, type 17 (1+16) gives OnReceive because bit 1 is tested first, 80
				// (16+64) gives OnSend, and 16 alone gives Manual.
				var uiRule = new UIRule();
				uiRule.active = filter.Enabled;
				// Type bits: 1 incoming mail, 16 run manually, 64 after sending.
				uiRule.invocation = (filter.Type & 1) != 0 ? RuleInvocation.OnReceive
					: (filter.Type & 64) != 0 ? RuleInvocation.OnSend
					: RuleInvocation.Manual;

				FillConditions(uiRule, filter.Condition);
				foreach (var (action, value) in filter.Actions)
					FillAction(uiRule, action, value);

				// The rule is saved as Sieve code and as the serialized UIRule, and it applies to
				// all accounts.
				Program.MailFilterManager.UserRules.CreateRule(
					filter.Name,
					filter.Enabled,
					uiRule.invocation,
					uiRule.ToSieve(RenriVel.Accounts.Rules.SieveConversionOptions.EmExtensions),
					RuleScope.AllAccounts,
					null,
					RuleType.Composed,
					uiRule.Serialize(),
					UIRule.SieveCodeVersion);
			}
		}

		private IEnumerable<Filter> ReadFilters()
		{
			Filter current = null;
			foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
			{
				var match = LineRegex.Match(line.Trim());
				if (!match.Success)
					continue;

				string key = match.Groups[1].Value;
				string value = Unescape(match.Groups[2].Value);
				// A name line closes the filter before it and starts a new one.
				if (key == "name")
				{
					if (current != null)
						yield return current;
					current = new Filter { Name = value };
					continue;
				}

				// Lines that come before the first name line belong to no filter and are ignored.
				if (current == null)
					continue;

				switch (key)
				{
					case "enabled":
						current.Enabled = value == "yes";
						break;
					case "type":
						// An unparsable type leaves 0, which makes the rule Manual.
						int.TryParse(value, out current.Type);
						break;
					case "condition":
						current.Condition = value;
						break;
					case "action":
						current.Actions.Add((value, null));
						break;
					case "actionValue":
						// An actionValue with no action before it is dropped.
						if (current.Actions.Count > 0)
							current.Actions[current.Actions.Count - 1] = (current.Actions[current.Actions.Count - 1].Action, value);
						break;
				}
			}

			if (current != null)
				yield return current;
		}

		private static string Unescape(string value) => value.Replace("\\\"", "\"").Replace("\\\\", "\\");

		/// <summary>
		/// Builds a new array each time and treats null as empty.
		/// </summary>
		private static string[] Append(string[] values, string value) => (values ?? Array.Empty<string>()).Append(value).ToArray();

		/// <summary>"ALL" matches every message; otherwise each "AND|OR (attribute,operator,value)" term is read.</summary>
		private static void FillConditions(UIRule rule, string condition)
		{
			// A null, empty or "ALL" condition leaves the rule without conditions.
			if (string.IsNullOrEmpty(condition) || condition.Trim() == "ALL")
				return;

			foreach (Match term in TermRegex.Matches(condition.Trim()))
			{
				// A single OR term makes the whole rule match any condition, even when other terms
				// are joined by AND.
				if (term.Groups[1].Value == "OR")
					rule.matchAnyConditions = true;

				string attribute = term.Groups[2].Value.Trim().ToLowerInvariant();
				string op = term.Groups[3].Value.Trim().ToLowerInvariant();
				string value = term.Groups[4].Value;
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
					value = value.Substring(1, value.Length - 2);

				// Only these two operators negate. Any other operator, such as "begins with", is
				// added as a positive word or address.
				bool negated = op == "doesn't contain" || op == "isn't";
				switch (attribute)
				{
					case "subject" when negated:
						rule.unlessWordsInSubject = true;
						rule.unlessWordsInSubjectData = Append(rule.unlessWordsInSubjectData, value);
						break;
					case "subject":
						rule.wordsInSubject = true;
						rule.wordsInSubjectData = Append(rule.wordsInSubjectData, value);
						break;
					case "body" when negated:
						rule.unlessWordsInBody = true;
						rule.unlessWordsInBodyData = Append(rule.unlessWordsInBodyData, value);
						break;
					case "body":
						rule.wordsInBody = true;
						rule.wordsInBodyData = Append(rule.wordsInBodyData, value);
						break;
					case "from" when negated:
						rule.unlessFromPeople = true;
						rule.unlessFromPeopleData = Append(rule.unlessFromPeopleData, value);
						break;
					case "from":
						rule.fromPeople = true;
						rule.fromPeopleData = Append(rule.fromPeopleData, value);
						break;
					// Negated to, cc and "to or cc" terms, like unknown attributes, are left out.
					case "to" when !negated:
						rule.toPeople = true;
						rule.toPeopleData = Append(rule.toPeopleData, value);
						break;
					case "cc" when !negated:
						rule.ccPeople = true;
						rule.ccPeopleData = Append(rule.ccPeopleData, value);
						break;
					case "to or cc" when !negated:
						rule.recipients = true;
						rule.recipientsData = Append(rule.recipientsData, value);
						break;
				}
			}
		}

		private void FillAction(UIRule rule, string action, string value)
		{
			switch (action)
			{
				// A move or copy whose folder belongs to no imported account is dropped.
				case "Move to folder":
					if (GetFolderPath(value) is { } movePath)
					{
						rule.moveToFolder = true;
						rule.moveToFolderData = movePath;
					}
					break;
				case "Copy to folder":
					if (GetFolderPath(value) is { } copyPath)
					{
						rule.moveCopyToFolder = true;
						rule.moveCopyToFolderData = copyPath;
					}
					break;
				case "Mark read":
					rule.markAsRead = true;
					break;
				case "Mark flagged":
					rule.markAsFlagged = true;
					break;
				case "Delete":
					rule.deleteMail = true;
					break;
				case "Stop execution":
					rule.terminateProcessing = true;
					break;
				// Forwarding or tagging without a value is dropped.
				case "Forward" when !string.IsNullOrEmpty(value):
					rule.forwardToPeople = true;
					rule.forwardToPeopleData = Append(rule.forwardToPeopleData, value);
					break;
				case "AddTag" when !string.IsNullOrEmpty(value):
				case "Label" when !string.IsNullOrEmpty(value):
					rule.addCategories = true;
					rule.addCategoriesData = Append(rule.addCategoriesData, value);
					break;
				// Only a junk score of exactly "100" sends mail to junk.
				case "JunkScore" when value == "100":
					rule.moveToJunk = true;
					break;
			}
		}

		/// <summary>
		/// A folder URI of an imported account (e.g. "imap://user@host/INBOX/Work") becomes the path of
		/// that folder here ("/&lt;configuration id&gt;/INBOX/Work"); null for a folder of no imported account.
		/// </summary>
		private string GetFolderPath(string folderUri)
		{
			if (string.IsNullOrEmpty(folderUri))
				return null;

			foreach (var pair in accountIdMap)
			{
				string accountUri = pair.Key.TrimEnd('/') + "/";
				if (folderUri.StartsWith(accountUri, StringComparison.OrdinalIgnoreCase))
					return "/" + pair.Value + "/" + Uri.UnescapeDataString(folderUri.Substring(accountUri.Length));
			}

			return null;
		}
	}
}
