/*
 * Copies the POP3 message uids recorded in a plain-text state file onto the first POP3 account
 * behind the import target's inbox, so that account knows which messages it has already seen. Each
 * line is split on spaces, and only lines with exactly three fields whose third field parses as a
 * whole number are used: the second field is the uid and the third is a count of seconds since
 * 1970-01-01. The first timestamp seen for a uid wins. Import stops without error when the inbox
 * has no binding account, that account holds no POP3 account, or the file does not exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

using RenriVel.Accounts;
using RenriVel.Protocols.Pop3;
using RenriVel.Storage.Application;

using RenriVel.Contact;

namespace RenriVel.Import.Thunderbird;

internal class ThunderbirdPop3StateImport(string fileName) : Importer
{

    public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
    {
        var targetFolder = target.GetTargetFolder(SpecialFolderType.Inbox);
        if (targetFolder?.Account is not IBindingAccount account)
        {
            return;
        }
        var targetAccount = account.Accounts.OfType<Pop3Account>()
                                            .FirstOrDefault();

        if (targetAccount == null)
        {
            return;
        }

        if (File.Exists(fileName))
        {
            var uids = new Dictionary<string, DateTime>();
            using (StreamReader reader = new StreamReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split([' '], StringSplitOptions.RemoveEmptyEntries);
                    // Example: the line "a X1 90" gives uid "X1" at 1970-01-01 00:01:30. A line
                    // with two or four fields, or a non-numeric third field, is skipped.
                    if (parts.Length == 3 && long.TryParse(parts[2], out long timestamp))
                    {
                        var dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        dt = dt.AddSeconds(timestamp);

                        // A uid that repeats later in the file keeps its first timestamp.
                        // Dictionary.Add would throw on the repeat without this check.
                        if (!uids.ContainsKey(parts[1]))
                        {
                            uids.Add(parts[1], dt);
                        }
                    }
                }
            }

            // The uids are handed to the account only after the whole file has been read and the
            // reader closed.
            foreach (var uid in uids.Keys)
            {
                targetAccount.AddUid(uid, uids[uid]);
            }
        }
    }
}
