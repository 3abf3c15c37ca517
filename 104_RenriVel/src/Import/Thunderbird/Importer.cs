/*
 * Reads a JSON file of Postbox entries (name, key, body) and stores each one as a snippet in
 * Program.Snippets. PostboxQuickTextImporter adds them as quick-text snippets.
 * PostboxSignaturesImporter adds them as signatures and first records each entry's key against the
 * new snippet's UniqueId. It then walks the given accounts, finds the mail account each maps to
 * through accountIdMap, and points its signature presets at the stored snippets. Both rewrite
 * every "_pb_placeholder" marker in a body to "_em_placeholder".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RenriVel.Storage.Data;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts;
using RenriVel.Storage.Snippet.Data;

namespace RenriVel.Import.Thunderbird
{
    class PostboxQuickTextImporter : Importer
    {
        private string fileName;

        public PostboxQuickTextImporter(string fileName)
        {
            this.fileName = fileName;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open))
            {
                // Uses the source-generated JSON context, so only the shapes registered there can
                // be read; a file holding JSON null gives null and the import ends with nothing
                // added.
                var snippets = System.Text.Json.JsonSerializer.Deserialize<List<Signature>>(stream, PostboxJsonSourceGenerationContext.Default.ListSignature);
                if (snippets == null) return;

                foreach(var snippet in snippets)
                {
                    // Only name and body come from the file; every other constructor argument is
                    // fixed, and the source is marked as Postbox.
                    var s = new RenriVel.Storage.Application.Snippet.Snippet(
                        SnippetType.QuickText, snippet.name, 0, true, snippet.body.Replace("_pb_placeholder", "_em_placeholder"), string.Empty, null, null, null, null, 0, DataSource.Postbox);

                    Program.Snippets.Add(s);
                }
            }
        }
    }

    class PostboxSignaturesImporter : Importer
    {
        private string fileName;
        private readonly List<ThunderbirdImportAccount> accounts;
        private readonly IDictionary<string, string> accountIdMap;

        public PostboxSignaturesImporter(string fileName, List<ThunderbirdImportAccount> accounts, IDictionary<string, string> accountIdMap)
        {
            this.fileName = fileName;
            this.accounts = accounts;
            this.accountIdMap = accountIdMap;
        }

        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open))
            {
                var signatures = System.Text.Json.JsonSerializer.Deserialize<List<Signature>>(stream, PostboxJsonSourceGenerationContext.Default.ListSignature);
                if (signatures == null) return;

                // Maps the Postbox signature key to the UniqueId of the stored snippet; if a key
                // repeats, the later entry overwrites the earlier one.
                Dictionary<string, Guid> idmap = new Dictionary<string, Guid>();

                foreach (var signature in signatures)
                {
                    var s = new RenriVel.Storage.Application.Snippet.Snippet(
                        SnippetType.Signature, signature.name, 0, true, signature.body.Replace("_pb_placeholder", "_em_placeholder"), string.Empty, null, null, null, null, 0, DataSource.Postbox);

                    // AddAndReturn is used because the stored snippet's UniqueId is needed for
                    // idmap.
                    var sn = Program.Snippets.AddAndReturn(s);

                    idmap[signature.key] = sn.UniqueId;
                }

                // Runs after every signature is stored, so every key in the file can be resolved
                // here.
                foreach (var account in accounts)
                {
                    var mailAccount = AccountUtils.GetBindingAccount<MailAccount>(Program.AccountManager.GetAccountById(accountIdMap[account.AccountUri]));

                    if (mailAccount != null)
                    {
                        foreach (var accountSignatureMap in account.AccountSignatureMap)
                        {
                            // Map entries naming a signature key that is not in the file are
                            // skipped.
                            if (idmap.ContainsKey(accountSignatureMap.Value))
                            {
                                // The same snippet id fills all three preset slots, and any preset
                                // already under this key is replaced.
                                mailAccount.MailConfiguration.SignaturePresets[accountSignatureMap.Key] = new SignaturePreset(idmap[accountSignatureMap.Value], idmap[accountSignatureMap.Value], idmap[accountSignatureMap.Value], SignaturePosition.BeforeQuotedText);
                            }
                        }
                    }
                }
            }
        }
    }
}
