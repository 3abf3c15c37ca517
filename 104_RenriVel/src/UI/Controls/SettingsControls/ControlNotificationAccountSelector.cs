/*
 * A settings control that lets the user choose which account a page of notification or AI settings
 * applies to, with a first entry standing for the defaults of all accounts. Reload rebuilds the
 * combo list from the account manager, walking nested binding accounts and filtering by the
 * selector type and the notification handlers. Changing the selection shows or hides an inline
 * override hint and raises two events. The hint is built from a localized sentence split on {0}
 * and {1} into labels and two sample checkboxes, and it is rebuilt whenever the UI culture
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.UI.Controls;
using RenriVel.UI.Notifications;
using RenriVel.Utils;
using SR = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlNotificationAccountSelector : AutomationViewUserControl
{
    /// <summary>
    /// Chooses which accounts Reload lists: Email and AI have their own configuration checks, while
    /// Chat is decided only by the chat notification handlers.
    /// </summary>
    public enum AccountSelectorType
    {
        Email,
        Chat,
        AI
    }

    private ControlCheckBoxWithDefaultState? checkOverrideHintUnchecked;

    //override hint feature
    private ControlCheckBoxWithDefaultState? checkOverrideHintChecked;

    /// <summary>
    /// Filled by Reload for Email and Chat only; for AI it stays empty, which is harmless because
    /// AI accounts never reach the handler check.
    /// </summary>
    private readonly List<INotificationHandler> filteredNotificationHandlers = [];
    /// <summary>
    /// Set while the sample checkboxes are being reset, so the CheckStateChanged events that the
    /// reset raises do not re-enter the handler.
    /// </summary>
    private bool overrideHintReset;
    //end override hint feature

    private AccountSelectorType accountType = AccountSelectorType.Email;

    /// <summary>
    /// The combo shows each entry through ToString, so a null account shows the "default for all
    /// accounts" text.
    /// </summary>
    private class UIAccount(IAccount? account)
    {
        public IAccount? Account { get; } = account;

        public override string ToString()
        {
            return Account?.Configuration.AccountName ?? SR.NotificationSettingsDefaultForAllAccounts;
        }
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components;

    /// <summary>
    /// The hint samples are built before Reload because Reload ends by updating the visibility of
    /// their panel.
    /// </summary>
    public ControlNotificationAccountSelector()
    {
        InitializeComponent();
        RecreateOverrideHintSamples();
        // In the designer there is no account manager to read, so loading and event wiring happen
        // only at run time.
        if (!UIUtils.DesignMode)
        {
            Reload();

            comboAccountSelector.SelectedIndexChanged += ComboAccountSelector_SelectedIndexChanged;
            CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }
    }

    /// <summary>
    /// The hint visibility is updated before the events are raised, so listeners see the panel
    /// already matching the new selection.
    /// </summary>
    private void ComboAccountSelector_SelectedIndexChanged(object? sender, EventArgs e)
    {
        UpdateOverrideHintVisibility();
        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        SelectedAccountChanged?.Invoke(this, SelectedAccount);
    }

    public event EventHandler? SelectedIndexChanged;
    public event EventHandler<IAccount?>? SelectedAccountChanged;

    [Browsable(true)]
    [Localizable(true)]
    [DefaultValue("")]
    public string AccountLabelText
    {
        get
        {
            return labelAccountSelector.Text;
        }
        set
        {
            labelAccountSelector.Text = value;
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ComboBoxWithDataGrid AccountSelector
    {
        get { return comboAccountSelector; }
    }

    [Browsable(true)]
    [DefaultValue(0)]
    public int SelectedIndex
    {
        get { return comboAccountSelector.SelectedIndex; }
        set { comboAccountSelector.SelectedIndex = value; }
    }

    /// <summary>
    /// Returns null both for the default entry and for any item that is not a UIAccount, such as
    /// the designer's placeholder string before the first Reload.
    /// </summary>
    public IAccount? SelectedAccount
    {
        get
        {
            var account = (comboAccountSelector.SelectedItem as UIAccount);
            return account?.Account;
        }
    }

    [Browsable(true)]
    [DefaultValue(AccountSelectorType.Email)]
    public AccountSelectorType AccountType
    {
        get { return accountType; }
        // Every change rebuilds the list at run time, and the previous selection is not restored
        // afterwards.
        set
        {
            accountType = value;
            if (!UIUtils.DesignMode)
            {
                Reload();
            }
        }
    }

    /// <summary>
    /// Index 0 is always the default entry, and accounts follow in the depth-first order of
    /// GetAllAccounts.
    /// </summary>
    public void Reload()
    {
        filteredNotificationHandlers.Clear();
        switch (AccountType)
        {
            case AccountSelectorType.Email:
                filteredNotificationHandlers.AddRange(NotificationUtils.GetMailNotificationHandlersForSettings());
                break;

            case AccountSelectorType.Chat:
                filteredNotificationHandlers.AddRange(NotificationUtils.GetChatNotificationHandlersForSettings());
                break;
        }

        comboAccountSelector.Items.Clear();
        comboAccountSelector.Items.Add(new UIAccount(null));

        // IsAccountSupported is a first filter; the loop then applies the checks for each selector
        // type.
        foreach (var account in GetAllAccounts(Program.AccountManager.Accounts).Where(IsAccountSupported))
        {
            // IceWarp archive IMAP accounts are dropped from the Email and AI lists even when
            // their configuration would otherwise qualify.
            if ((AccountType == AccountSelectorType.Email || AccountType == AccountSelectorType.AI) && account.Configuration is IceWarpArchiveImapAccountConfiguration)
            {
                continue;
            }
            // An Email account without mail notification settings is not dropped here; it falls
            // through to the handler check below.
            if (AccountType == AccountSelectorType.Email && account.Configuration is IAccountConfigurationWithMailNotificationSettings)
            {
                // Exchange accounts qualify only with the Basic EWS type; every other account type
                // is added directly.
                if (account is not ExchangeAccount exchangeAccount || exchangeAccount.ExchangeAccountType == ExchangeAccount.EwsAccountType.Basic)
                {
                    comboAccountSelector.Items.Add(new UIAccount(account));
                }
            }
            else if (AccountType == AccountSelectorType.AI && account.Configuration is IAccountConfigurationWithAISettings)
            {
                if (account is not ExchangeAccount exchangeAccount || exchangeAccount.ExchangeAccountType == ExchangeAccount.EwsAccountType.Basic)
                {
                    comboAccountSelector.Items.Add(new UIAccount(account));
                }
            }
            else
            {
                // The break adds an account once, even when several handlers accept it.
                foreach (var filteredNotificationHandler in filteredNotificationHandlers)
                {
                    if (filteredNotificationHandler.IsCompatibleAccount(account))
                    {
                        comboAccountSelector.Items.Add(new UIAccount(account));
                        break;
                    }
                }
            }
        }

        UpdateOverrideHintVisibility();
    }

    /// <summary>
    /// Chat uses the default arm, so it has the same requirement as Email here.
    /// </summary>
    private bool IsAccountSupported(IAccount account)
    {
        return AccountType switch
        {
            AccountSelectorType.Email => account.Configuration is IAccountConfigurationWithNotificationSettings,
            AccountSelectorType.AI => account.Configuration is IAccountConfigurationWithAISettings,
            _ => account.Configuration is IAccountConfigurationWithNotificationSettings
        };
    }

    /// <summary>
    /// Yields each binding account before its sub-accounts, recursing to any depth; for example
    /// A(B(C)), D gives A, B, C, D.
    /// </summary>
    private static IEnumerable<IAccount> GetAllAccounts(IEnumerable<IAccount> accounts)
    {
        foreach (var account in accounts)
        {
            yield return account;
            if (account is IBindingAccount bindingAccount)
            {
                foreach (var subAccount in GetAllAccounts(bindingAccount.Accounts))
                {
                    yield return subAccount;
                }
            }
        }
    }

    /// <summary>
    /// Clicking either sample puts both back to their fixed states and then shows an explanation,
    /// so the samples work as a demonstration rather than as a setting.
    /// </summary>
    private void checkOverrideHint_CheckStateChanged(object? sender, EventArgs e)
    {
        if (overrideHintReset)
        {
            return;
        }

        // Nothing is reset until both samples have been created.
        if (checkOverrideHintUnchecked == null || checkOverrideHintChecked == null)
        {
            return;
        }

        overrideHintReset = true;
        checkOverrideHintUnchecked.CheckState = CheckState.Unchecked;
        checkOverrideHintChecked.CheckState = CheckState.Checked;
        overrideHintReset = false;

        RenriVel.Common.UI.MessageBox.Show(this, SR.NotificationSettingsOverrideHintMessage,
            SR.NotificationSettingsOverrideHintTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void CultureChanger_CultureChanged(object? sender, EventArgs e)
    {
        //May happen that texts retrieved from resources are updated on language switch, so recreate override hints
        RecreateOverrideHintSamples();
    }

    /// <summary>
    /// Old checkbox handlers are detached before the controls are disposed, and columns are cleared
    /// so each rebuild starts from an empty row.
    /// </summary>
    private void RecreateOverrideHintSamples()
    {
        tableLayoutOverrideHintSamples.SuspendLayout();

        foreach (Control control in tableLayoutOverrideHintSamples.Controls)
        {
            if (control is ControlCheckBoxWithDefaultState controlCheckBoxWithDefaultState)
            {
                controlCheckBoxWithDefaultState.CheckStateChanged -= checkOverrideHint_CheckStateChanged;
            }
        }

        tableLayoutOverrideHintSamples.Controls.ClearAndDispose();
        tableLayoutOverrideHintSamples.ColumnStyles.Clear();
        tableLayoutOverrideHintSamples.ColumnCount = 0;

        //Split by {0} or {1}, but include those groups in output array as well
        var parts = Regex.Split(SR.NotificationSettingsOverrideHintInlineText, @"(\{[01]\})");
        var controlIndex = 0;

        foreach (string part in parts)
        {
            if (!string.IsNullOrEmpty(part))
            {
                tableLayoutOverrideHintSamples.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tableLayoutOverrideHintSamples.ColumnCount++;

                var control = part switch
                {
                    "{0}" => checkOverrideHintUnchecked = CreateOverrideHintCheckBox(false),
                    "{1}" => checkOverrideHintChecked = CreateOverrideHintCheckBox(true),
                    _ => (Control)CreateOverrideHintLabel(part)
                };

                // The tab order follows the order of the pieces in the sentence.
                control.TabIndex = controlIndex;
                tableLayoutOverrideHintSamples.Controls.Add(control, controlIndex, 0);
                controlIndex++;
            }
        }

        tableLayoutOverrideHintSamples.ResumeLayout();
    }

    /// <summary>
    /// The text is trimmed and margins are zero so the pieces sit tightly next to the checkboxes in
    /// their auto-sized columns.
    /// </summary>
    private static LabelEx CreateOverrideHintLabel(string text)
    {
        return new LabelEx
        {
            AutoSize = true,
            Margin = new Padding(0),
            Padding = new Padding(0),
            Text = text.Trim()
        };
    }

    /// <summary>
    /// Each new checkbox is subscribed here, and RecreateOverrideHintSamples detaches it before
    /// disposal.
    /// </summary>
    private ControlCheckBoxWithDefaultState CreateOverrideHintCheckBox(bool isChecked)
    {
        ControlCheckBoxWithDefaultState controlCheckBoxWithDefaultState = new ControlCheckBoxWithDefaultState
        {
            AllowOverride = true,
            Margin = new Padding(0)
        };

        // The checked sample sets Checked and CheckState alongside AllowOverride; the unchecked
        // one keeps its initial state.
        if (isChecked)
        {
            controlCheckBoxWithDefaultState.Checked = true;
            controlCheckBoxWithDefaultState.CheckState = CheckState.Checked;
        }

        controlCheckBoxWithDefaultState.CheckStateChanged += checkOverrideHint_CheckStateChanged;

        return controlCheckBoxWithDefaultState;
    }

    private void UpdateOverrideHintVisibility()
    {
        // The hint is hidden for the default entry at index 0 and when nothing is selected (-1).
        flowOverrideChackboxesHint.Visible = (comboAccountSelector.SelectedIndex > 0);
    }

    /// <summary>
    /// Uses reference equality, and an account filtered out by Reload is not found, giving false. A
    /// match changes SelectedIndex, which raises this control's selection events.
    /// </summary>
    public bool TrySelectAccount(IAccount account)
    {
        for (int i = 0; i < comboAccountSelector.Items.Count; i++)
        {
            if (comboAccountSelector.Items[i] is UIAccount uiAccount && uiAccount.Account == account)
            {
                comboAccountSelector.SelectedIndex = i;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Mirrors the constructor, which subscribes only outside design mode; without this the
        // CultureChanger singleton would keep holding this control through its event.
        if (!UIUtils.DesignMode)
        {
            CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
        }

        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlNotificationAccountSelector));
            this.tableLayout = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelAccountSelector = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboAccountSelector = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.flowOverrideChackboxesHint = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.labelEx1 = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutOverrideHintSamples = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayout.SuspendLayout();
            this.flowOverrideChackboxesHint.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout
            // 
            resources.ApplyResources(this.tableLayout, "tableLayout");
            this.tableLayout.Controls.Add(this.labelAccountSelector, 0, 0);
            this.tableLayout.Controls.Add(this.comboAccountSelector, 0, 1);
            this.tableLayout.Controls.Add(this.flowOverrideChackboxesHint, 0, 2);
            this.tableLayout.Name = "tableLayout";
            // 
            // labelAccountSelector
            // 
            resources.ApplyResources(this.labelAccountSelector, "labelAccountSelector");
            this.labelAccountSelector.Name = "labelAccountSelector";
            // 
            // comboAccountSelector
            // 
            resources.ApplyResources(this.comboAccountSelector, "comboAccountSelector");
            this.comboAccountSelector.Items.Add(resources.GetString("comboAccountSelector.Items"));
            this.comboAccountSelector.Name = "comboAccountSelector";
            this.comboAccountSelector.SelectedIndex = 0;
            // 
            // flowOverrideChackboxesHint
            // 
            resources.ApplyResources(this.flowOverrideChackboxesHint, "flowOverrideChackboxesHint");
            this.flowOverrideChackboxesHint.Controls.Add(this.labelEx1);
            this.flowOverrideChackboxesHint.Controls.Add(this.tableLayoutOverrideHintSamples);
            this.flowOverrideChackboxesHint.Name = "flowOverrideChackboxesHint";
            // 
            // labelEx1
            // 
            resources.ApplyResources(this.labelEx1, "labelEx1");
            this.labelEx1.Name = "labelEx1";
            // 
            // tableLayoutOverrideHintSamples
            // 
            resources.ApplyResources(this.tableLayoutOverrideHintSamples, "tableLayoutOverrideHintSamples");
            this.tableLayoutOverrideHintSamples.Name = "tableLayoutOverrideHintSamples";
            // 
            // ControlNotificationAccountSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayout);
            this.Name = "ControlNotificationAccountSelector";
            this.tableLayout.ResumeLayout(false);
            this.tableLayout.PerformLayout();
            this.flowOverrideChackboxesHint.ResumeLayout(false);
            this.flowOverrideChackboxesHint.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private TableLayoutPanelEx tableLayout;
    private ComboBoxWithDataGrid comboAccountSelector;
    private LabelEx labelAccountSelector;
    /// <summary>
    /// Holds the explanatory label and the sample row; UpdateOverrideHintVisibility toggles it.
    /// </summary>
    private FlowLayoutPanelEx flowOverrideChackboxesHint;
    private LabelEx labelEx1;
    private TableLayoutPanelEx tableLayoutOverrideHintSamples;
}
