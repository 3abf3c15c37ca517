/*
 * Saves a signature's content to its account's server and builds menu items for quick texts. A
 * save looks up the signature's account and runs the save as a long operation. On failure it shows
 * an error box, which also carries the exception text when the save raised an OperationException.
 * Each quick-text menu item calls the given callback with its own snippet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Data;

#nullable enable

namespace RenriVel.UI.Mail
{
    public class SnippetList : BaseSnippetList
    {

        public SnippetList(DataStore dataStore) : base(dataStore)
        {
        }

        public override Task<bool> SaveServerSignatureContentAsync(object window, Snippet signature, string name, string content)
        {
            if (signature.Account != null)
            {
                IAccount? account = Program.AccountManager.GetAccountById(signature.Account);
                if (account != null && account is IServerSignaturesAccount serverSignaturesAccount)
                {
                    // Set only in the operation's OperationException handler and read after the
                    // operation ends, to extend the error text.
                    string additionalMessage = string.Empty;
                    if (!Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Forms.SignatureSaveDialogTitle, async ct =>
                    {
                        try
                        {
                            return await serverSignaturesAccount.SaveSignatureAsync(signature, name, content, ct);
                        }
                        catch (Storage.Application.OperationException ex)
                        {
                            additionalMessage = ex.Message;
                            return false;
                        }
                        catch (Exception)
                        {
                            // Any other exception counts as a failed save but adds no detail, so
                            // the box shows only the generic message.
                            return false;
                        }
                    }))
                    {
                        StringBuilder message = new StringBuilder(Resources.UI.Forms.SignatureSaveMessage);
                        if (!string.IsNullOrWhiteSpace(additionalMessage))
                        {
                            message.Append("\n\n" + additionalMessage);
                        }
                        RenriVel.Common.UI.MessageBox.Show(window as IWin32Window, message.ToString(), Resources.UI.Forms.SignatureSaveDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A failed save yields false as an already completed task.
                        return Task.FromResult(false);
                    }

                }
            }
            // True also covers a signature with no account, an unknown account id, or an account
            // without server signatures; in those cases nothing is saved.
            return Task.FromResult(true);
        }

        public ToolStripMenuItemEx[] QuickTextMenuItems(Action<Snippet> onClick)
        {
            List<ToolStripMenuItemEx> items = new List<ToolStripMenuItemEx>();
            foreach (var quickText in SortedQuickTexts)
            {
                // The foreach variable is new on each iteration, so each item's handler passes its
                // own snippet rather than the last one.
                items.Add(new ToolStripMenuItemEx(quickText.Name, null, (s, e) =>
                {
                    onClick(quickText);
                }));
            }

            return items.ToArray();
        }

    }

}
