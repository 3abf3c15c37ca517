/*
 * Builds the command palette's tag and untag workflows for the current categorizable selection.
 * The abstract entry resolves that selection into a parent type and an item list and hands them to
 * a private workflow session. The session turns the selection's UI categories into one palette
 * option per regular category. Choosing an option executes a tag or untag command covering every
 * known category with the same name, compared ignoring case. The tag flag set by each subclass
 * constructor picks the placeholder text, whether options are re-sorted, and which command is
 * built.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Categories;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenriVel.UI.CommandPalette.Entries.MultiStep;

internal abstract class CommandPaletteTagOrUntagEntry : CommandPaletteMultiStepEntry
{
	private sealed class TagOrUntagWorkflow : ICommandPaletteWorkflowSession
	{
		private readonly bool tag;

		private readonly ItemType parentType;

		/// <summary>
		/// The selected items are passed to GetUICategories, which supplies the check state shown
		/// on each option.
		/// </summary>
		private readonly IReadOnlyList<ICategorizableItem> items;

		public TagOrUntagWorkflow(bool tag, ItemType parentType, IReadOnlyList<ICategorizableItem> items)
		{
			this.tag = tag;
			this.parentType = parentType;
			this.items = items;
		}

		public CommandPaletteStep CreateInitialStep()
		{
			BaseCommonOperations.UICategories uiCategories = CommonOperations.GetUICategories(parentType, items, null);
			// Merges checked, global, per-manager-account and other categories and keeps only
			// CategoryItem instances. It collapses entries with the same Account and exactly the
			// same Name to the first one seen, then indexes the rest by name ignoring case.
			// Example: "Work" in accounts A and B plus "work" in A gives three entries under one
			// key, so a single option acts on all three.
			ILookup<string, CategoryItem> categoriesByName = (from category in (from uiCategory in uiCategories.CheckedCategories.Concat(uiCategories.GlobalCategories).Concat(uiCategories.ManagerAccountsCategories.Values.SelectMany((List<UICategory> accountCategories) => accountCategories)).Concat(uiCategories.OtherCategories)
					select uiCategory.Category).OfType<CategoryItem>()
				group category by new
				{
					category.Account,
					category.Name
				}).Select(group => group.First()).ToLookup((CategoryItem category) => category.Name, StringComparer.OrdinalIgnoreCase);
			// Only real categories become options; separators and special entries without a
			// category are dropped.
			IEnumerable<UICategory> enumerable = from category in uiCategories.ToList()
				where category?.Type == UICategory.UICategoryType.Regular && category.Category != null
				select category;
			// Untag lists checked categories first (key 0), partially checked next (1) and the
			// rest last (2). OrderBy is stable, so each group keeps its original order.
			if (!tag)
			{
				enumerable = from uiCategory in enumerable
					orderby (UICheckState)uiCategory.CheckState switch
					{
						UICheckState.Checked => 0, 
						UICheckState.Partial => 1, 
						_ => 2, 
					}
					select uiCategory;
			}
			// Indexing an ILookup with a missing key yields an empty sequence rather than
			// throwing. A category that is not a CategoryItem therefore still gets an option, with
			// an empty array of targets.
			return new CommandPaletteStep(CommandPaletteResources.GetString(tag ? "Step_Tag_Placeholder" : "Step_Untag_Placeholder"), enumerable.Select((UICategory uiCategory) => CreateCategoryOption(uiCategory, categoriesByName[uiCategory.Category.Name].ToArray())).ToArray());
		}

		/// <summary>
		/// Title and display text come from DisplayName and the search text from Name. A colour is
		/// attached only when the category is a CategoryItem that yields a drawing colour.
		/// </summary>
		private CommandPaletteStepOption CreateCategoryOption(UICategory uiCategory, CategoryItem[] sameNamedCategories)
		{
			ICategory category = uiCategory.Category;
			// The check state is read once, when the step is built, so the lambda below keeps
			// returning that snapshot even if the selection's tags change afterwards.
			System.Windows.Forms.CheckState checkState = ToCheckState((UICheckState)uiCategory.CheckState);
			return new CommandPaletteStepOption(category.DisplayName, category.Name, category.DisplayName, null, delegate
			{
				// The command is created only when the option is chosen. It targets all same-named
				// categories, not just the one this option was built from.
				IApplicationCommand command = (tag ? CategorizeSelectionUiCommands.Tag(sameNamedCategories) : CategorizeSelectionUiCommands.Untag(sameNamedCategories));
				return new CommandPaletteTransition.ExecuteCommand(command);
			}, string.Empty, enabled: true, visible: false, () => checkState, category is CategoryItem categoryItem && categoryItem.TryGetDrawingColor(out var color) ? ((Color?)color) : ((Color?)null));
		}

		private static System.Windows.Forms.CheckState ToCheckState(UICheckState state)
		{
			// Anything other than Checked or Partial, including unknown values, shows as
			// Unchecked.
			return state switch
			{
				UICheckState.Checked => System.Windows.Forms.CheckState.Checked, 
				UICheckState.Partial => System.Windows.Forms.CheckState.Indeterminate, 
				_ => System.Windows.Forms.CheckState.Unchecked, 
			};
		}
	}

	/// <summary>
	/// True makes sessions tag and false makes them untag; it is copied into each new session.
	/// </summary>
	private readonly bool tag;

	/// <summary>
	/// Availability is fixed to HasCategorizableSelection for every subclass; only the resource
	/// keys, order, image and tag flag vary.
	/// </summary>
	protected CommandPaletteTagOrUntagEntry(ICommandPaletteShortcutResolver shortcutResolver, int order, string id, string titleResourceKey, string descriptionResourceKey, string keywordsResourceKey, ImageList imageList, bool tag)
		: base(shortcutResolver, order, id, titleResourceKey, descriptionResourceKey, keywordsResourceKey, CommandPaletteEntryAvailability.HasCategorizableSelection, imageList)
	{
		this.tag = tag;
	}

	protected sealed override ICommandPaletteWorkflowSession? CreateSession(CommandPaletteContext context)
	{
		(ItemType, IReadOnlyList<ICategorizableItem>) tuple = CommandPaletteCategorySelection.Resolve(context) ?? throw new InvalidOperationException("Tag/Untag command requires an active categorizable selection.");
		var (parentType, items) = tuple;
		return new TagOrUntagWorkflow(tag, parentType, items);
	}
}
