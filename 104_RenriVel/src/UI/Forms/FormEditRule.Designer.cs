using System.ComponentModel;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Filters.UI;
using RenriVel.UI.Controls;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.UI.Forms;

public partial class FormEditRule : BorderlessBaseForm
{
	private void button_Cancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditRule));
		scrollPanel_Content = new RenriVel.Common.UI.Controls.ScrollPanel();
		tableLayout_Main = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		label_Name = new LabelEx();
		text_Name = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
		label_Scope = new LabelEx();
		combo_Scope = new ScopeComboBoxWithOptions();
		label_When = new LabelEx();
		combo_When = new ComboBoxWithOptions();
		label_Match = new LabelEx();
		panel_Match = new System.Windows.Forms.FlowLayoutPanel();
		radio_MatchAll = new ControlRadioButton();
		radio_MatchAny = new ControlRadioButton();
		label_Conditions = new RenriVel.Common.UI.Controls.SemiboldLabel();
		panel_Conditions = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		linkLabel_AddCondition = new RenriVel.Common.UI.Controls.LinkLabelEx();
		label_Actions = new RenriVel.Common.UI.Controls.SemiboldLabel();
		panel_Actions = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		linkLabel_AddAction = new RenriVel.Common.UI.Controls.LinkLabelEx();
		label_Exceptions = new RenriVel.Common.UI.Controls.SemiboldLabel();
		panel_Exceptions = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		linkLabel_AddException = new RenriVel.Common.UI.Controls.LinkLabelEx();
		panel_Buttons = new System.Windows.Forms.FlowLayoutPanel();
		button_Save = new ControlButton();
		button_Cancel = new ControlButton();
		realPosition = new RenriVel.RestoreState.RealPosition(components);
		scrollPanel_Content.SuspendLayout();
		tableLayout_Main.SuspendLayout();
		panel_Match.SuspendLayout();
		panel_Buttons.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)realPosition).BeginInit();
		((System.ComponentModel.ISupportInitialize)this).BeginInit();
		SuspendLayout();

		scrollPanel_Content.Controls.Add(tableLayout_Main);
		resources.ApplyResources(scrollPanel_Content, "scrollPanel_Content");
		scrollPanel_Content.Name = "scrollPanel_Content";

		resources.ApplyResources(tableLayout_Main, "tableLayout_Main");
		tableLayout_Main.Controls.Add(label_Name, 0, 0);
		tableLayout_Main.Controls.Add(text_Name, 1, 0);
		tableLayout_Main.Controls.Add(label_Scope, 0, 2);
		tableLayout_Main.Controls.Add(combo_Scope, 1, 2);
		tableLayout_Main.Controls.Add(label_When, 0, 3);
		tableLayout_Main.Controls.Add(combo_When, 1, 3);
		tableLayout_Main.Controls.Add(label_Match, 0, 4);
		tableLayout_Main.Controls.Add(panel_Match, 1, 4);
		tableLayout_Main.Controls.Add(label_Conditions, 0, 5);
		tableLayout_Main.Controls.Add(panel_Conditions, 0, 6);
		tableLayout_Main.Controls.Add(linkLabel_AddCondition, 0, 7);
		tableLayout_Main.Controls.Add(label_Actions, 0, 8);
		tableLayout_Main.Controls.Add(panel_Actions, 0, 9);
		tableLayout_Main.Controls.Add(linkLabel_AddAction, 0, 10);
		tableLayout_Main.Controls.Add(label_Exceptions, 0, 11);
		tableLayout_Main.Controls.Add(panel_Exceptions, 0, 12);
		tableLayout_Main.Controls.Add(linkLabel_AddException, 0, 13);
		tableLayout_Main.Name = "tableLayout_Main";

		resources.ApplyResources(label_Name, "label_Name");
		label_Name.Name = "label_Name";

		resources.ApplyResources(text_Name, "text_Name");
		text_Name.Name = "text_Name";

		resources.ApplyResources(label_Scope, "label_Scope");
		label_Scope.Name = "label_Scope";

		resources.ApplyResources(combo_Scope, "combo_Scope");
		combo_Scope.Name = "combo_Scope";

		resources.ApplyResources(label_When, "label_When");
		label_When.Name = "label_When";

		resources.ApplyResources(combo_When, "combo_When");
		combo_When.Name = "combo_When";

		resources.ApplyResources(label_Match, "label_Match");
		label_Match.Name = "label_Match";

		resources.ApplyResources(panel_Match, "panel_Match");
		panel_Match.Controls.Add(radio_MatchAll);
		panel_Match.Controls.Add(radio_MatchAny);
		panel_Match.Name = "panel_Match";

		radio_MatchAll.Checked = true;
		resources.ApplyResources(radio_MatchAll, "radio_MatchAll");
		radio_MatchAll.Name = "radio_MatchAll";

		resources.ApplyResources(radio_MatchAny, "radio_MatchAny");
		radio_MatchAny.Name = "radio_MatchAny";

		tableLayout_Main.SetColumnSpan(label_Conditions, 2);
		resources.ApplyResources(label_Conditions, "label_Conditions");
		label_Conditions.Name = "label_Conditions";

		resources.ApplyResources(panel_Conditions, "panel_Conditions");
		tableLayout_Main.SetColumnSpan(panel_Conditions, 2);
		panel_Conditions.Name = "panel_Conditions";

		resources.ApplyResources(linkLabel_AddCondition, "linkLabel_AddCondition");
		tableLayout_Main.SetColumnSpan(linkLabel_AddCondition, 2);
		linkLabel_AddCondition.Name = "linkLabel_AddCondition";
		linkLabel_AddCondition.TabStop = true;
		linkLabel_AddCondition.LinkClicked += linkLabel_AddCondition_LinkClicked;

		tableLayout_Main.SetColumnSpan(label_Actions, 2);
		resources.ApplyResources(label_Actions, "label_Actions");
		label_Actions.Name = "label_Actions";

		resources.ApplyResources(panel_Actions, "panel_Actions");
		tableLayout_Main.SetColumnSpan(panel_Actions, 2);
		panel_Actions.Name = "panel_Actions";

		resources.ApplyResources(linkLabel_AddAction, "linkLabel_AddAction");
		tableLayout_Main.SetColumnSpan(linkLabel_AddAction, 2);
		linkLabel_AddAction.Name = "linkLabel_AddAction";
		linkLabel_AddAction.TabStop = true;
		linkLabel_AddAction.LinkClicked += linkLabel_AddAction_LinkClicked;

		tableLayout_Main.SetColumnSpan(label_Exceptions, 2);
		resources.ApplyResources(label_Exceptions, "label_Exceptions");
		label_Exceptions.Name = "label_Exceptions";

		resources.ApplyResources(panel_Exceptions, "panel_Exceptions");
		tableLayout_Main.SetColumnSpan(panel_Exceptions, 2);
		panel_Exceptions.Name = "panel_Exceptions";

		resources.ApplyResources(linkLabel_AddException, "linkLabel_AddException");
		tableLayout_Main.SetColumnSpan(linkLabel_AddException, 2);
		linkLabel_AddException.Name = "linkLabel_AddException";
		linkLabel_AddException.TabStop = true;
		linkLabel_AddException.LinkClicked += linkLabel_AddException_LinkClicked;

		resources.ApplyResources(panel_Buttons, "panel_Buttons");
		panel_Buttons.Controls.Add(button_Save);
		panel_Buttons.Controls.Add(button_Cancel);
		panel_Buttons.Name = "panel_Buttons";

		button_Save.IsHighlighted = true;
		resources.ApplyResources(button_Save, "button_Save");
		button_Save.Name = "button_Save";
		button_Save.Click += button_Save_Click;

		resources.ApplyResources(button_Cancel, "button_Cancel");
		button_Cancel.Name = "button_Cancel";
		button_Cancel.Click += button_Cancel_Click;

		realPosition.Parent = this;
		realPosition.SettingsPath = "RestoreState.FormEditRule";

		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Dpi;
		Controls.Add(scrollPanel_Content);
		Controls.Add(panel_Buttons);
		DoubleBuffered = true;
		ShowIcon = false;
		ShowInTaskbar = true;
		Name = "FormEditRule";
		realPosition.SetRestoreLocation(this, true);
		scrollPanel_Content.ResumeLayout(false);
		scrollPanel_Content.PerformLayout();
		tableLayout_Main.ResumeLayout(false);
		tableLayout_Main.PerformLayout();
		panel_Match.ResumeLayout(false);
		panel_Match.PerformLayout();
		panel_Buttons.ResumeLayout(false);
		panel_Buttons.PerformLayout();
		((System.ComponentModel.ISupportInitialize)realPosition).EndInit();
		((System.ComponentModel.ISupportInitialize)this).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}

	// Helper classes for rows
	private class ComboItem<T>
	{
		public T Value { get; }
		public string DisplayText { get; }

		public ComboItem(T value, string displayText)
		{
			Value = value;
			DisplayText = displayText;
		}

		public override string ToString() => DisplayText;
	}

	private class ConditionRow
	{
		public ComboBoxWithDataGrid ConditionCombo { get; set; }
		public ComboBoxWithDataGrid OperatorCombo { get; set; }
		public Control ValueControl { get; set; }
		public ControlToolStripButton RemoveButton { get; set; }
		public ConditionType CurrentConditionType { get; set; }
	}

	private class ActionRow
	{
		public ComboBoxWithDataGrid ActionCombo { get; set; }
		public Control ValueControl { get; set; }
		public ControlToolStripButton RemoveButton { get; set; }
	}

	private class ExceptionRow
	{
		public ComboBoxWithDataGrid ExceptionCombo { get; set; }
		public ComboBoxWithDataGrid OperatorCombo { get; set; }
		public Control ValueControl { get; set; }
		public ControlToolStripButton RemoveButton { get; set; }
	}

	private sealed class RuleAddressTextBox : ControlTextBoxWithControl
	{
		public RuleAddressTextBox(MatchType matchType)
		{
			MatchType = matchType;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]	
		public MatchType MatchType { get; set; }
	}

	/// <summary>
	/// Text box for the header words of a rule ("Header: value" entries, split on the separators),
	/// with a button inside that edits the entries in the word list form in its header mode.
	/// </summary>
	private sealed class ControlTextBoxHeaderWords : ControlTextBoxWithControl
	{
		private readonly ControlToolStripButton editButton;

		public ControlTextBoxHeaderWords()
		{
			editButton = new ControlToolStripButton
			{
				ImageList = RenriVel.MultiResImageResources.Edit,
				Style = ButtonDisplayStyle.Image,
				TabStop = false,
				CanUseNativeControl = false,
				Cursor = Cursors.Default
			};
			editButton.Click += (_, _) =>
			{
				using var formWords = new wizardRuleFormWordSelector(Text.Split(SeparatorChars).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray(), true);
				if (formWords.ShowDialog(FindForm()) == DialogResult.OK)
				{
					Text = string.Join(SeparatorWithSpace, formWords.Words);
				}
			};
			Controls.Add(editButton);
			ContainedControl = editButton;
		}

		/// <summary>
		/// Sets the padding of the edit button inside the box.
		/// </summary>
		public void ApplyButtonPadding(Padding padding)
		{
			editButton.Padding = padding;
		}
	}

	private sealed class RuleAddressSelector : wizardRuleFormAddressSelector
	{
		private readonly MatchType matchType;

		public RuleAddressSelector(string[] addresses, MatchType matchType) : base(
				[.. addresses.Select(address => new AddressWithMatchType(address, GetSelectorMatchType(matchType)).ToSieve())],
				new RuleFromAddressUIConfiguration()
				{
					AllowedMatchType = [GetSelectorMatchType(matchType)],
					SingleMatchType = true
				}
			)
		{
			this.matchType = GetSelectorMatchType(matchType);
			textAddress.PlaceholderText = this.matchType.ToPlaceholderString();
		}

		public string[] Values => [.. dataSource.OrderBy(address => address.Address).Select(address => address.EscapedAddress)];

		protected override MatchType DefaultMatchType => matchType;

		protected override bool ShowMatchTypeCombo => false;

		private static MatchType GetSelectorMatchType(MatchType matchType) => matchType switch
		{
			MatchType.Domain => MatchType.ExactMatch,
			_ => matchType
		};
	}

	private class TextBoxSelectMailFolder : RenriVel.UI.Controls.ControlTextBoxSelectFolder
	{
		private static RenriVel.UI.Controls.Folders.controlMailFolders CreateControl(bool showArchive, Func<RenriVel.Accounts.IAccount, bool> accountPredicate)
		{
			var control = new RenriVel.UI.Controls.Folders.controlMailFolders
			{
				ShowArchive = showArchive,
				AccountPredicate = accountPredicate
			};

			control.Load += (_, _) =>
			{
				if (control.TreeView.Nodes.Count == 1)
				{
					control.TreeView.Nodes[0].Expand();
				}
			};

			return control;
		}

		public TextBoxSelectMailFolder(bool showArchive, Func<RenriVel.Accounts.IAccount, bool> accountPredicate) : base(CreateControl(showArchive, accountPredicate))
		{
			folderType = RenriVel.Storage.Application.FolderType.Mail;
		}
	}

	private partial class RuleScopeCategoryComboBox : RenriVel.UI.Controls.ComboBoxCategory
	{
		private RenriVel.Accounts.IAccount[] accounts;
		private readonly RenriVel.Storage.Application.ItemType parentType;
		private readonly bool allowCustom;
		private readonly HashSet<string> transientCategoryNames;

		public RuleScopeCategoryComboBox(IEnumerable<RenriVel.Accounts.IAccount> accounts, RenriVel.Storage.Application.ItemType parentType, IEnumerable<string> transientCategoryNames = null, bool allowCustom = true)
		{
			this.accounts = accounts.ToArray();
			this.parentType = parentType;
			this.allowCustom = allowCustom;
			this.transientCategoryNames = transientCategoryNames?.ToHashSet(StringComparer.OrdinalIgnoreCase) ?? new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		}

		public void UpdateAccounts(IEnumerable<RenriVel.Accounts.IAccount> accounts)
		{
			this.accounts = accounts.ToArray();
		}

		public void SetSelectedCategoryNames(IEnumerable<string> categoryNames)
		{
			var selectedNames = categoryNames.ToList();
			if (allowCustom)
			{
				var sharedNames = GetSharedCategoryNames(accounts, parentType);
				transientCategoryNames.UnionWith(selectedNames.Where(name => !sharedNames.Contains(name)));
			}

			selectedItems.Clear();
			selectedItems.UnionWith(selectedNames);
			ReloadSource();
			Invalidate();
		}

		public virtual void ReloadSource()
		{
			var sharedNames = GetSharedCategoryNames(accounts, parentType);
			var sharedCategories = RenriVel.UI.Categories.CommonOperations
				.GetUICategories(parentType, Array.Empty<string>(), accounts)
				.ToList()
				.Where(c => c.Type != RenriVel.UI.Categories.UICategory.UICategoryType.Regular || c.CategoryName is not null && sharedNames.Contains(c.CategoryName))
				.ToList();
			var transientNames = transientCategoryNames.Where(name => !sharedCategories.Any(category => category.CategoryName?.Equals(name, StringComparison.OrdinalIgnoreCase) == true)).ToArray();
			var selectedNames = selectedItems.Where(item => item is null || sharedNames.Contains(item) || transientCategoryNames.Contains(item)).ToArray();

			SetUICategoriesAsSource(sharedCategories, selectedNames.ToArray(), parentType);

			if (items is not null)
			{
				var custom = items.OfType<RenriVel.UI.Categories.UICategory>().FirstOrDefault(item => item.Type != RenriVel.UI.Categories.UICategory.UICategoryType.Regular);
				int insertIndex = custom is not null ? items.IndexOf(custom) : items.Count;
				foreach (var name in transientNames)
				{
					items.Insert(insertIndex++, new TransientCategoryItem(name));
				}

				if (allowCustom)
				{
					items.Add(new CustomCategoryOptionItem());
				}
			}
		}

		protected override System.Drawing.Image GetItemImage(IUICheckableItem item)
		{
			return item is CustomCategoryOptionItem ? null : base.GetItemImage(item);
		}

		protected override void OnOwnerDraw(ComboBoxOwnerDrawEventArgs e)
		{
			var selectedNames = selectedItems.OfType<string>().ToHashSet(StringComparer.OrdinalIgnoreCase);
			if (items?.OfType<TransientCategoryItem>().Any(item => selectedNames.Contains(item.Id)) != true)
			{
				base.OnOwnerDraw(e);
				return;
			}

			string text = string.Join(", ", items?.Where(item => selectedNames.Contains(item.Id)).Select(item => item.DisplayName) ?? []);
			RenriVel.Common.UI.TextRendererEx.DrawText(e.Graphics, text, Font, e.Bounds, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
		}

		protected override void OnDropDownClosed(IUICheckableItem selectedItem)
		{
			if (selectedItem is CustomCategoryOptionItem)
			{
				AddCustomCategory();
				return;
			}

			if (selectedItem is not TransientCategoryItem transientCategory)
			{
				base.OnDropDownClosed(selectedItem);
				return;
			}

			selectedItems.Remove(null);
			if (selectedItems.RemoveWhere(item => item?.Equals(transientCategory.Id, StringComparison.OrdinalIgnoreCase) == true) == 0)
			{
				selectedItems.Add(transientCategory.Id);
			}

			OnSelectionChanged();
		}

		private void AddCustomCategory()
		{
			using var dlg = new wizardRuleFormCategorySelectorAddCustom();
			if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
			{
				return;
			}

			string customTagName = dlg.TagName?.Trim();
			if (string.IsNullOrWhiteSpace(customTagName))
			{
				return;
			}

			selectedItems.Remove(null);
			if (!selectedItems.OfType<string>().Any(item => item.Equals(customTagName, StringComparison.OrdinalIgnoreCase)))
			{
				selectedItems.Add(customTagName);
			}

			transientCategoryNames.Add(customTagName);
			ReloadSource();
			OnSelectionChanged();
		}
	}
}
