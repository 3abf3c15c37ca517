using System;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.UI.Controls;
using Xilium.CefGlue.WindowsForms;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.UI.Forms;

/// <summary>
/// Watches a composer that quotes <see cref="OriginalMail"/>: after each load of the editor it looks
/// for active content (scripts, frames, embedded objects, forms) in the document. When there is
/// some, the user either removes it from the draft or closes the composer; when there is none,
/// or once it is removed, <see cref="AfterContentCheckLoadEnd"/> runs.
/// </summary>
internal sealed class UnsafeContentCheck
{
    private const string UnsafeSelector = "script,iframe,frame,object,embed,applet,form";

    private readonly controlMessageEditor editor;
    private readonly Action closeDialog;

    /// <param name="reload">Renders the draft again with the same options (kept for the caller's
    /// shape; the check cleans the loaded document in place instead).</param>
    public UnsafeContentCheck(controlMessageEditor editor, IMail originalMail, Action? reload, Action closeDialog)
    {
        this.editor = editor;
        OriginalMail = originalMail;
        this.closeDialog = closeDialog;
        ((CefWebBrowser)editor.WebBrowser).LoadEnd += WebBrowser_LoadEnd;
    }

    public IMail OriginalMail { get; }

    /// <summary>
    /// Runs after a load whose content passed the check (or was cleaned).
    /// </summary>
    public Action? AfterContentCheckLoadEnd { get; set; }

    private void WebBrowser_LoadEnd(object? sender, LoadEndEventArgs e)
    {
        if (e.Frame != null && !e.Frame.IsMain)
        {
            return;
        }

        editor.WebBrowser.EvaluateJavaScript(
            "document.querySelectorAll('" + UnsafeSelector + "').length.toString();",
            message =>
            {
                int.TryParse(message.Arguments?.GetString(0), out int count);
                editor.BeginInvoke((Action)(() => Check(count)));
            });
    }

    private void Check(int unsafeCount)
    {
        if (editor.IsDisposed)
        {
            return;
        }

        if (unsafeCount > 0)
        {
            var dlg = new TaskDialog
            {
                WindowTitle = "Unsafe content",
                MainInstruction = "The quoted message contains active content (scripts, frames, embedded objects or forms).",
                Content = "Remove it from the message, or close the window.",
                MainIcon = MessageBoxIcon.Warning
            };
            dlg.Buttons = new[]
            {
                new TaskDialogButton((int)DialogResult.Yes, "Remove unsafe content"),
                new TaskDialogButton((int)DialogResult.Cancel, "Close")
            };

            int result = dlg.Show(editor.FindForm());
            if (result != (int)DialogResult.Yes)
            {
                closeDialog();
                return;
            }

            editor.WebBrowser.ExecuteJavaScript("Array.prototype.slice.call(document.querySelectorAll('" + UnsafeSelector
                + "')).forEach(function(n){n.parentNode.removeChild(n);});");
        }

        AfterContentCheckLoadEnd?.Invoke();
    }
}
