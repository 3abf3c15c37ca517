using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;

namespace RenriVel.UI.Forms;

/// <summary>
/// Picks the categories (tags) a rule or quick action sets or tests: the categories of the
/// account (of every account without one), checked as given; with custom names allowed, a name
/// that no account has can be typed in and added.
/// </summary>
public class wizardRuleFormCategorySelector : BorderlessBaseForm
{
	private readonly CheckedListBox listCategories;
	private readonly TextBox? textCustom;
	private readonly List<UICategory> categories;
	private readonly List<string> customNames = new();

	/// <param name="account">The account whose categories are offered; none for every account's.</param>
	/// <param name="selected">The category names checked at the start.</param>
	/// <param name="itemType">The kind of item the categories are for.</param>
	/// <param name="allowCustom">Whether names that no account has can be added.</param>
	public wizardRuleFormCategorySelector(IAccount? account, IEnumerable<string>? selected, ItemType itemType, bool allowCustom)
	{
		Text = Resources.UI.Forms.RuleActionSetCategories;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var selectedNames = new HashSet<string>(selected ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
		IEnumerable<IAccount> accounts = account != null ? new[] { account } : Program.AccountManager.Accounts.Cast<IAccount>();
		categories = RenriVel.UI.Categories.CommonOperations.GetUICategories(itemType, selectedNames.ToArray(), accounts).ToList()
			.Where(c => c.Type == UICategory.UICategoryType.Regular && !string.IsNullOrEmpty(c.CategoryName))
			.GroupBy(c => c.CategoryName, StringComparer.OrdinalIgnoreCase)
			.Select(g => g.First())
			.ToList();

		var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		listCategories = new CheckedListBox { CheckOnClick = true, Size = new Size(320, 240), IntegralHeight = false };
		foreach (var category in categories)
			listCategories.Items.Add(category.DisplayName, selectedNames.Contains(category.CategoryName));
		layout.Controls.Add(listCategories, 0, 0);
		layout.SetColumnSpan(listCategories, 2);

		// Checked names that no account has are kept, as custom names.
		foreach (var name in selectedNames.Where(n => !categories.Any(c => string.Equals(c.CategoryName, n, StringComparison.OrdinalIgnoreCase))))
			addCustom(name);

		if (allowCustom)
		{
			textCustom = new TextBox { Width = 240 };
			var buttonAdd = new Button { Text = Resources.UI.Controls_base.AddTag, AutoSize = true };
			buttonAdd.Click += (sender, e) =>
			{
				string name = textCustom.Text.Trim();
				if (name.Length > 0 && BaseCommonOperations.IsValidCategoryName(name))
				{
					addCustom(name);
					textCustom.Clear();
				}
			};
			layout.Controls.Add(textCustom, 0, 1);
			layout.Controls.Add(buttonAdd, 1, 1);
		}

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true };
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);
		layout.Controls.Add(buttons, 0, 2);
		layout.SetColumnSpan(buttons, 2);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <param name="account">The account whose categories are offered; none for every account's.</param>
	/// <param name="allowCustom">Whether names that no account has can be added.</param>
	/// <param name="selected">The category names checked at the start.</param>
	/// <param name="itemType">The kind of item the categories are for.</param>
	public wizardRuleFormCategorySelector(IAccount? account, bool allowCustom, IEnumerable<string>? selected, ItemType itemType)
		: this(account, selected, itemType, allowCustom)
	{
	}

	/// <summary>The names of the checked categories, the custom ones included.</summary>
	public IEnumerable<string> SelectedCategoryNames
	{
		get
		{
			for (int i = 0; i < listCategories.Items.Count; i++)
			{
				if (listCategories.GetItemChecked(i))
					yield return i < categories.Count ? categories[i].CategoryName : customNames[i - categories.Count];
			}
		}
	}

	/// <summary>The checked categories that an account has.</summary>
	public IEnumerable<CategoryItem> SelectedCategoryItems
	{
		get
		{
			for (int i = 0; i < categories.Count; i++)
			{
				if (listCategories.GetItemChecked(i) && categories[i].Category is CategoryItem item)
					yield return item;
			}
		}
	}

	private void addCustom(string name)
	{
		if (customNames.Contains(name, StringComparer.OrdinalIgnoreCase))
			return;
		customNames.Add(name);
		listCategories.Items.Add(name, true);
	}
}
