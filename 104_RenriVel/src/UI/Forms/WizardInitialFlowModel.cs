/*
 * Works out which wizard pages come next for a given flow kind, and predicts which account pages a
 * selection in the account picker will lead to. GetPlan holds one switch that turns a flow kind
 * and the options into a plan, built by one of three helpers: a reset plan (true, no anchor page),
 * a tail plan (false, with an anchor page) or an append plan (false, no anchor).
 * GetPredictedAccountFlowKind maps a panel, a choice and a missing-SMTP flag to a flow kind, and
 * GetPreviewAccountPages feeds that kind into GetPlan and keeps only the page list. Optional pages
 * come from helpers that return one page or an empty list, and these are spread into the lists so
 * a missing page leaves no gap. The class has no mutable state, so the methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using wizardInitial = RenriVel.UI.Forms.wizardInitial;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Stateless helpers: every result depends only on the arguments and on one fixed list of
    /// pages.
    /// </summary>
    public static class WizardInitialFlowModel
    {
        /// <summary>
        /// Incoming then outgoing server, spread as a pair into the Mail, OxAccount and
        /// MailNoIdentity lists so those three flows always show the two server pages in the same
        /// order.
        /// </summary>
        private static readonly IReadOnlyList<WizardInitialPageKey> IncomingOutgoingPages =
        [
            WizardInitialPageKey.IncomingServer,
            WizardInitialPageKey.OutgoingServer
        ];

        /// <summary>
        /// Reads only these options: WizardType, SomeMigration, ShowPgpSetup, IncludePgpShare and
        /// the two graph-migration flags. Any kind value without a branch, such as an undefined
        /// enum number cast to the type, throws ArgumentOutOfRangeException and names kind.
        /// </summary>
        public static WizardInitialFlowPlan GetPlan(
            WizardInitialFlowKind kind,
            WizardInitialFlowOptions options)
        {
            // Example for Mail: with ShowPgpSetup true the plan is a tail from AccountType with
            // Identity, IncomingServer, OutgoingServer, TestConfiguration, AccountDetails, Pgp and
            // Finish, which is seven pages; with it false, Pgp drops out and six remain. Migration
            // and AccountTypeWithTheme both collapse to a lone Welcome page when WizardType is
            // MigrationWithWhatsNew. WelcomeCustom and WelcomeStandard end on Migration rather
            // than AccountType when SomeMigration is set. Their WhatsNew lists are the same pages
            // as the WhatsNew reset plan, but they are built as a tail from Welcome.
            return kind switch
            {
                WizardInitialFlowKind.Migration => CreateResetPlan(
                    options.WizardType == wizardInitial.WizardType.MigrationWithWhatsNew
                        ? [WizardInitialPageKey.Welcome]
                        : [WizardInitialPageKey.Theme, WizardInitialPageKey.Migration]),
                WizardInitialFlowKind.AccountTypeWithTheme => CreateResetPlan(
                    options.WizardType == wizardInitial.WizardType.MigrationWithWhatsNew
                        ? [WizardInitialPageKey.Welcome]
                        : [WizardInitialPageKey.Theme, WizardInitialPageKey.AccountType]),
                WizardInitialFlowKind.AccountType => CreateTailPlan(
                    WizardInitialPageKey.Migration,
                    [WizardInitialPageKey.AccountType]),
                WizardInitialFlowKind.AccountsMigration => CreateTailPlan(
                    WizardInitialPageKey.Migration,
                    [WizardInitialPageKey.AccountsMigration]),
                WizardInitialFlowKind.BetterConfiguration => CreateAppendPlan(
                    [WizardInitialPageKey.BetterConfiguration]),
                WizardInitialFlowKind.CalDav => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.CalDav,
                        WizardInitialPageKey.AccountDetails,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Exchange => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Exchange,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Mail => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Identity,
                        .. IncomingOutgoingPages,
                        WizardInitialPageKey.TestConfiguration,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.OxAccount => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Identity,
                        .. IncomingOutgoingPages,
                        WizardInitialPageKey.CalDavOnly,
                        WizardInitialPageKey.CardDavOnly,
                        WizardInitialPageKey.OxAppSuite,
                        WizardInitialPageKey.TestConfiguration,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.MailNoIdentity => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        .. IncomingOutgoingPages,
                        WizardInitialPageKey.TestConfiguration,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.SpecificProvider => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Identity,
                        WizardInitialPageKey.AccountDetails,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.MailSpecificProvider => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Identity,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Autodiscover => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.MailSpecificProviderWithoutSmtp => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Identity,
                        WizardInitialPageKey.OutgoingServer,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.AutodiscoverWithoutSmtp => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.OutgoingServer,
                        WizardInitialPageKey.AccountDetails,
                        .. GetSecurityTail(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Jabber => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Jabber,
                        WizardInitialPageKey.JabberUseExisting,
                        WizardInitialPageKey.AccountDetails,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.JabberExisting => CreateTailPlan(
                    WizardInitialPageKey.Jabber,
                    [
                        WizardInitialPageKey.JabberUseExisting,
                        WizardInitialPageKey.AccountDetails,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.JabberNew => CreateTailPlan(
                    WizardInitialPageKey.Jabber,
                    [
                        WizardInitialPageKey.JabberRegisterNewAccount,
                        WizardInitialPageKey.JabberRegisterForm,
                        WizardInitialPageKey.AccountDetails,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.PgpCreate => CreateTailPlan(
                    WizardInitialPageKey.Pgp,
                    [
                        WizardInitialPageKey.PgpCreate,
                        WizardInitialPageKey.PgpSave,
                        .. GetOptionalPgpSharePage(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.PgpImport => CreateTailPlan(
                    WizardInitialPageKey.Pgp,
                    [
                        .. GetOptionalPgpSharePage(options),
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.PgpSkip => CreateTailPlan(
                    WizardInitialPageKey.Pgp,
                    [WizardInitialPageKey.Finish]),
                WizardInitialFlowKind.Slack => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Slack,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Teams => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Teams,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.RocketChat => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.RocketChat,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.TeamChat => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.TeamChat,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Matrix => CreateTailPlan(
                    WizardInitialPageKey.AccountType,
                    [
                        WizardInitialPageKey.Matrix,
                        WizardInitialPageKey.Finish
                    ]),
                WizardInitialFlowKind.Welcome => CreateResetPlan(
                    [WizardInitialPageKey.Welcome]),
                WizardInitialFlowKind.WhatsNew => CreateResetPlan(
                    [
                        WizardInitialPageKey.WhatsNew,
                        WizardInitialPageKey.WhatsNew2,
                        .. GetGraphMigrationPages(options),
                        WizardInitialPageKey.AI
                    ]),
                WizardInitialFlowKind.WelcomeCustom => CreateTailPlan(
                    WizardInitialPageKey.Welcome,
                    options.WizardType == wizardInitial.WizardType.WhatsNew
                        ? [
                            WizardInitialPageKey.WhatsNew,
                            WizardInitialPageKey.WhatsNew2,
                            .. GetGraphMigrationPages(options),
                            WizardInitialPageKey.AI
                        ]
                        : [
                            WizardInitialPageKey.Theme,
                            WizardInitialPageKey.Layout,
                            WizardInitialPageKey.Conversations,
                            WizardInitialPageKey.Categories,
                            WizardInitialPageKey.AI,
                            WizardInitialPageKey.Privacy,
                            options.SomeMigration
                                ? WizardInitialPageKey.Migration
                                : WizardInitialPageKey.AccountType
                        ]),
                WizardInitialFlowKind.WelcomeStandard => CreateTailPlan(
                    WizardInitialPageKey.Welcome,
                    options.WizardType == wizardInitial.WizardType.WhatsNew
                        ? [
                            WizardInitialPageKey.WhatsNew,
                            WizardInitialPageKey.WhatsNew2,
                            .. GetGraphMigrationPages(options),
                            WizardInitialPageKey.AI
                        ]
                        : [WizardInitialPageKey.Theme, options.SomeMigration
                            ? WizardInitialPageKey.Migration
                            : WizardInitialPageKey.AccountType]),
                _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null),
            };
        }

        /// <summary>
        /// The missing-SMTP flag counts only for the Autodiscover panel and for SpecificProvider on
        /// the Mail panel; every other branch ignores it. An unknown choice on the Mail or Chat
        /// panel, and any unknown panel, falls back to the Mail flow. Calendar and Contacts fall
        /// back to CalDav. Example: panel Mail with choice SpecificProvider and IsMissingSmtp true
        /// gives MailSpecificProviderWithoutSmtp, while the same choice on the Chat panel gives
        /// SpecificProvider whatever the flag says.
        /// </summary>
        public static WizardInitialFlowKind GetPredictedAccountFlowKind(WizardInitialAccountPreviewSelection selection)
        {
            // The outer switch picks by panel. The inner switches pick by choice, so the same
            // choice can lead to different flows on different panels, as Ox does on Mail compared
            // with Calendar.
            return selection.Panel switch
            {
                WizardInitialAccountPanelKind.Autodiscover => selection.IsMissingSmtp
                    ? WizardInitialFlowKind.AutodiscoverWithoutSmtp
                    : WizardInitialFlowKind.Autodiscover,
                WizardInitialAccountPanelKind.Mail => selection.Choice switch
                {
                    WizardInitialAccountChoiceKind.SpecificProvider => selection.IsMissingSmtp
                        ? WizardInitialFlowKind.MailSpecificProviderWithoutSmtp
                        : WizardInitialFlowKind.MailSpecificProvider,
                    WizardInitialAccountChoiceKind.Exchange => WizardInitialFlowKind.Exchange,
                    WizardInitialAccountChoiceKind.Ox => WizardInitialFlowKind.OxAccount,
                    _ => WizardInitialFlowKind.Mail
                },
                WizardInitialAccountPanelKind.Chat => selection.Choice switch
                {
                    WizardInitialAccountChoiceKind.SpecificProvider => WizardInitialFlowKind.SpecificProvider,
                    WizardInitialAccountChoiceKind.Jabber => WizardInitialFlowKind.Jabber,
                    WizardInitialAccountChoiceKind.Slack => WizardInitialFlowKind.Slack,
                    WizardInitialAccountChoiceKind.Teams => WizardInitialFlowKind.Teams,
                    WizardInitialAccountChoiceKind.RocketChat => WizardInitialFlowKind.RocketChat,
                    WizardInitialAccountChoiceKind.TeamChat => WizardInitialFlowKind.TeamChat,
                    WizardInitialAccountChoiceKind.Matrix => WizardInitialFlowKind.Matrix,
                    _ => WizardInitialFlowKind.Mail
                },
                WizardInitialAccountPanelKind.Calendar => selection.Choice switch
                {
                    WizardInitialAccountChoiceKind.SpecificProvider => WizardInitialFlowKind.SpecificProvider,
                    WizardInitialAccountChoiceKind.Ox => WizardInitialFlowKind.OxAccount,
                    _ => WizardInitialFlowKind.CalDav
                },
                WizardInitialAccountPanelKind.Contacts => selection.Choice switch
                {
                    WizardInitialAccountChoiceKind.SpecificProvider => WizardInitialFlowKind.SpecificProvider,
                    WizardInitialAccountChoiceKind.Ox => WizardInitialFlowKind.OxAccount,
                    _ => WizardInitialFlowKind.CalDav
                },
                _ => WizardInitialFlowKind.Mail
            };
        }

        /// <summary>
        /// Builds a fresh list each call. The plan's flag and anchor page are dropped and only its
        /// pages are kept. Example: Autodiscover panel, IsMissingSmtp true, ShowPgpSetup false and
        /// includeAccountType true give AccountType, OutgoingServer, AccountDetails, Finish.
        /// </summary>
        public static IReadOnlyList<WizardInitialPageKey> GetPreviewAccountPages(
            WizardInitialAccountPreviewSelection selection,
            WizardInitialFlowOptions options,
            bool includeAccountType)
        {
            // The flow is predicted from the selection alone, so the preview matches what GetPlan
            // would return for that kind with the same options.
            var flowPlan = GetPlan(GetPredictedAccountFlowKind(selection), options);
            // The capacity is the exact final count: the plan's pages plus one slot when
            // AccountType is put in front.
            var pages = new List<WizardInitialPageKey>(flowPlan.Pages.Count + (includeAccountType ? 1 : 0));

            // Most account flows use AccountType as their anchor page and do not list it
            // themselves, so a preview that should show the picker page has to add it here.
            if (includeAccountType)
            {
                // AccountType goes first, ahead of every planned page.
                pages.Add(WizardInitialPageKey.AccountType);
            }

            // The pages are copied in plan order, so the optional pages stay where the helpers
            // placed them, for example Pgp just before Finish.
            foreach (var page in flowPlan.Pages)
            {
                pages.Add(page);
            }

            return pages;
        }

        /// <summary>
        /// A reset plan always passes true and no anchor page. It is used by Migration,
        /// AccountTypeWithTheme, Welcome and WhatsNew.
        /// </summary>
        private static WizardInitialFlowPlan CreateResetPlan(IReadOnlyList<WizardInitialPageKey> pages)
        {
            return new WizardInitialFlowPlan(true, null, pages);
        }

        /// <summary>
        /// A tail plan passes false together with the page the new list follows. The account flows
        /// anchor on AccountType, the Jabber sub-flows on Jabber, the PGP sub-flows on Pgp, Welcome
        /// flows on Welcome, and AccountType and AccountsMigration on Migration.
        /// </summary>
        private static WizardInitialFlowPlan CreateTailPlan(
            WizardInitialPageKey clearFromPage,
            IReadOnlyList<WizardInitialPageKey> pages)
        {
            return new WizardInitialFlowPlan(false, clearFromPage, pages);
        }

        /// <summary>
        /// Passes false and no anchor page. Of the flow kinds in GetPlan, only BetterConfiguration
        /// uses it.
        /// </summary>
        private static WizardInitialFlowPlan CreateAppendPlan(IReadOnlyList<WizardInitialPageKey> pages)
        {
            return new WizardInitialFlowPlan(false, null, pages);
        }

        /// <summary>
        /// Adds a Pgp page just before Finish in the Exchange, Mail, OxAccount, MailNoIdentity,
        /// MailSpecificProvider, Autodiscover and both WithoutSmtp flows. The CalDav,
        /// SpecificProvider, Jabber and chat flows never call this helper, so they skip Pgp
        /// whatever ShowPgpSetup says.
        /// </summary>
        private static IReadOnlyList<WizardInitialPageKey> GetSecurityTail(WizardInitialFlowOptions options)
        {
            // Returns one page or none, so the spread in the caller adds either one page or
            // nothing at all.
            return options.ShowPgpSetup
                ? [WizardInitialPageKey.Pgp]
                : [];
        }

        /// <summary>
        /// Used only by PgpCreate, after PgpSave, and by PgpImport. With IncludePgpShare false,
        /// PgpImport comes down to a lone Finish page, the same list that PgpSkip gives.
        /// </summary>
        private static IReadOnlyList<WizardInitialPageKey> GetOptionalPgpSharePage(WizardInitialFlowOptions options)
        {
            // A one-element list or an empty one, spread by the caller just before Finish.
            return options.IncludePgpShare
                ? [WizardInitialPageKey.PgpShare]
                : [];
        }

        /// <summary>
        /// Used in the WhatsNew reset plan and in the WhatsNew branches of WelcomeCustom and
        /// WelcomeStandard, where it sits between WhatsNew2 and AI.
        /// </summary>
        private static IReadOnlyList<WizardInitialPageKey> GetGraphMigrationPages(WizardInitialFlowOptions options)
        {
            // Either flag is enough to add the page, and when both flags are true it still adds
            // just one GraphMigration page.
            return options.HasExchangeToGraphMigration || options.HasAirSyncToGraphMigration
                ? [WizardInitialPageKey.GraphMigration]
                : [];
        }
    }
}
