using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.Protocols.Imap;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Mail.Classification
{
	/// <summary>
	/// The mail view's classification tabs ("all", "personal" (Primary), the category tabs and
	/// "others") and reclassifying mails by hand. Which tabs a view shows comes from the tab style
	/// set for Gmail accounts, other accounts or the global folders (Gmail style: a tab per
	/// category; Outlook style: Primary and Others, the categories gathered under Others; custom:
	/// the stored configuration).
	/// </summary>
	public static class CommonOperations
	{
		private const string AllTab = "all";
		private const string OthersTab = "others";

		private static readonly MailClassification[] CategoryClassifications =
			[MailClassification.Promotions, MailClassification.Social, MailClassification.Updates, MailClassification.Forums];

		/// <summary>Every tab id in display order: "all", the personal (primary) tab, the category tabs and "others".</summary>
		public static readonly IReadOnlyList<string> tabs = [AllTab, TabOf(MailClassification.Personal), .. CategoryClassifications.Select(TabOf), OthersTab];

		/// <summary>The visible tabs of the Gmail style: the personal tab and a tab per category.</summary>
		public static readonly IReadOnlyList<string> defaultTabs = [TabOf(MailClassification.Personal), .. CategoryClassifications.Select(TabOf)];

		/// <summary>The visible tabs of the Outlook style: the personal tab and "others".</summary>
		public static readonly IReadOnlyList<string> defaultOutlookTabs = [TabOf(MailClassification.Personal), OthersTab];

		/// <summary>The classifications of the tabs; "all", "others" and unknown ids give none.</summary>
		public static IEnumerable<MailClassification> ConvertClassifications(IEnumerable<string> tabIds)
			=> tabIds.Select(ParseTab).OfType<MailClassification>();

		/// <summary>Whether any of the accounts holds classification rules of its own.</summary>
		public static bool AnyAccountWithCustomRules(IEnumerable<RenriVel.Accounts.IAccount> accounts)
			=> accounts.OfType<RenriVel.Accounts.IAccountWithFolder>().Any(a => a.ItemRepositories?.MailClassificationsRepository?.Find(null, null, 1).Any() == true);

		public static bool TabsEnabled => Program.MailClassificationFeature.Enabled;

		public static bool AreMailClassificationsEnabled(IViewProvider? provider)
		{
			return TabsEnabled && GetVisibleTabs(provider).VisibleTabs.Count > 0;
		}

		public static MailClassificationConfiguration GetVisibleTabs(IViewProvider? provider)
		{
			if (!TabsEnabled || provider == null || provider is Folder { } f && (f.Type & FolderType.Mail) == 0)
				return Configuration([], []);

			var settings = Program.Settings;
			MailClassificationTabsDefaultOptions option;
			string? custom;
			if (provider is Folder { IsPhysical: true } folder)
			{
				bool gmail = folder.Account is ImapAccount imap && imap.IMAPConfiguration.ServerType.IsGmail();
				option = gmail ? settings.DefaultMailClassificationTabsGmailOptions : settings.DefaultMailClassificationTabsNonGmailOptions;
				custom = gmail ? settings.DefaultCustomMailClassificationTabsGmail : settings.DefaultCustomMailClassificationTabsNonGmail;
			}
			else
			{
				option = settings.DefaultMailClassificationTabsGlobalFoldersOptions;
				custom = settings.DefaultCustomMailClassificationTabsGlobalFolders;
			}

			string[] categories = CategoryClassifications.Select(TabOf).ToArray();
			switch (option)
			{
				case MailClassificationTabsDefaultOptions.OutlookStyle:
					return Configuration([TabOf(MailClassification.Personal), OthersTab], categories);
				case MailClassificationTabsDefaultOptions.Custom when !string.IsNullOrEmpty(custom):
					try
					{
						var stored = System.Text.Json.JsonSerializer.Deserialize<MailClassificationConfiguration>(custom!);
						if (stored?.VisibleTabs != null && stored.OtherTabs != null)
							return stored;
					}
					catch (System.Text.Json.JsonException)
					{
						// An unreadable stored configuration falls back to the Gmail style.
					}
					break;
			}

			return Configuration([TabOf(MailClassification.Personal), .. categories], []);
		}

		/// <summary>
		/// The condition of the mails a tab shows, or null for the "all" tab. Primary holds the
		/// personal and unclassified mails and those of the category tabs that are neither shown
		/// nor gathered under Others.
		/// </summary>
		public static QueryCondition? GetQueryForFilteredFolderType(string tab, IViewProvider? provider)
		{
			if (string.Equals(tab, AllTab, StringComparison.OrdinalIgnoreCase))
				return null;

			var (visible, others) = GetVisibleTabs(provider);
			IEnumerable<MailClassification> classifications;
			if (string.Equals(tab, OthersTab, StringComparison.OrdinalIgnoreCase))
			{
				classifications = others.Select(ParseTab).OfType<MailClassification>();
			}
			else if (ParseTab(tab) is not { } classification)
			{
				return null;
			}
			else if (classification == MailClassification.Personal)
			{
				classifications = new[] { MailClassification.Personal, MailClassification.None, MailClassification.Missing }
					.Concat(CategoryClassifications.Where(c => !visible.Contains(TabOf(c)) && !others.Contains(TabOf(c))));
			}
			else
			{
				classifications = [classification];
			}

			return BooleanQuery.MatchAny(classifications.Select(c => (QueryCondition)new MailClassificationQuery(c)).ToArray());
		}

		public static string GetTabName(string tab)
		{
			return ParseTab(tab) is { } classification ? classification.GetDisplayName() : tab;
		}

		public static int GetTabOrder(string tab)
		{
			if (string.Equals(tab, AllTab, StringComparison.OrdinalIgnoreCase))
				return -1;
			return ParseTab(tab) is { } classification ? classification.GetNaturalOrder() : int.MaxValue;
		}

		/// <summary>
		/// Reclassifying by hand needs the feature and a licence that allows it.
		/// </summary>
		public static bool CanReclassifyMessagesFromContextMenu(IWin32Window? owner, MailClassification classification)
		{
			return Program.MailClassificationFeature.ReclassificationEnabled;
		}

		/// <summary>
		/// Gives the mails, and every mail of the conversations, the classification, folder by
		/// folder. (Finding similar mails and adding sender rules are not done here.)
		/// </summary>
		public static void ReclassifyMessages(IWin32Window owner, IEnumerable<ConversationItem>? conversations, IEnumerable<MailItem>? mails,
			IEnumerable<MailAddress>? recipients, Folder? targetFolder, MailClassification classification, bool lookupAllSimilar, bool doNotAddRules)
		{
			var items = (mails ?? []).Concat((conversations ?? []).SelectMany(c => c.MailItems)).Distinct().ToList();
			foreach (var byFolder in items.Where(m => m.Folder != null).GroupBy(m => m.Folder))
			{
				_ = byFolder.Key.MailItems.ChangeClassificationAsync(byFolder.ToList(), classification, null, CancellationToken.None);
			}
		}

		private static string TabOf(MailClassification classification) => classification.ToString().ToLowerInvariant();

		private static MailClassification? ParseTab(string tab)
		{
			return Enum.TryParse(tab, true, out MailClassification classification) && classification > MailClassification.None ? classification : null;
		}

		private static MailClassificationConfiguration Configuration(IEnumerable<string> visible, IEnumerable<string> others)
		{
			return new MailClassificationConfiguration { VisibleTabs = visible.ToImmutableHashSet(), OtherTabs = others.ToImmutableHashSet() };
		}
	}
}
