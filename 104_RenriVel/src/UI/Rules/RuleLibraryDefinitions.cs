using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Filters.UserRules;

namespace RenriVel.UI.Rules
{
	/// <summary>
	/// One topic of the rule library: its localized name and the templates listed under it.
	/// </summary>
	internal sealed record RuleLibraryGroupDefinition(string Name, IReadOnlyList<RuleLibraryTemplateDefinition> Templates);

	/// <summary>
	/// The action a library template applies; only AddTag carries a display name (the tag label).
	/// </summary>
	internal sealed record RuleLibraryActionDefinition(RuleLibraryActionType Type, string DisplayName);

	/// <summary>
	/// A built-in rule template: its action and the criteria it matches. FromAddress and
	/// HeaderName are comma-separated lists; SubjectWords names the resource string holding the
	/// comma-separated subject words. A template without criteria, or one that asks to check
	/// several items, is customized by the user before it is saved.
	/// </summary>
	internal sealed record RuleLibraryTemplateDefinition(
		string Name,
		string Description,
		RuleLibraryActionDefinition Action,
		string FromAddress = null,
		string SubjectWords = null,
		string HeaderName = null,
		bool HasCalendarInvite = false,
		bool CcActive = false,
		bool HighPriorityActive = false,
		bool HasAttachment = false,
		int MinimumSizeKb = -1,
		bool CheckMultipleItems = false)
	{
		public bool RequiresCustomization => CheckMultipleItems
			|| (FromAddress == null && SubjectWords == null && HeaderName == null && !HasCalendarInvite && !CcActive && !HighPriorityActive && !HasAttachment);

		/// <summary>
		/// A new rule named after the template, matching any of its criteria (all of them for
		/// attachments with a size), with its action; tag names go through
		/// <paramref name="resolveCategoryName"/>.
		/// </summary>
		public UIRule CreateRule(Func<string, string> resolveCategoryName)
		{
			var rule = new UIRule { name = Name, matchAnyConditions = !HasAttachment };

			string[] from = SplitList(FromAddress);
			if (from.Length > 0)
			{
				rule.fromPeople = true;
				rule.fromPeopleData = from;
			}
			string[] subjectWords = SubjectWords == null ? [] : SplitList(RenriVel.Resources.UI.RulesLibrary.ResourceManager.GetString(SubjectWords));
			if (subjectWords.Length > 0)
			{
				rule.wordsInSubject = true;
				rule.wordsInSubjectData = subjectWords;
			}
			string[] headers = SplitList(HeaderName);
			if (headers.Length > 0)
			{
				rule.wordsInHeader = true;
				rule.wordsInHeaderData = headers;
			}
			rule.isInvitation = HasCalendarInvite;
			rule.meInCc = CcActive;
			rule.isImportant = HighPriorityActive;
			rule.hasAttachment = HasAttachment;
			if (MinimumSizeKb > 0)
			{
				rule.withSize = true;
				rule.withSizeMin = MinimumSizeKb;
			}

			switch (Action.Type)
			{
				case RuleLibraryActionType.AddTag:
					rule.addCategories = true;
					rule.addCategoriesData = [resolveCategoryName(Action.DisplayName)];
					break;
				case RuleLibraryActionType.Flag:
					rule.markAsFlagged = true;
					break;
				case RuleLibraryActionType.Pin:
					rule.pin = true;
					break;
			}
			return rule;
		}

		/// <summary>
		/// Before the rule is saved, the tags it adds are made to exist.
		/// </summary>
		public void PrepareForSave(UIRule rule, Func<string, string> ensureCategoryName)
		{
			if (rule.addCategories && rule.addCategoriesData != null)
				rule.addCategoriesData = rule.addCategoriesData.Select(ensureCategoryName).ToArray();
		}

		private static string[] SplitList(string text)
		{
			return string.IsNullOrWhiteSpace(text)
				? []
				: text.Split(',').Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
		}
	}
}
