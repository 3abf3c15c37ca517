/*
 * Describes a notification action that applies a set of categories. The subtitle lists the
 * category display names sorted by CategoryComparer and joined with ", ", and the full title
 * inserts that list into the TagAs resource string. The serialized forms keep only the category
 * Name values. Equality is set equality, so the order of the categories does not matter.
 */
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Resources.UI;
using RenriVel.UI.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

public class TagMailNotificationAction : MailNotificationAction
{
	/// <summary>
	/// Keeps a reference to the set rather than a copy, so later changes to it change the titles,
	/// the data and equality.
	/// </summary>
	public TagMailNotificationAction(ISet<CategoryItem> categoryItems)
	{
		CategoryItems = categoryItems;
	}

	public ISet<CategoryItem> CategoryItems { get; }

	public override string Name => "Tag";

	public override ActionType? ActionType => QuickActions.ActionType.Tag;

	public override string FullTitle => string.Format(RenriVel.Resources.UI.Notifications.TagAs, Subtitle);
	/// <summary>
	/// For example, categories shown as "Work" and "Home" become "Home, Work" if the comparer
	/// orders Home first. An empty set gives an empty string.
	/// </summary>
	public override string? Subtitle => string.Join(", ", CategoryItems.Order(CategoryComparer.Instance).Select(ci => ci.DisplayName));

	/// <summary>
	/// Writes Name values, not display names, in the set's own enumeration order rather than the
	/// comparer's order.
	/// </summary>
	public override string Data => JsonSerializer.Serialize(new DataDTO(CategoryItems.Select(ci => ci.Name).ToArray()), MailNotificationJsonSourceGenerationContext.Default.TagMailNotificationAction_DataDTO);
	internal override IMailNotificationActionDTO SerializableData => new DTO(Name, CategoryItems.Select(ci => ci.Name).ToArray());

	/// <summary>
	/// With another tag action present, the generic tag label would be ambiguous, so the title
	/// listing the categories is used instead.
	/// </summary>
	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other)
		=> other.Any(a => a is TagMailNotificationAction) ? FullTitle : QuickActions.Resources.Base.ActionTag;
	/// <summary>
	/// Compares membership only, so the same categories in a different order are equal.
	/// </summary>
	public override bool Equals(MailNotificationAction? other)
	   => other?.Name == Name && other is TagMailNotificationAction a && a.CategoryItems.SetEquals(CategoryItems);

	public override int GetHashCode()
	{
		// Starts the hash from the name, then adds each category in turn.
		HashCode hashCode = new();
		hashCode.Add(Name);
		foreach (CategoryItem c in CategoryItems)
			hashCode.Add(c);
		return hashCode.ToHashCode();
	}

	internal class DTO(string name, string[] tags) : DataDTO(tags), IMailNotificationActionDTO
	{
		public string Name => name;
	}
	internal class DataDTO
	{
		[JsonConstructor]
		public DataDTO(string[] tags)
		{
			Tags = tags;
		}

		public string[] Tags { get; }
	}
}
