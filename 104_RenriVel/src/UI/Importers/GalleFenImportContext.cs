/*
 * Receives signatures, quick texts and templates from the GalleFen importer and stores them in the
 * snippet list, template list and mail accounts supplied at construction.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Import.GalleFen;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using System;

namespace RenriVel.UI.Importers
{
    internal sealed class GalleFenImportContext : IGalleFenImportContext
    {
        private BaseSnippetList snippets;
        private TemplateList templates;
        private AccountManager accountManager;

        public GalleFenImportContext(BaseSnippetList snippets, TemplateList templates, AccountManager accountManager)
        {
            this.snippets = snippets;
            this.templates = templates;
            this.accountManager = accountManager;
        }

        /// <summary>
        /// The signature is always stored as a snippet first, even when no preset is changed
        /// afterwards. The preset is updated only when the address is non-blank, the new snippet
        /// has a non-empty id and an account owns the address. Each of New, Reply and Forward then
        /// keeps its current signature if one is set and takes the imported one only if it is
        /// empty. For example, a preset with New set and Reply and Forward empty keeps New and
        /// points both of the others at the imported signature; Position is kept unchanged.
        /// </summary>
        public void ImportSignature(Snippet signature, string emailAddress)
        {
            var uniqueId = this.snippets.AddAndReturn(signature).UniqueId;

            if (string.IsNullOrWhiteSpace(emailAddress) || (uniqueId == Guid.Empty)) return;

            var mailAccount = AccountUtils.GetMailAccountByAddress(this.accountManager, emailAddress);

            if (mailAccount == null) return;

            var signaturePresetForEmailAddress = mailAccount.MailConfiguration.GetSignaturePresetForEmailAddress(emailAddress);

            mailAccount.MailConfiguration.SignaturePresets[emailAddress] = new SignaturePreset
                (                 
                    signaturePresetForEmailAddress.New == Guid.Empty ? uniqueId : signaturePresetForEmailAddress.New,
                    signaturePresetForEmailAddress.Reply == Guid.Empty ? uniqueId : signaturePresetForEmailAddress.Reply,
                    signaturePresetForEmailAddress.Forward == Guid.Empty ? uniqueId : signaturePresetForEmailAddress.Forward,
                    signaturePresetForEmailAddress.Position
                );
        }

        public void ImportQuickText(Snippet quickText)
        {
            this.snippets.Add(quickText);
        }

        public void ImportTemplate(Template template)
        {
            this.templates.Add(template);
        }
    }
}
