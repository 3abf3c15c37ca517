/*
 * Shows a settings list of Exchange principals in one of two modes chosen by the mine flag: the
 * account's own delegates, loaded from the server, or delegated mailbox accounts held in the local
 * configuration. Each row is a SettingsLabelWithSubtitle whose BindingContext is a
 * PrincipalModelViewEntry. Adds, permission changes and removals are kept in memory through the
 * Added and Changed flags and the two removal lists, and are applied only when Save runs.
 * Selecting a row pushes a detail page, awaits its EditResult and removes the row on Removed.
 * EmptyView stands in whenever no rows remain.
 */
using CommunityToolkit.Maui.Core.Extensions;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Exchange;
using RenriVel.Storage.Application;
using RenriVel.Storage.Folders;
using RenriVel.Utils.Threading;
using RenriVel.Localization;
using RenriVel.Accounts.AccessControl;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.UI.Navigation;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.UI.Settings
{
    public class ExchangeDelegationPage : SettingsSubPage
    {
        /// <summary>
        /// Placeholder row shown while the list is empty; it sizes itself to the surrounding scroll
        /// view so its centered label sits in the middle of the visible area.
        /// </summary>
        class EmptyView : ContentView
        {
            public EmptyView()
            {
                Content = new LabelEx
                {
                    Text = Resources.UI.Settings.NoDelegatedAccounts,
                    VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Fill,
                    VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center
                };
            }

            protected override Microsoft.Maui.Graphics.Size MeasureOverride(double widthConstraint, double heightConstraint)
            {
                //Take the available space and center the label exactly.
                heightConstraint = ((ScrollView)Parent.Parent).Height - 50 - 1;

                return base.MeasureOverride(widthConstraint, heightConstraint);
            }
        }

        /// <summary>
        /// Holds one row's data: either AccountConfiguration plus Account (delegated-account mode)
        /// or DelegateUser (delegate mode).
        /// </summary>
        class PrincipalModelViewEntry : IComparable
        {
            public ExchangeAccountConfiguration AccountConfiguration { get; set; }

            public ExchangeAccount Account { get; set; }

            public DelegateUser DelegateUser { get; set; }

            /// <summary>
            /// Marks an entry created on this page and not yet saved, so PrincipalRemoved does not
            /// queue its removal and Save treats it as new.
            /// </summary>
            public bool Added { get; set; }

            /// <summary>
            /// Set when the permissions page reports Changed; Save reads it only in delegate mode.
            /// </summary>
            public bool Changed { get; set; }

            public string DisplayName
            {
                get
                {
                    // Prefers the account name and falls back to the delegate's display name, then
                    // to an empty string, so sorting and row labels never see null.
                    return (AccountConfiguration != null ? AccountConfiguration.AccountName : DelegateUser?.UserId.DisplayName) ?? String.Empty;
                }
            }

            public int CompareTo(object obj)
            {
                PrincipalModelViewEntry entry = obj as PrincipalModelViewEntry;
                if (entry == null)
                {
                    throw new ArgumentException();
                }

                // Uses culture-sensitive string comparison of the display names; a non-entry
                // argument, including null, throws ArgumentException.
                return DisplayName.CompareTo(entry.DisplayName);
            }
        }

        /// <summary>
        /// Read-only detail view of a delegated account, showing name and server, whose Remove
        /// button reports EditResult.Removed through Result.
        /// </summary>
        class DelgatedAccountPage : SettingsSubPage, IPageWithResult<EditResult>
        {
            public IPageWithResult<EditResult>.PageResult Result { get; set; }

            public DelgatedAccountPage(ExchangeAccountConfiguration configuration) : base(true)
            {
                ToolbarItems.Add(new DebounceToolbarItem(
                    RenriVel.Resources.UI.Controls_base.Remove, "trash", () => Task.Run(async () =>
                    {
                        await MainThread.InvokeOnMainThreadAsync(Delete);
                    }), ToolbarItemOrder.Primary));

                Children.Add(new HeaderItem(Resources.UI.Settings.Name));
                Children.Add(new LabelEx { Text = configuration.AccountName, Padding = new Microsoft.Maui.Thickness(20, 0, 5, 0) });
                Children.Add(new HeaderItem(Resources.UI.Settings.Server));
                Children.Add(new LabelEx { Text = configuration.Server, Padding = new Microsoft.Maui.Thickness(20, 0, 5, 0) });
            }

            private async Task Delete()
            {
                // Result is set only when the user confirms; declining leaves it unchanged.
                if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(
                    Resources.UI.Settings.AreYouSureRemoveAccount, Resources.UI.Settings.RemoveAccount))
                {
                    Result = EditResult.Removed;
                }

                // The page pops whether or not removal was confirmed, so cancelling simply closes
                // it.
                await Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Outcome a child page reports back to PrincipalSelected.
        /// </summary>
        public enum EditResult
        {
            None,
            Changed,
            Removed
        }

        private readonly ExchangeAccount account;

        /// <summary>
        /// True when editing the account's own delegates on the server; false when editing locally
        /// configured delegated accounts.
        /// </summary>
        private readonly bool mine;

        /// <summary>
        /// Previously saved accounts removed in this session, detached from the configuration on
        /// Save.
        /// </summary>
        private readonly List<ExchangeAccount> removedAccounts = new List<ExchangeAccount>();

        /// <summary>
        /// Previously saved delegates removed in this session, sent to the server on Save.
        /// </summary>
        private readonly List<UserId> removedDelegates = new List<UserId>();

        /// <summary>
        /// Builds delegated-account mode from sibling Exchange accounts whose ListedFolderIds is an
        /// empty array; a null configuration or null ListedFolderIds gives a null length, which is
        /// not equal to 0, so those accounts are left out.
        /// </summary>
        public ExchangeDelegationPage(ExchangeAccount account) : this(account, false,
            account.Accounts.Where(a => a is ExchangeAccount b &&
            b.ExchangeConfiguration?.ListedFolderIds?.Length == 0)!.Cast<ExchangeAccount>().
                Select(a => new PrincipalModelViewEntry { AccountConfiguration = a.ExchangeConfiguration, Account = a }))
        {
        }

        private ExchangeDelegationPage(ExchangeAccount account, bool mine, IEnumerable<PrincipalModelViewEntry> principals) : base(true)
        {
            this.account = account;
            this.mine = mine;

            // Only the initial rows are sorted; rows added later by AddPrincipal are appended at
            // the end.
            foreach (PrincipalModelViewEntry p in principals.OrderBy(p => p.DisplayName))
            {
                Children.Add(new SettingsLabelWithSubtitle(p.DisplayName, null,
                    () => PrincipalSelected(p)) { BindingContext = p });
            }

            Title = Resources.UI.Settings.DelegatedAccounts;

            ToolbarItems.Add(new DebounceToolbarItem(
                Resources.UI.UI_base.Save, "tick", Save, ToolbarItemOrder.Primary));

            ToolbarItems.Add(new DebounceToolbarItem(
                Resources.UI.UI_base.Add, "add", AddPrincipal, ToolbarItemOrder.Primary));

            // With no principals at all, the placeholder fills the list.
            if (Children.Count == 0)
            {
                Children.Add(new EmptyView());
            }
        }

        /// <summary>
        /// Runs on the main thread, applies pending edits according to mode, then closes the page.
        /// </summary>
        private void Save()
        {
            Task.Run(async () =>
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (mine)
                    {
                        // Delegate mode gathers Added entries, with their UserId display name
                        // cleared, and Changed-but-not-Added entries, then passes them with
                        // removedDelegates to the inbox synchronizer's UpdateDelegatesAsync
                        // without awaiting it.
                        List<DelegateUser> changed = new List<DelegateUser>();
                        List<DelegateUser> added = new List<DelegateUser>();
                        foreach (IView child in Children)
                        {
                            if (child is SettingsLabelWithSubtitle && ((SettingsLabelWithSubtitle)child).BindingContext is PrincipalModelViewEntry principal)
                            {
                                if (principal is { Added: true, DelegateUser: not null })
                                {
                                    principal.DelegateUser.UserId.DisplayName = null;
                                    added.Add(principal.DelegateUser);
                                }
                                else if (principal is { Changed: true, Added: false, DelegateUser: not null })
                                {
                                    changed.Add(principal.DelegateUser);
                                }
                            }
                        }

                        ((ExchangeFolderSynchronizer)account.
                            GetFolderSynchronizer(account.GetHomeSet(FolderType.InBox).First())).
                            UpdateDelegatesAsync(CancellationToken.None, removedDelegates, changed, added);
                    }
                    else
                    {
                        foreach (IView child in Children)
                        {
                            // Delegated-account mode attaches each new configuration to this
                            // account through BindingConfigurationUID before adding it to the
                            // account's configuration list.
                            if (child is SettingsLabelWithSubtitle && ((SettingsLabelWithSubtitle)child).BindingContext is PrincipalModelViewEntry { Added: true, AccountConfiguration: not null } principal)
                            {
                                principal.AccountConfiguration.BindingConfigurationUID = account.Configuration.ConfigurationUID;
                                account.ExchangeConfiguration.AccountConfigurations.Add(principal.AccountConfiguration);
                            }
                        }

                        //Remove accounts
                        foreach (ExchangeAccount removed in removedAccounts)
                        {
                            // Removal matches on the removed account's ExchangeConfiguration
                            // object.
                            account.ExchangeConfiguration.AccountConfigurations.Remove(removed.ExchangeConfiguration);
                        }
                    }

                    // The page may have been pushed modally by LoadAndPushMineAsync or as a normal
                    // page, so this pop covers both.
                    await Navigation.PopModalOrNonmodalAsync();
                });
            });
        }

        /// <summary>
        /// Fetches the account's delegates, then pushes a delegate-mode page modally; returns null
        /// when loading is cancelled or fails.
        /// </summary>
        public static async Task<ExchangeDelegationPage> LoadAndPushMineAsync(ExchangeAccount account)
        {
            CancellationTokenSource cts = new CancellationTokenSource();

            // RunContinuationsAsynchronously keeps the awaiting code from running inline on the
            // thread that invokes the callback.
            TaskCompletionSource<DelegateInformation> tcs = new TaskCompletionSource<DelegateInformation>(TaskCreationOptions.RunContinuationsAsynchronously);
            using Acr.UserDialogs.IProgressDialog pd = Acr.UserDialogs.UserDialogs.Instance.Loading(Resources.UI.Settings.LoadingDelegatedAccounts, () => cts.CancelSafely());

            ((ExchangeFolderSynchronizer)account.
                GetFolderSynchronizer(account.GetHomeSet(FolderType.InBox).First())).
                GetDelegatesAsync(cts.Token, (e, delegateInformation) =>
                {
                    // Success with null delegate information is treated as a failure and goes to
                    // the exception branch.
                    if (e.CompletionStatus == CompletionStatus.Success && delegateInformation is not null)
                    {
                        tcs.TrySetResult(delegateInformation);
                    }
                    else if (e.CompletionStatus == CompletionStatus.Cancelled)
                        tcs.TrySetCanceled();
                    else
                    {
                        tcs.SetException(e.Exception ?? new Exception("GetDelegatesAsync failed with unknown error"));
                    }
                });

            try
            {
                // WaitAsync with the dialog's token lets cancelling the loading dialog end the
                // wait even if the callback never fires; the resulting OperationCanceledException
                // is swallowed below.
                IEnumerable<PrincipalModelViewEntry> principals = (await tcs.Task.WaitAsync(cts.Token)).DelegateUserResponses.
                    Select(r => new PrincipalModelViewEntry { DelegateUser = r.DelegateUser });

                ExchangeDelegationPage page = new ExchangeDelegationPage(account, true, principals);
                await App.MainPage!.Navigation.PushModalNavigationPageAsync(page);
                return page;
            }
            catch (Exception ex)
            {
                // The dialog is hidden explicitly before any alert; on success it is closed only
                // when the using declaration disposes it at return.
                pd.Hide();
                if (ex is not OperationCanceledException)
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(ex.Message, Resources.UI.Settings.Error);
                }
            }

            return null;
        }

        private async Task PrincipalSelected(PrincipalModelViewEntry p)
        {
            // Account entries open the account detail page, while delegate entries open the
            // permissions page, where Changed marks the entry and Removed drops it.
            if (p is { DelegateUser: null, AccountConfiguration: not null })
            {
                DelgatedAccountPage page = new DelgatedAccountPage(p.AccountConfiguration);

                IPageWithResult<EditResult>.PageResult result = await Navigation.PushAndAwaitResultAsync(page);
                if (result is IPageWithResult<EditResult>.PageResult { Result: EditResult.Removed })
                {
                    PrincipalRemoved(p);
                }
            }
            else if (p.DelegateUser is not null)
            {
                ExchangeDelegatePermissionsPage page = new ExchangeDelegatePermissionsPage(p.DelegateUser, true);

                IPageWithResult<EditResult>.PageResult result = await Navigation.PushAndAwaitResultAsync(page);
                if (result is IPageWithResult<EditResult>.PageResult { Result: EditResult.Changed })
                {
                    p.Changed = true;
                }
                else if (result is IPageWithResult<EditResult>.PageResult { Result: EditResult.Removed })
                {
                    PrincipalRemoved(p);
                }
            }
        }

        /// <summary>
        /// Pushes a selection page, waits for it to return, then builds a new Added entry from the
        /// chosen principal or delegate according to mode.
        /// </summary>
        private void AddPrincipal()
        {
            Task.Run(async () =>
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    SelectExchangePrincipalPage page = new SelectExchangePrincipalPage(account.GetHomeSet(FolderType.InBox).First(), mine);
                    await Navigation.PushAndAwaitReturnAsync(page);

                    PrincipalModelViewEntry model = null;
                    if (!mine)
                    {
                        PrincipalReference p = page.Principal;
                        if (p is not null && p.ReferencedPrincipal is not null)
                        {
                            string id = p.ReferencedPrincipal.UniqueId;
                            // The new delegated account reuses this account's server, carries no
                            // credentials of its own, uses the Derived credentials model and
                            // targets the principal's UniqueId as MailboxId.
                            ExchangeAccountConfiguration config = new ExchangeAccountConfiguration(p.DisplayName, CredentialsConfiguration.None,
                                true, account.ExchangeConfiguration.Server, 0, true)
                            {
                                AccountCredentialsModel = CredentialsModelTypes.Derived,
                                MailboxId = id
                            };

                            model = new PrincipalModelViewEntry { AccountConfiguration = config, Added = true };
                        }
                    }
                    else if (mine)
                    {
                        DelegateUser du = page.DelegateUser;
                        if (du is not null)
                        {
                            model = new PrincipalModelViewEntry { DelegateUser = du, Added = true };
                        }
                    }

                    if (model is not null)
                    {
                        //See if we have an empty view label. If so remove it
                        if (Children.Count == 1 && Children[0] is EmptyView)
                        {
                            Children.Clear();
                        }

                        // New rows are appended at the end and are not sorted into place.
                        Children.Add(new SettingsLabelWithSubtitle(model.DisplayName, null,
                            () => PrincipalSelected(model)) { BindingContext = model });
                    }
                });
            });
        }

        /// <summary>
        /// Queues a removal only for entries that existed before this session, then drops matching
        /// rows and restores the placeholder if the list becomes empty.
        /// </summary>
        private void PrincipalRemoved(PrincipalModelViewEntry principal)
        {
            if (principal is not null && principal.Account is not null && !principal.Added)
            {
                removedAccounts.Add(principal.Account);
            }
            else if (principal is not null && principal.DelegateUser is not null && !principal.Added)
            {
                removedDelegates.Add(principal.DelegateUser.UserId);
            }

            // Iterates backwards so RemoveAt does not shift rows that are still to be checked;
            // matching is by reference on BindingContext.
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                if (Children[i] is VisualElement element && element.BindingContext == principal)
                {
                    Children.RemoveAt(i);
                }
            }

            if (Children.Count == 0)
            {
                Children.Add(new EmptyView());
            }
        }
    }
}
