using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Imap.Base;
using RenriVel.Resources;
using static RenriVel.Program;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.UI.Mail.Imap;
using RenriVel.Utils.Text;
using RenriVel.Protocols.Common;

using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Protocols.Imap;

/// <summary>
///     Context needed to display the subaccounts and ignored paths selection
///     in a Windows Forms application.
/// </summary>
public record DesktopSubaccountsAndIgnorePathsContext : SubaccountsAndIgnoredPathsContext {
    /// <summary>
    ///     The parent window.
    /// </summary>
    public required IWin32Window Parent { get; init; }

    /// <summary>
    ///     The account whose paths to list.
    /// </summary>
    public override required ImapAccount Account { get; init; }

    /// <summary>
    ///     Currently ignored paths.
    /// </summary>
    public override required IEnumerable<ImapAccountConfiguration.PathMatch> IgnoredPaths { get; init; }

    /// <summary>
    ///     Currently configured delegated account paths.
    /// </summary>
    public override required IEnumerable<(string, bool, bool, bool)> DelegatedAccountPaths { get; init; }

    /// <summary>
    ///     Currently configured public folder paths.
    /// </summary>
    public override required IEnumerable<(string, bool, bool, bool)> PublicFolderPaths { get; init; }

    /// <inheritdoc />
    protected override Task<(List<(string, char, bool, bool)>?, INamespaceDescriptor?)> ListAllPathsAsync() {
        // Offline or missing accounts yield a (null, null) pair instead of throwing, so the base
        // class gets no paths and no namespace descriptor and has to handle that case.
        if (Account is not { IsOnline: true }) {
            return Task.FromResult<(List<(string, char, bool, bool)>?, INamespaceDescriptor?)>((null, null));
        }

        // The listing runs as a long operation with a progress message, and its result is wrapped
        // in an already completed task. The caller therefore receives a finished result and never
        // awaits any pending work.
        return Task.FromResult<(List<(string, char, bool, bool)>?, INamespaceDescriptor?)>(LongOperationService.AwaitTaskAsLongOperation(
            Resources.UI.ListingAvailableFolders, ct => Account.ListAllPathsAsync(ct)));
    }

    /// <inheritdoc />
    protected override Task ShowErrorAsync(string message) =>
        Task.FromResult(MessageBox.Show(
            Parent,
            message,
            UI_base.ErrorTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error) == DialogResult.OK);

    /// <inheritdoc />
    protected override Task<bool> ShowPromptAsync(string message, string title) =>
        Task.FromResult(MessageBox.Show(
            Parent,
            message,
            title,
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question) == DialogResult.Yes);

    /// <inheritdoc />
    protected override Task<bool> ShowWarningAsync(string message, string title) =>
        Task.FromResult(MessageBox.Show(
            Parent,
            message,
            title,
            MessageBoxButtons.OKCancel,
            MessageBoxIcon.Warning) == DialogResult.OK);
}
