/*
 * Enums and one interface used by the account setup wizard and its forms. The enums name the
 * timespan kinds a form can edit, the first account choices, panels and flows, and the key of each
 * wizard page. IAccountNamePreviewSource exposes a preview account name together with an event
 * raised when that name changes.
 */
using System;

namespace RenriVel.UI.Forms;

public enum TimespanFormType
{
	MeetingLength,
	ReminderAdvance,
	TaskReminderAdvance
}

/// <summary>
/// Default is the zero member, so an unset choice reads as Default.
/// </summary>
public enum WizardInitialAccountChoiceKind
{
	Default,
	SpecificProvider,
	Exchange,
	Ox,
	Jabber,
	Slack,
	Teams,
	RocketChat,
	TeamChat,
	Matrix
}

public enum WizardInitialAccountPanelKind
{
	/// <summary>
	/// Unknown is the zero member and the value of an unset panel kind.
	/// </summary>
	Unknown,
	Autodiscover,
	Mail,
	Chat,
	Calendar,
	Contacts
}

public enum WizardInitialDravaNorFlowKind
{
	WelcomeShortcut,
	StandaloneLogin,
	StandaloneCreateAccount,
	PostAccountPrompt
}

public enum WizardInitialFlowKind
{
	Migration,
	AccountTypeWithTheme,
	AccountType,
	AccountsMigration,
	BetterConfiguration,
	CalDav,
	Exchange,
	Mail,
	OxAccount,
	MailNoIdentity,
	SpecificProvider,
	MailSpecificProvider,
	Autodiscover,
	MailSpecificProviderWithoutSmtp,
	AutodiscoverWithoutSmtp,
	Jabber,
	JabberExisting,
	JabberNew,
	PgpCreate,
	PgpImport,
	PgpSkip,
	Slack,
	Teams,
	RocketChat,
	TeamChat,
	Matrix,
	Welcome,
	WhatsNew,
	WelcomeCustom,
	WelcomeStandard
}

/// <summary>
/// Each member keys one page, so adding a page needs a new member here.
/// </summary>
public enum WizardInitialPageKey
{
	Welcome,
	Theme,
	Migration,
	AccountType,
	AccountsMigration,
	BetterConfiguration,
	CalDav,
	Exchange,
	Identity,
	IncomingServer,
	OutgoingServer,
	CalDavOnly,
	CardDavOnly,
	OxAppSuite,
	TestConfiguration,
	AccountDetails,
	Pgp,
	PgpCreate,
	PgpSave,
	PgpShare,
	Finish,
	Jabber,
	JabberUseExisting,
	JabberRegisterNewAccount,
	JabberRegisterForm,
	Slack,
	Teams,
	RocketChat,
	TeamChat,
	Matrix,
	Layout,
	Conversations,
	Categories,
	AI,
	GraphMigration,
	Privacy,
	WhatsNew,
	WhatsNew2
}

internal interface IAccountNamePreviewSource
{
	event EventHandler AccountNameChanged;

	string PreviewAccountName { get; }
}
