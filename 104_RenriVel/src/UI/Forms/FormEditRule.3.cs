/*
 * Builds and maintains the condition rows of the rule editor, keeps their combo boxes localized
 * and tracks unsaved edits. Each `ConditionRow` in `conditionRows` sits on the matching row of
 * `panel_Conditions`, a four-column table holding the condition, operator, value and remove-button
 * columns. Picking a condition refills that row's operators and replaces its value control, and
 * picking an operator replaces the value control again. User edits reach `MarkAsChanged`, which
 * sets `anythingChanged` unless `suppressChangeTracking` is on. Factory methods build the value
 * editors: plain, address and header text boxes, folder pickers and tag combos bound to the
 * accounts in scope.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BindableList = RenriVel.Collections.BindableList<object>;
using ButtonState = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState;
using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker;

namespace RenriVel.UI.Forms;

public partial class FormEditRule : BorderlessBaseForm
{
	/// <summary>
	/// Clears the combo, then adds the items one by one in list order. Callers that rebuild an
	/// existing combo read its selected value first and select it again afterwards.
	/// </summary>
	private static void SetComboItems(ComboBoxWithDataGrid combo, BindableList items)
	{
		combo.Items.Clear();
		foreach (var item in items)
		{
			combo.Items.Add(item);
		}
	}

	/// <summary>
	/// Drops the cached condition, action and exception item lists and empties the operator caches,
	/// so they are built again with the current culture's texts on next use.
	/// </summary>
	private void InvalidateLocalizedItemCaches()
	{
		cachedConditionItems = null;
		cachedActionItems = null;
		cachedExceptionItems = null;
		cachedOperatorItems.Clear();
		cachedExceptionOperatorItems.Clear();
	}

	/// <summary>
	/// Refilling the combos changes their selections. Tracking is suppressed during the refill so
	/// those selection changes are not recorded as edits. Both flags are then restored to their
	/// earlier values, so a language switch alone leaves the dirty state as it was.
	/// </summary>
	private void CultureChanger_CultureChanged(object? sender, EventArgs e)
	{
		InvalidateLocalizedItemCaches();

		bool prevAnythingChanged = anythingChanged;
		bool prevSuppressChangeTracking = suppressChangeTracking;
		suppressChangeTracking = true;

		RefreshLocalizedComboItems();

		suppressChangeTracking = prevSuppressChangeTracking;
		anythingChanged = prevAnythingChanged;
	}

	/// <summary>
	/// Selections are saved as culture-independent values before any combo is refilled: scope
	/// account ids, When options, and the enum value of each row combo. After refilling, they are
	/// selected again by value, so the new display texts keep the same choices.
	/// </summary>
	private void RefreshLocalizedComboItems()
	{
		string[] selectedScopeIds = GetSelectedScopeAccountIds().ToArray();
		var selectedWhenOptions = combo_When.SelectedOptions.OfType<WhenOption>().ToArray();

		// `suppressScopeRefresh` stays true only while the When and scope combos are rebuilt; the
		// finally block clears it even if rebuilding throws.
		suppressScopeRefresh = true;
		try
		{
			SetWhenOptions(CreateWhenOptions(selectedWhenOptions));
			InitializeScopeCombo(selectedScopeIds);
		}
		finally
		{
			suppressScopeRefresh = false;
		}

		foreach (var row in conditionRows)
		{
			var conditionType = GetSelectedValue<ConditionType>(row.ConditionCombo);
			var operatorType = GetSelectedValue<OperatorType>(row.OperatorCombo);

			SetComboItems(row.ConditionCombo, GetConditionItems());
			SelectComboItemByValue(row.ConditionCombo, conditionType);

			// The operator list depends on the condition type, so it is recomputed rather than
			// reused.
			var operators = GetOperatorsForCondition(conditionType);
			SetComboItems(row.OperatorCombo, operators);
			UpdateConditionOperatorComboVisibility(row, operators);
			// A condition type with no operators gets an empty, hidden operator combo, so there is
			// nothing to reselect.
			if (operators.Count > 0)
			{
				SelectComboItemByValue(row.OperatorCombo, operatorType);
			}
		}

		foreach (var row in actionRows)
		{
			var actionType = GetSelectedValue<ActionType>(row.ActionCombo);
			SetComboItems(row.ActionCombo, GetActionItems());
			SelectComboItemByValue(row.ActionCombo, actionType);
		}

		foreach (var row in exceptionRows)
		{
			var exceptionType = GetSelectedValue<ExceptionType>(row.ExceptionCombo);
			var operatorType = GetSelectedValue<OperatorType>(row.OperatorCombo);
			SetComboItems(row.ExceptionCombo, GetExceptionItems());
			SelectComboItemByValue(row.ExceptionCombo, exceptionType);
			// Exception rows rebuild their operators from the exception type, with no visibility
			// update or empty check.
			SetComboItems(row.OperatorCombo, GetOperatorsForException(exceptionType));
			SelectComboItemByValue(row.OperatorCombo, operatorType);
		}
	}

	/// <summary>
	/// Central gate for the dirty flag. It does nothing while `suppressChangeTracking` is set, as
	/// during culture refreshes.
	/// </summary>
	private void MarkAsChanged()
	{
		if (suppressChangeTracking)
		{
			return;
		}
		anythingChanged = true;
	}

	/// <summary>
	/// Tag lists depend on the accounts in scope, so every scope text change refreshes the tag
	/// value controls.
	/// </summary>
	private void Combo_Scope_TextChanged(object sender, EventArgs e)
	{
		MarkAsChanged();
		RefreshTagValueControlsForScope();
	}

	private void ScopeChangedByUser()
	{
		scopeChangedByUser = true;
		combo_Scope.ShowAllAccountsCaption = true;
	}

	/// <summary>
	/// Clears the dirty flag and the close-prompt suppression, and turns change tracking back on.
	/// </summary>
	private void ResetChangeTracking()
	{
		anythingChanged = false;
		suppressClosePrompt = false;
		suppressChangeTracking = false;
	}

	/// <summary>
	/// Each section label shows only while its section has at least one row.
	/// </summary>
	private void UpdateSectionLabelVisibility()
	{
		label_Actions.Visible = actionRows.Count > 0;
		label_Exceptions.Visible = exceptionRows.Count > 0;
	}

	/// <summary>
	/// The first matching case wins. A control that matches the folder type subscribes only to
	/// `SelectedFolderChanged`. A control matching none of the three types gets no subscription.
	/// </summary>
	private void TrackValueControlChanges(Control control)
	{
		switch (control)
		{
			case ControlTextBoxSelectFolder folderTextBox:
				folderTextBox.SelectedFolderChanged += (_, _) => MarkAsChanged();
				break;
			case ControlTextBox textBox:
				textBox.TextChanged += (_, _) => MarkAsChanged();
				break;
			case RenriVel.UI.Controls.SettingsControls.ComboBoxMailClassification classificationComboBox:
				classificationComboBox.SelectionChanged += (_, _) => MarkAsChanged();
				break;
		}
	}

	/// <summary>
	/// Computes the scoped accounts once and pushes them into every tag-related value control.
	/// Condition rows of type `Tag` use a `RuleScopeCategoryComboBox`. `AddTag` actions use the
	/// same type, while `RemoveTag` and `HideTag` use a `RuleActionCategoryComboBox`. Rows whose
	/// value control is another type are skipped. The placeholder is set again after each reload.
	/// </summary>
	private void RefreshTagValueControlsForScope()
	{
		var scopedAccounts = GetScopeAccountsForTags();

		foreach (var row in conditionRows)
		{
			if (GetSelectedValue<ConditionType>(row.ConditionCombo) != ConditionType.Tag)
			{
				continue;
			}

			if (row.ValueControl is not RuleScopeCategoryComboBox combo)
			{
				continue;
			}

			combo.UpdateAccounts(scopedAccounts);
			combo.ReloadSource();
			combo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
		}

		foreach (var row in actionRows)
		{
			var actionType = GetSelectedValue<ActionType>(row.ActionCombo);
			switch (actionType)
			{
				case ActionType.AddTag:
					if (row.ValueControl is RuleScopeCategoryComboBox tagCombo)
					{
						tagCombo.UpdateAccounts(scopedAccounts);
						tagCombo.ReloadSource();
						tagCombo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
					}
					break;
				case ActionType.RemoveTag:
				case ActionType.HideTag:
					if (row.ValueControl is RuleActionCategoryComboBox categoriesCombo)
					{
						categoriesCombo.UpdateAccounts(scopedAccounts);
						categoriesCombo.ReloadSource();
						categoriesCombo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
					}
					break;
			}
		}
	}

	/// <summary>
	/// `InitializeConditionRow` runs before the row is added to `conditionRows` and the panel. At
	/// that point its `SetColumnSpan` calls are skipped by their `Contains` checks, and
	/// `AddConditionRowControls` lays out the spans instead.
	/// </summary>
	private void AddConditionRow(ConditionType defaultCondition = ConditionType.Subject, OperatorType? defaultOperator = null)
	{
		var row = new ConditionRow();
		var padding = ScaleUtils.Scale(this, new Padding(3));

		// Condition type combo
		var conditionCombo = new ComboBoxWithDataGrid
		{
			Margin = padding,
			Dock = DockStyle.Top
		};
		// The operator combo is filled later, by `InitializeConditionRow`, once the condition type
		// is known.
		SetComboItems(conditionCombo, GetConditionItems());
		row.ConditionCombo = conditionCombo;
		conditionCombo.SetThemeForControl();

		// Operator combo
		var operatorCombo = new ComboBoxWithDataGrid
		{
			Margin = padding,
			Dock = DockStyle.Top
		};
		row.OperatorCombo = operatorCombo;
		operatorCombo.SetThemeForControl();

		// Remove button
		row.RemoveButton = CreateRemoveButton(() => RemoveConditionRow(row));

		// Initialize the row with default condition and operator
		InitializeConditionRow(row, defaultCondition, defaultOperator);

		// Add to panel
		conditionRows.Add(row);
		// Must follow `conditionRows.Add`, because the panel row index is taken as
		// `conditionRows.Count - 1`.
		AddConditionRowControls(row);

		// Subscribe to events
		row.ConditionCombo.SelectedIndexChanged += ConditionCombo_SelectedIndexChanged;
		row.OperatorCombo.SelectedIndexChanged += ConditionOperatorCombo_SelectedIndexChanged;

		MarkAsChanged();
	}

	/// <summary>
	/// Rows not in the list are ignored. Panel controls are removed while the row is still in
	/// `conditionRows`, because `RemoveConditionRowControls` sets `RowCount` to
	/// `conditionRows.Count - 1`. The row's controls are then disposed.
	/// </summary>
	private void RemoveConditionRow(ConditionRow row)
	{
		var index = conditionRows.IndexOf(row);
		if (index < 0) return;

		RemoveConditionRowControls(row, index);
		conditionRows.Remove(row);
		row.ValueControl?.Dispose();
		row.ConditionCombo.Dispose();
		row.OperatorCombo.Dispose();
		row.RemoveButton.Dispose();
		MarkAsChanged();
	}

	/// <summary>
	/// Looks up the row by combo reference. The operator resets to the first entry of the new list.
	/// The old value is kept only when the old and new condition types are in the same family.
	/// </summary>
	private void ConditionCombo_SelectedIndexChanged(object? sender, EventArgs e)
	{
		if (sender is not ComboBoxWithDataGrid combo) return;
		var row = conditionRows.FirstOrDefault(r => r.ConditionCombo == combo);
		if (row is null) return;

		var oldConditionType = row.CurrentConditionType;
		var conditionType = GetSelectedValue<ConditionType>(combo);

		row.CurrentConditionType = conditionType;
		var operators = GetOperatorsForCondition(conditionType);
		SetComboItems(row.OperatorCombo, operators);
		UpdateConditionOperatorComboVisibility(row, operators);
		if (operators.Count > 0)
		{
			row.OperatorCombo.SelectedIndex = 0;
		}

		bool isSameConditionFamily = IsSameConditionFamily(oldConditionType, conditionType);
		UpdateConditionValueControl(row, conditionType, preserveValue: isSameConditionFamily);
		MarkAsChanged();
	}

	/// <summary>
	/// With operators, the condition combo takes column 0 only. Without them, it spans three
	/// columns, covering the hidden operator and value columns. Spans are set only once the combo
	/// is on the panel.
	/// </summary>
	private void UpdateConditionOperatorComboVisibility(ConditionRow row, BindableList operators)
	{
		bool hasOperators = operators.Count > 0;
		row.OperatorCombo.Visible = hasOperators;
		if (panel_Conditions.Controls.Contains(row.ConditionCombo))
		{
			panel_Conditions.SetColumnSpan(row.ConditionCombo, hasOperators ? 1 : 3);
		}
	}

	/// <summary>
	/// An operator change can change whether a value is needed or which editor fits, so the value
	/// control is rebuilt. By default the previous value is kept.
	/// </summary>
	private void ConditionOperatorCombo_SelectedIndexChanged(object? sender, EventArgs e)
	{
		if (sender is not ComboBoxWithDataGrid combo) return;
		var row = conditionRows.FirstOrDefault(r => r.OperatorCombo == combo);
		if (row is null) return;

		var conditionType = GetSelectedValue<ConditionType>(row.ConditionCombo);

		UpdateConditionValueControl(row, conditionType);
		MarkAsChanged();
	}

	/// <summary>
	/// For operators that take no value, the value control is removed and the operator combo spans
	/// columns 1–2. Otherwise the operator takes column 1 and the new value control is placed in
	/// column 2 of the row's panel row. Either way, the remove button is aligned to the resulting
	/// value control.
	/// </summary>
	private void UpdateConditionValueControl(ConditionRow row, ConditionType conditionType, bool preserveValue = true)
	{
		var operatorType = GetSelectedValue<OperatorType>(row.OperatorCombo);

		if (IsOperatorWithoutValue(operatorType))
		{
			row.ValueControl = RemoveValueControl(panel_Conditions, row.ValueControl);
			if (panel_Conditions.Controls.Contains(row.OperatorCombo))
			{
				panel_Conditions.SetColumnSpan(row.OperatorCombo, 2);
			}
			AlignRemoveButton(row.RemoveButton, row.ValueControl);
			return;
		}

		var newValueControl = CreateConditionValueControl(conditionType, operatorType);
		if (panel_Conditions.Controls.Contains(row.OperatorCombo))
		{
			panel_Conditions.SetColumnSpan(row.OperatorCombo, 1);
		}
		int rowIndex = conditionRows.IndexOf(row);
		row.ValueControl = SetOrReuseValueControl(panel_Conditions, row.ValueControl, newValueControl, rowIndex, 2, preserveValue);
		AlignRemoveButton(row.RemoveButton, row.ValueControl);
	}

	/// <summary>
	/// The `when` guard applies to the whole or-pattern. For From, To, CC and RecipientsToOrCc, any
	/// operator other than `IsInAddressBook` or `IsntInAddressBook` gets a contact text box. Those
	/// two operators fall through to the address value text box. Size and age use numeric inputs
	/// capped at `int.MaxValue`. Any unlisted condition type gets a plain text box.
	/// </summary>
	private Control? CreateConditionValueControl(ConditionType conditionType, OperatorType operatorType)
	{
		return conditionType switch
		{
			ConditionType.From or
			ConditionType.To or
			ConditionType.CC or
			ConditionType.RecipientsToOrCc when operatorType is not (OperatorType.IsInAddressBook or OperatorType.IsntInAddressBook) => CreateContactTextBox(),
			ConditionType.From or
			ConditionType.To or
			ConditionType.CC or
			ConditionType.RecipientsToOrCc => CreateAddressValueTextBox(operatorType),
			ConditionType.Header => CreateHeaderTextBox(),
			ConditionType.Tag => CreateTagComboBox(),
			ConditionType.Category => new RenriVel.UI.Controls.SettingsControls.ComboBoxMailClassification(),
			ConditionType.Date => new DateTimePicker(),
			ConditionType.Size => new ControlNumericUpDown { PlaceholderText = Resources.UI.Rules.PlaceholderEnterSize, Maximum = int.MaxValue },
			ConditionType.AgeInDays => new ControlNumericUpDown { PlaceholderText = Resources.UI.Rules.PlaceholderEnterAge, Maximum = int.MaxValue },
			_ => CreateValueTextBox()
		};
	}

	/// <summary>
	/// Binds the combo to the accounts currently in scope. It reloads before setting the
	/// placeholder, the same order used when the scope later changes.
	/// </summary>
	private RuleScopeCategoryComboBox CreateTagComboBox()
	{
		var tagCombo = new RuleScopeCategoryComboBox(GetScopeAccountsForTags(), ItemType.Mail, null, true)
		{
			UseCategoryFullNames = true
		};
		tagCombo.ReloadSource();
		tagCombo.PlaceholderText = Resources.UI.Rules.PlaceholderSelectTag;
		return tagCombo;
	}


	/// <summary>
	/// Places the newest row on the last panel row; for the third row, rowIndex is 2 and `RowCount`
	/// becomes 3. Layout is suspended so the table reflows once. The remove button always goes in
	/// column 3.
	/// </summary>
	private void AddConditionRowControls(ConditionRow row)
	{
		int rowIndex = conditionRows.Count - 1;
		panel_Conditions.SuspendLayout();

		// Add row style
		panel_Conditions.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		panel_Conditions.RowCount = conditionRows.Count;

		// Add controls to panel
		panel_Conditions.Controls.Add(row.ConditionCombo, 0, rowIndex);
		panel_Conditions.Controls.Add(row.OperatorCombo, 1, rowIndex);
		// When the condition type has no operators, make the condition combo span more columns.
		if (!row.OperatorCombo.Items.Any())
		{
			panel_Conditions.SetColumnSpan(row.ConditionCombo, 3);
		}
		// When the condition type has no value, make the operator combo span 2 columns.
		else if (row.ValueControl is not null)
		{
			// The value control goes in column 2 only when the operator list is non-empty and a
			// value control exists.
			panel_Conditions.Controls.Add(row.ValueControl, 2, rowIndex);
		}
		else
		{
			panel_Conditions.SetColumnSpan(row.OperatorCombo, 2);
		}
		AlignRemoveButton(row.RemoveButton, row.ValueControl);
		panel_Conditions.Controls.Add(row.RemoveButton, 3, rowIndex);

		panel_Conditions.ResumeLayout();
	}

	private void InitializeConditionRow(ConditionRow row, ConditionType conditionType, OperatorType? operatorType = null)
	{
		SelectComboItemByValue(row.ConditionCombo, conditionType);
		row.CurrentConditionType = conditionType;

		var operators = GetOperatorsForCondition(conditionType);
		SetComboItems(row.OperatorCombo, operators);
		UpdateConditionOperatorComboVisibility(row, operators);
		if (operators.Count > 0)
		{
			if (operatorType is { } specifiedOperator)
			{
				SelectComboItemByValue(row.OperatorCombo, specifiedOperator);
			}
			else
			{
				row.OperatorCombo.SelectedIndex = 0;
			}

			UpdateConditionValueControl(row, conditionType, preserveValue: false);
		}
	}

	/// <summary>
	/// Removes the row's four controls, then moves every control below the removed row up by one.
	/// Removing row 1 of 3 moves the controls at row 2 to row 1. The row's style is dropped, and
	/// `RowCount` is set to the list count minus one, since the caller has not yet removed the row
	/// from `conditionRows`.
	/// </summary>
	private void RemoveConditionRowControls(ConditionRow row, int rowIndex)
	{
		panel_Conditions.SuspendLayout();

		panel_Conditions.Controls.Remove(row.ConditionCombo);
		panel_Conditions.Controls.Remove(row.OperatorCombo);
		if (row.ValueControl is not null)
		{
			panel_Conditions.Controls.Remove(row.ValueControl);
		}
		panel_Conditions.Controls.Remove(row.RemoveButton);

		// `SetRow` only changes a control's cell position, so iterating `Controls` while calling
		// it does not alter the collection.
		foreach (Control? control in panel_Conditions.Controls)
		{
			if (control is not null)
			{
				int controlRow = panel_Conditions.GetRow(control);
				if (controlRow > rowIndex)
				{
					panel_Conditions.SetRow(control, controlRow - 1);
				}
			}
		}

		if (rowIndex < panel_Conditions.RowStyles.Count)
		{
			panel_Conditions.RowStyles.RemoveAt(rowIndex);
		}

		panel_Conditions.RowCount = conditionRows.Count - 1;

		panel_Conditions.ResumeLayout();
	}

	private ControlTextBox CreateValueTextBox()
	{
		var textBox = new ControlTextBox
		{
			Dock = DockStyle.Fill,
			PlaceholderText = Resources.UI.Rules.ValuePlaceholder
		};
		textBox.SetThemeForControl();
		return textBox;
	}

	/// <summary>
	/// Multiline box showing up to five lines. Newlines in pasted text are replaced with the
	/// separator, so a pasted list becomes separate entries. The padding moves the text down by 2
	/// pixels while keeping the total height.
	/// </summary>
	private RuleAddressTextBox CreateAddressValueTextBox(OperatorType operatorType)
	{
		// Text box for types/operators where multiple values can be entered.
		var textBox = new RuleAddressTextBox(GetStringMatchOperator(operatorType))
		{
			Dock = DockStyle.Fill,
			Multiline = true,
			MultilineMaxLinesCount = 5
		};
		textBox.ClipboardNewLineReplaceString = textBox.SeparatorWithSpace;
		var padding = textBox.Padding;
		textBox.Padding = new Padding(padding.Left, padding.Top + 2, padding.Right, padding.Bottom - 2);
		textBox.PlaceholderText = Resources.UI.Rules.ValuePlaceholder;
		textBox.SetThemeForControl();

		// Add a button within the text box that will show a form in which the user can better edit
		// the addresses that are included with the condition.
		var addressesButton = new ControlToolStripButton
		{
			ImageList = MultiResImageResources.BusinessCard,
			Padding = ScaleUtils.Scale(this, new Padding(3, 1, 3, 1)),
			Style = ButtonDisplayStyle.Image,
			TabStop = false,
			CanUseNativeControl = false,
			Cursor = Cursors.Default
		};
		addressesButton.Click += (_, _) =>
		{
			// Current entries are split on the separator characters and trimmed. Empty ones, such
			// as text between two adjacent separators, are dropped. On OK, the dialog's values are
			// joined back with the separator plus a space. The `using` declaration disposes the
			// dialog when the handler returns.
			using var formRuleAddressSelector = new RuleAddressSelector(
				textBox.Text.Split(textBox.SeparatorChars).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray(),
				textBox.MatchType);
			if (formRuleAddressSelector.ShowDialog(this) == DialogResult.OK)
			{
				textBox.Text = string.Join(textBox.SeparatorWithSpace, formRuleAddressSelector.Values);
			}
		};
		addressesButton.SetThemeForControl();
		addressesButton.ImageInvertBehavior = ImageInvertBehavior.Always;
		// The gray tint applies only while the button is in its default state, so hover and
		// pressed states keep their normal tint.
		addressesButton.NeedInvertedImageTint += (_, e) =>
		{
			if (addressesButton.State == ButtonState.Default)
			{
				e.InvertedImageTint = Color.FromArgb(130, 130, 130);
			}
		};
		textBox.Controls.Add(addressesButton);
		textBox.ContainedControl = addressesButton;

		return textBox;
	}

	/// <summary>
	/// When the form has an account, the archive is hidden and only folders whose root account
	/// matches the form's root account are offered. Without one, the archive is shown and no filter
	/// applies. `SelectFolder` repeats these restrictions for the optional browse button.
	/// </summary>
	private TextBoxSelectMailFolder CreateFolderTextBox(bool addFolderSelectButton)
	{
		var folderTextBox = new TextBoxSelectMailFolder(
			showArchive: account is null,
			accountPredicate: account is not null
				? currentAccount => AccountUtils.GetRootAccount(currentAccount) == AccountUtils.GetRootAccount(account)
				: null)
		{
			Dock = DockStyle.Fill,
			PlaceholderText = Resources.UI.Rules.PlaceholderSelectFolder
		};

		if (addFolderSelectButton)
		{
			var folderSelectButton = new ControlToolStripButton
			{
				ImageList = MultiResImageResources.Folder,
				Padding = ScaleUtils.Scale(this, new Padding(3, 1, 3, 1)),
				Style = ButtonDisplayStyle.Image,
				TabStop = false,
				CanUseNativeControl = false,
				Cursor = Cursors.Default
			};
			folderSelectButton.Click += (_, _) => SelectFolder(folderTextBox);
			folderSelectButton.SetThemeForControl();
			folderSelectButton.ImageInvertBehavior = ImageInvertBehavior.Always;
			folderSelectButton.NeedInvertedImageTint += (_, e) =>
			{
				if (folderSelectButton.State == ButtonState.Default)
				{
					e.InvertedImageTint = Color.FromArgb(130, 130, 130);
				}
			};
			folderTextBox.Controls.Add(folderSelectButton);
			folderTextBox.ContainedControl = folderSelectButton;
		}

		return folderTextBox;
	}

	/// <summary>
	/// Opens the folder dialog preselected on the current folder. The text box changes only on OK
	/// with a non-null folder that is not the Trash folder.
	/// </summary>
	private void SelectFolder(TextBoxSelectMailFolder folderTextBox)
	{
		var options = new formSelectFolder.FormSelectFolderOptions
		{
			Folder = folderTextBox.SelectedFolder,
			FolderType = FolderType.Mail,
			DefaultTypeOnly = true,
			ShowArchive = account is null,
			AccountPredicate = account is not null
				? currentAccount => AccountUtils.GetRootAccount(currentAccount) == AccountUtils.GetRootAccount(account)
				: null
		};
		using var formSelectRuleFolder = new formSelectFolder(options);

		// The Trash folder is rejected. Choosing it leaves the previous selection
		// unchanged.
		if (formSelectRuleFolder.ShowDialog(this) == DialogResult.OK && formSelectRuleFolder.SelectedFolder is { } selectedFolder &&
			selectedFolder.SpecialType != RenriVel.Storage.Application.SpecialFolderType.Trash) // Cannot forward or move to trash.
		{
			folderTextBox.SelectedFolder = selectedFolder;

			// Ensure that focus is actually moved to the text box, so that the addition of an item on the bindable
			// list of autocomplete values automatically causes the dropdown to be shown. Resetting the selection
			// is done to avoid the item to become selected after focussing it.
			folderTextBox.FocusWithoutShowingDropDown();
		}
	}

	/// <summary>
	/// The button padding is scaled for the display. Theme is applied to the text box and to its
	/// contained button separately.
	/// </summary>
	private ControlTextBoxHeaderWords CreateHeaderTextBox()
	{
		var textBox = new ControlTextBoxHeaderWords
		{
			Dock = DockStyle.Fill,
			PlaceholderText = Resources.UI.Rules.ValuePlaceholder
		};
		textBox.ApplyButtonPadding(ScaleUtils.Scale(this, new Padding(3, 1, 3, 1)));
		textBox.SetThemeForControl();
		textBox.ContainedControl.SetThemeForControl();
		return textBox;
	}
}
