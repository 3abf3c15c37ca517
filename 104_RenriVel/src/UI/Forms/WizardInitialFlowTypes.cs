using System.Collections.Generic;

namespace RenriVel.UI.Forms;

/// <summary>
/// The pages a wizard flow puts in place: a reset plan replaces the whole flow; otherwise the pages
/// after ClearFromPage (the anchor) are replaced, or with no anchor the pages are appended.
/// </summary>
public sealed record WizardInitialFlowPlan(bool Reset, WizardInitialPageKey? ClearFromPage, IReadOnlyList<WizardInitialPageKey> Pages);

/// <summary>
/// What a flow's plan depends on beside its kind: the kind of wizard, whether something can be
/// migrated, and which security and migration pages apply.
/// </summary>
public sealed record WizardInitialFlowOptions
{
    public wizardInitial.WizardType WizardType { get; init; }

    public bool SomeMigration { get; init; }

    public bool ShowPgpSetup { get; init; }

    public bool IncludePgpShare { get; init; }

    public bool HasExchangeToGraphMigration { get; init; }

    public bool HasAirSyncToGraphMigration { get; init; }
}

/// <summary>
/// The account panel and choice the user has selected, and whether the chosen provider lacks an
/// outgoing (SMTP) server.
/// </summary>
public sealed record WizardInitialAccountPreviewSelection(WizardInitialAccountPanelKind Panel, WizardInitialAccountChoiceKind Choice, bool IsMissingSmtp);

public partial class wizardInitial
{
    /// <summary>
    /// Why the wizard opens: a new account, a migration from an earlier version that starts with
    /// what is new, or only what is new.
    /// </summary>
    public enum WizardType
    {
        NewAccount,
        MigrationWithWhatsNew,
        WhatsNew
    }
}
