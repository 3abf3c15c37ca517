/*
 * Edits one mail rule: its name, the accounts it applies to, when it runs, the match mode, and
 * rows of conditions, actions and exceptions. The internal constructors take a ready UIRule and
 * load it at once; the public one takes an IRule or null and loads an existing rule in OnLoad.
 * Both run Init, which builds the controls, hooks up change tracking and fills the When and Scope
 * combos. The Scope list depends on the When selection, so each When change rebuilds it and
 * carries the earlier selection over. When a server account is passed in, Scope is locked to that
 * account and When offers only OnReceive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.Rules;
using RenriVel.Collections;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Filters;
using RenriVel.Filters.UserRules;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OnlineMeeting.Zoom;
using RenriVel.Protocols.Pop3;
using RenriVel.QuickActions;
using RenriVel.RestoreState;
using RenriVel.Storage.Rule;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.UI.Controls;
using RenriVel.UI.Themes;
using RenriVel.Resources.UI;
using Microsoft.Win32;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.UI.Forms
{
public partial class FormEditRule : BorderlessBaseForm {

	/// <summary>
	/// Starts as AllAccounts. GetAllAccountsCaption and GetUnspecifiedLocalRuleScope only give a
	/// different result when this holds AllLocalAccounts.
	/// </summary>
	private Storage.Rule.RuleScope loadedLocalRuleScope = Storage.Rule.RuleScope.AllAccounts;
	private readonly List<ConditionRow> conditionRows = [];
	private readonly List<ActionRow> actionRows = [];
	private readonly List<ExceptionRow> exceptionRows = [];
	private readonly Dictionary<ConditionType, BindableList<object>> cachedOperatorItems = [];
	private UIRule composedRule;
	private readonly IRule existingRule;
	private readonly IServerRulesAccount account;
	private readonly RuleInvocation defaultInvocation;
	private RuleEditorOptions cachedRuleEditorOptions;
	private BindableList<object> cachedConditionItems;
	private BindableList<object> cachedActionItems;
	private BindableList<object> cachedExceptionItems;
	/// <summary>
	/// While true, RefreshScopeComboForWhenChange returns at once and leaves the Scope combo
	/// untouched.
	/// </summary>
	private bool suppressScopeRefresh;
	/// <summary>
	/// Once set, InitializeScopeCombo shows the all-accounts caption even for a rule that uses a
	/// specific account.
	/// </summary>
	private bool scopeChangedByUser;
	/// <summary>
	/// OnFormClosing asks about discarding changes only while this is true.
	/// </summary>
	private bool anythingChanged;
	private bool suppressChangeTracking = true;
	/// <summary>
	/// Lets the form close without the discard prompt even when anythingChanged is set.
	/// </summary>
	private bool suppressClosePrompt;
	private readonly bool saveDraftOnly;
	/// <summary>
	/// Compared case-insensitively; filled from the rule's addCategoriesData only when a
	/// prepareRuleForSave callback is given.
	/// </summary>
	private readonly HashSet<string> transientCategoryNames = new(StringComparer.OrdinalIgnoreCase);
	private readonly UIRule sourceUiRule;
	private readonly Action<UIRule> prepareRuleForSave;
	private const int MaxVisibleConditionRows = 3;
	private const int MaxVisibleActionRows = 1;
	private const int MaxVisibleExceptionRows = 1;
	private IContainer components;
	private ScrollPanel scrollPanel_Content;
	private TableLayoutPanelEx tableLayout_Main;
	private LabelEx label_Name;
	private ControlTextBox text_Name;
	private LabelEx label_Scope;
	private ScopeComboBoxWithOptions combo_Scope;
	private LabelEx label_When;
	private ComboBoxWithOptions combo_When;
	private LabelEx label_Match;
	private FlowLayoutPanel panel_Match;
	private ControlRadioButton radio_MatchAll;
	private ControlRadioButton radio_MatchAny;
	private SemiboldLabel label_Conditions;
	private TableLayoutPanelEx panel_Conditions;
	private LinkLabelEx linkLabel_AddCondition;
	private SemiboldLabel label_Actions;
	private TableLayoutPanelEx panel_Actions;
	private LinkLabelEx linkLabel_AddAction;
	private SemiboldLabel label_Exceptions;
	private TableLayoutPanelEx panel_Exceptions;
	private LinkLabelEx linkLabel_AddException;
	private FlowLayoutPanel panel_Buttons;
	private ControlButton button_Save;
	private ControlButton button_Cancel;
	private RealPosition realPosition;
	private readonly Dictionary<ExceptionType, BindableList<object>> cachedExceptionOperatorItems = [];
	/// <summary>
	/// sourceUiRule and composedRule point to the same passed instance, and existingRule stays
	/// null. OnLoad therefore takes the draft or default-rows branch, and because sourceUiRule is
	/// set it adds no default Subject condition.
	/// </summary>
	internal FormEditRule(UIRule uiRule, IServerRulesAccount account = null, Action<UIRule> prepareRuleForSave = null) {
		sourceUiRule = uiRule;
		composedRule = uiRule;
		this.account = account;
		defaultInvocation = RuleInvocation.OnReceive;
		this.prepareRuleForSave = prepareRuleForSave;
		if (prepareRuleForSave != null && uiRule.addCategoriesData != null)
			transientCategoryNames.UnionWith(uiRule.addCategoriesData);
		Init();
		LoadFromRule();
	}

	/// <summary>
	/// The chained constructor, with Init and LoadFromRule, runs before this assignment, so only
	/// OnLoad and later code see the value passed here.
	/// </summary>
	internal FormEditRule(UIRule uiRule, bool saveDraftOnly, IServerRulesAccount account = null, Action<UIRule> prepareRuleForSave = null) :
		this(uiRule, account, prepareRuleForSave) {
		this.saveDraftOnly = saveDraftOnly;
	}

	internal UIRule EditedRule { get; private set; }

	/// <summary>
	/// A null rule gives a fresh UIRule with the requested invocation. Otherwise the checks below
	/// can throw before Init, so a rejected rule never builds any controls.
	/// </summary>
	public FormEditRule(IRule rule = null, IServerRulesAccount account = null, RuleInvocation defaultInvocation = RuleInvocation.OnReceive) {
		this.existingRule = rule;
		this.account = account;
		this.defaultInvocation = defaultInvocation;

		if (rule == null) {
			composedRule = new UIRule { invocation = this.defaultInvocation };
		} else {
			// A LocalRule whose Type is None is rejected before it is deserialized.
			if (rule is LocalRule local && local.Type == RuleType.None)
				throw new InvalidOperationException(Resources.UI.Forms.CannotEditRuleWhichHasn);

			deserializeComposeRule();

			if (!composedRule.CanBeEditedInUI)
				throw new InvalidOperationException(Resources.UI.Forms.CannotEditServerRule);
		}

		Init();
	}

	/// <summary>
	/// Layout is suspended from before InitializeComponent until all setup below is done. In design
	/// mode only the controls are built, with no events, combos or theme.
	/// </summary>
	private void Init() {
		SuspendLayout();
		InitializeComponent();
		UpdateSectionLabelVisibility();

		if (!UIUtils.DesignMode) {
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

			text_Name.TextChanged += (_, _) => MarkAsChanged();
			combo_Scope.TextChanged += Combo_Scope_TextChanged;
			combo_Scope.SelectedOptionsChanged += (_, _) => ScopeChangedByUser();
			combo_When.TextChanged += Combo_When_TextChanged;
			radio_MatchAll.CheckedChanged += (_, _) => MarkAsChanged();
			radio_MatchAny.CheckedChanged += (_, _) => MarkAsChanged();

			// The Scope combo is filled before the When combo has options. GetSelectedWhenOptions
			// then finds no selection and falls back to default(WhenOption).
			InitializeScopeCombo();
			InitializeWhenCombo();
			ApplyMatchConditionEnabledState();

			// The label and the text box are enabled together, from the account's editor options.
			label_Name.Enabled = text_Name.Enabled = GetOptionsForAccount().EditableName;

			// With no supported exception types, the link for adding exceptions is hidden.
			if (GetOptionsForAccount().SupportedExceptions.Count == 0)
				linkLabel_AddException.Visible = false;

			// Only a brand-new rule gets the default When selection here; an existing rule keeps
			// whatever LoadFromRule sets.
			if (existingRule == null)
				SetWhenOptions(CreateWhenOptions(GetDefaultWhenOptions()));

			ThemeSetter.SetThemeForControl(this);
		}

		ResumeLayout();
	}

    /// <summary>
    /// Existing rules get the edit title and are loaded here. New non-draft rules get one Subject
    /// condition, only when no source UIRule was given, and one MoveToFolder action whenever no
    /// action exists. Change tracking is reset after the rows are in place.
    /// </summary>
    protected override void OnLoad(EventArgs e) {
		base.OnLoad(e);

		if (existingRule != null) {
			Text = Resources.UI.Rules.EditRuleTitle;
			button_Save.Text = Resources.UI.Forms.SaveRule;
			LoadFromRule();
		} else if (saveDraftOnly) {
			button_Save.Text = Resources.UI.Forms.SaveChanges;
		} else {
			if (sourceUiRule == null && conditionRows.Count == 0)
				AddConditionRow(ConditionType.Subject);
			if (actionRows.Count == 0)
				AddActionRow(ActionType.MoveToFolder);
		}

		ResetChangeTracking();
		AdjustFormHeightForVisibleRows();
	}

	/// <summary>
	/// Unsubscribes from the CultureChanger singleton so it no longer calls into a disposed form;
	/// this runs only when components exist.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Escape goes through Close, so OnFormClosing and its discard prompt still apply.
	/// </summary>
	protected override bool ProcessDialogKey(Keys keyData) {
		var keyEventArgs = new KeyEventArgs(keyData);

		if (keyEventArgs.KeyCode == Keys.Escape) {
			Close();
			return true;
		}

		return base.ProcessDialogKey(keyData);
	}

	protected override void OnFormClosing(FormClosingEventArgs e) {
		// Prompts only when nothing has cancelled the close yet, the prompt isn't suppressed and
		// something changed. Any answer other than Yes keeps the form open.
		if (!e.Cancel && !suppressClosePrompt && anythingChanged) {
			var dialogResult = RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.ChangesMadeToRuleDiscard, Resources.UI_base.DiscardChanges, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dialogResult != DialogResult.Yes)
				e.Cancel = true;
		}

		base.OnFormClosing(e);
	}

	/// <summary>
	/// For a server account the combo shows the binding account's name plus the server-rule suffix,
	/// has no options and is disabled. Otherwise the selection defaults to
	/// GetInitialScopeAccountIds, which here returns every scope account for the current When
	/// options.
	/// </summary>
	private void InitializeScopeCombo(IEnumerable<string> selectedAccountIds = null) {
		if (account != null) {
			var managingAccount = AccountUtils.GetBindingAccount(account);
			combo_Scope.SetOptions([]);
			combo_Scope.Text = managingAccount.Configuration.AccountName + " (" + Resources.UI.Rules.ServerRuleSuffix + ")";
			combo_Scope.Enabled = false;
			return;
		}

		combo_Scope.ConfigureAllAccountsCaption(GetAllAccountsCaption());
		combo_Scope.ShowAllAccountsCaption = !composedRule.usingAccount || scopeChangedByUser;
		combo_Scope.SetOptions(CreateScopeOptions(selectedAccountIds ?? GetInitialScopeAccountIds()));
	}

	private string GetAllAccountsCaption() {
		switch (loadedLocalRuleScope) {
			case Storage.Rule.RuleScope.AllLocalAccounts:
				return Resources.UI.Forms.AllLocalAccounts;
			case Storage.Rule.RuleScope.AllAccounts:
			default:
				return Resources.UI.Forms.AllAccounts;
		}
	}

	/// <summary>
	/// Any loaded scope other than AllLocalAccounts maps to AllAccounts.
	/// </summary>
	private Storage.Rule.RuleScope GetUnspecifiedLocalRuleScope() {
		if (loadedLocalRuleScope != Storage.Rule.RuleScope.AllLocalAccounts)
			return Storage.Rule.RuleScope.AllAccounts;

		return Storage.Rule.RuleScope.AllLocalAccounts;
	}

	/// <summary>
	/// An option is selected if its own ID was chosen, if it is the root of a chosen account, or if
	/// it is bound directly to a chosen MailAccount. Example: choosing child C under root R also
	/// selects R. Options are produced lazily.
	/// </summary>
	private IEnumerable<ScopeOptionItem> CreateScopeOptions(IEnumerable<string> selectedAccountIds) {
		var selectedIds = new HashSet<string>(selectedAccountIds, StringComparer.Ordinal);
		var selectedRootIds = new HashSet<string>(
			Program.AccountManager.AllAccounts
				.Where(a => selectedIds.Contains(a.Configuration.ConfigurationUID))
				.Select(a => (AccountUtils.GetRootAccount(a) ?? a).Configuration.ConfigurationUID),
			StringComparer.Ordinal);

		var (accounts, withProtocol) = GetScopeAccounts();
		foreach (var account in accounts) {
			var id = account.Configuration.ConfigurationUID;
			var isSelected = selectedRootIds.Contains(id)
				|| selectedIds.Contains(id)
				|| IsDirectAccountOfSelectedMailAccount(account, selectedIds);

			yield return withProtocol
				? new ScopeOptionItemWithProtocol(account, isSelected)
				: new ScopeOptionItem(account, isSelected);
		}
	}

	/// <summary>
	/// Checks only the immediate BindingAccount, not further ancestors.
	/// </summary>
	private static bool IsDirectAccountOfSelectedMailAccount(IAccount account, HashSet<string> selectedIds) {
		return account is IBindableAccount { BindingAccount: MailAccount managingMailAccount } &&
			   selectedIds.Contains(managingMailAccount.Configuration.ConfigurationUID);
	}

	/// <summary>
	/// Depth-first pre-order walk: each account comes before all accounts nested under it.
	/// </summary>
	private static IEnumerable<IAccount> GetAllAccounts(IEnumerable<IAccount> accounts) {
		foreach (var account in accounts) {
			yield return account;

			if (account is not IBindingAccount bindingAccount)
				continue;

			foreach (var child in GetAllAccounts(bindingAccount.Accounts))
				yield return child;
		}
	}

	/// <summary>
	/// With OnReceive selected: receive accounts that aren't excluded, plus send accounts if OnSend
	/// is also chosen, and protocol display only then. With OnSend but no OnReceive: send accounts,
	/// plus receive accounts when another option is also chosen. Otherwise: folder owners, without
	/// protocol display.
	/// </summary>
	private (IEnumerable<IAccount> Accounts, bool WithProtocol) GetScopeAccounts() {
		var selectedWhenOptions = GetSelectedWhenOptions();

		if (selectedWhenOptions.Contains(WhenOption.OnReceive)) {
			var withSend = selectedWhenOptions.Contains(WhenOption.OnSend);
			return (GetAllAccounts(Program.AccountManager.Accounts)
				.Where(a =>
						!IsExcludedReceiveAccount(a) &&
						(IsReceiveAccount(a) ||
						 withSend && a is ISendAccount<Storage.Application.Mail.MailItem>)),
					withSend);
		}

		if (selectedWhenOptions.Contains(WhenOption.OnSend)) {
			return (GetAllAccounts(Program.AccountManager.Accounts)
					.Where(a =>
					{
						// The excluded-account filter applies only when more than one When option
						// is selected; OnSend alone lists every send account.
						if (selectedWhenOptions.Length > 1) {
							if (IsExcludedReceiveAccount(a))
								return false;

							if (IsReceiveAccount(a))
								return true;
						}

						return a is ISendAccount<Storage.Application.Mail.MailItem>;
					}),
				true);
		}

		return (GetFolderOwnerScopeAccounts(), false);
	}

	private static bool IsExcludedReceiveAccount(IAccount account) {
		// Exchange and Graph accounts of any non-default type never appear in receive-based scope
		// lists.
		return account switch {
			ExchangeAccount { ExchangeAccountType: not ExchangeAccount.EwsAccountType.Default } => true,
			MSGraphAccount { MSGraphAccountType: not MSGraphAccount.GraphAccountType.Default } => true,
			_ => false
		};
	}

	private static bool IsReceiveAccount(IAccount account) {
		return account is ISynchronizableMailAccount || account is Pop3Account;
	}

	/// <summary>
	/// For each mail account's root, deduplicated by ID, yields the root's non-excluded receive
	/// accounts, or the root itself when it has none.
	/// </summary>
	private static IEnumerable<IAccount> GetFolderOwnerScopeAccounts() {
		var folderOwners = Program.AccountManager.Accounts
			.Where(a => (a.AccountType & AccountType.Mail) != 0)
			.Select(a => AccountUtils.GetRootAccount(a) ?? a)
			.DistinctBy(a => a.Configuration.ConfigurationUID);

		foreach (var folderOwner in folderOwners) {
			var receiveAccounts = GetAllAccounts([folderOwner])
				.Where(a => !IsExcludedReceiveAccount(a) && IsReceiveAccount(a))
				.ToArray();

			if (receiveAccounts.Length == 0) {
				yield return folderOwner;
				continue;
			}

			foreach (var account in receiveAccounts)
				yield return account;
		}
	}

	private WhenOption[] GetSelectedWhenOptions() {
		var selected = combo_When.SelectedOptions.OfType<WhenOption>().ToArray();
		// An empty selection is treated as a single default(WhenOption).
		return selected.Length == 0 ? [default(WhenOption)] : selected;
	}

	private IEnumerable<string> GetAllScopeAccountIds() => GetScopeAccounts().Accounts.Select(a => a.Configuration.ConfigurationUID);

	/// <summary>
	/// For a server account, the root account, or the account itself when it has no root.
	/// </summary>
	private IEnumerable<string> GetInitialScopeAccountIds() {
		if (account != null) {
			var managingAccount = AccountUtils.GetRootAccount(account) ?? account;
			return [managingAccount.Configuration.ConfigurationUID];
		}

		return GetAllScopeAccountIds();
	}

	private IEnumerable<IAccount> GetSelectedScopeAccounts() {
		var selectedAccounts = combo_Scope.SelectedOptions.OfType<IAccount>();
		// An empty Scope selection means every scope account for the current When options.
		return selectedAccounts.Any() ? selectedAccounts : GetScopeAccounts().Accounts;
	}

	private IEnumerable<string> GetSelectedScopeAccountIds() => GetSelectedScopeAccounts().Select(a => a.Configuration.ConfigurationUID);

	/// <summary>
	/// Without a server account, the default local account is always added after the selected
	/// accounts, even if it is already among them.
	/// </summary>
	private IEnumerable<IAccount> GetScopeAccountsForTags() {
		if (account != null) {
			yield return AccountUtils.GetRootAccount(account) ?? account;
		} else {
			foreach (var scopeAccount in GetSelectedScopeAccounts())
				yield return scopeAccount;

			yield return Program.AccountManager.DefaultLocalAccount;
		}
	}

	private IEnumerable<ScopeOptionItem> GetCurrentScopeOptionItems() {
		return combo_Scope.DataGrid.DataSource?.OfType<ScopeOptionItem>() ?? [];
	}

	/// <summary>
	/// Example: " a, ,b " splits on commas and trims each part, and the empty middle part is
	/// dropped, giving ["a","b"].
	/// </summary>
	private static string[] ParseScopeAccountIds(string accountIds) {
		return string.IsNullOrWhiteSpace(accountIds)
			? []
			: accountIds.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
	}

	private void InitializeWhenCombo() {
		// Passes the current selection, possibly empty, which is not null. So CreateWhenOptions
		// keeps the selection as it is and does not fall back to OnReceive.
		SetWhenOptions(CreateWhenOptions(combo_When.SelectedOptions.OfType<WhenOption>()));
	}

	private void SetWhenOptions(IEnumerable<WhenOptionItem> options) {
		var optionItems = options.ToArray();
		combo_When.SetOptions(optionItems);
		// A single option, as in the server-account case, leaves the combo disabled.
		combo_When.Enabled = optionItems.Length > 1;
	}

	private void Combo_When_TextChanged(object sender, EventArgs e) {
		MarkAsChanged();
		RefreshScopeComboForWhenChange();
	}

	private void RefreshScopeComboForWhenChange() {
		if (account != null || suppressScopeRefresh)
			return;

		var previousOptions = GetCurrentScopeOptionItems().ToArray();
		var previousAccountIds = previousOptions.Select(i => i.Account.Configuration.ConfigurationUID).ToArray();
		var previousSelectedAccountIds = previousOptions
			.Where(i => i.Selected)
			.Select(i => i.Account.Configuration.ConfigurationUID)
			.ToHashSet(StringComparer.Ordinal);
		// Requires a non-empty list. Example: all 3 of 3 selected means the rebuilt list, which
		// may now hold 5 accounts, comes back fully selected; 2 of 3 selected carries only those
		// two IDs over.
		var wasAllSelected = previousAccountIds.Length > 0 && previousSelectedAccountIds.Count == previousAccountIds.Length;
		var selectedAccountIds = wasAllSelected ? GetAllScopeAccountIds() : previousSelectedAccountIds;

		InitializeScopeCombo(selectedAccountIds);

		var currentSelectedAccountIds = GetCurrentScopeOptionItems()
			.Where(i => i.Selected)
			.Select(i => i.Account.Configuration.ConfigurationUID)
			.ToHashSet(StringComparer.Ordinal);

		// If the rebuild changed which accounts are selected, the change is treated as a user
		// scope change.
		if (!previousSelectedAccountIds.SetEquals(currentSelectedAccountIds))
			ScopeChangedByUser();

		RefreshTagValueControlsForScope();
	}

	private IEnumerable<WhenOptionItem> CreateWhenOptions(IEnumerable<WhenOption> selectedOptions = null) {
		// A null selection defaults to OnReceive alone.
		var selection = selectedOptions?.ToHashSet() ?? [WhenOption.OnReceive];
		var options = new List<WhenOptionItem>();

		// ManuallyRun, OnSend, Every10Minutes and Archiving are offered only for local rules;
		// server rules get OnReceive alone.
		if (account == null)
			options.Add(new WhenOptionItem(WhenOption.ManuallyRun, Resources.UI.Rules.WhenManuallyRun, selection.Contains(WhenOption.ManuallyRun)));

		options.Add(new WhenOptionItem(WhenOption.OnReceive, Resources.UI.Forms.OnReceive, selection.Contains(WhenOption.OnReceive)));

		if (account == null) {
			options.Add(new WhenOptionItem(WhenOption.OnSend, Resources.UI.Forms.OnSend, selection.Contains(WhenOption.OnSend)));
			options.Add(new WhenOptionItem(WhenOption.Every10Minutes, Resources.UI.Rules.WhenEvery10Minutes, selection.Contains(WhenOption.Every10Minutes)));
			options.Add(new WhenOptionItem(WhenOption.Archiving, Resources.UI.Rules.WhenArchiving, selection.Contains(WhenOption.Archiving)));
		}

		return options;
	}
}
}
