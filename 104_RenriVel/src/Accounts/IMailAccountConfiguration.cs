namespace RenriVel.Accounts
{
    using System;

    using RenriVel.Mail;
    using RenriVel.Settings;
    using RenriVel.Security;
    using RenriVel.UI.Mail;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Template;

    /// <summary>
    /// Settings for a mail account, including identity, default folders, signatures, templates,
    /// security and OAuth state.
    /// </summary>
    public interface IMailAccountConfiguration : IAccountWithArchivingConfiguration, IStandaloneAccountConfiguration
    {
        /// <summary>
        /// Gets or sets a value indicating whether the account takes part in global operations
        /// </summary>
        bool IncludeInGlobalOperations { get; set; }
        
        /// <summary>
        /// Resolution if the account uses own folder tree or uses shared tree
        /// </summary>
        Boolean UseSeparateFolderTree { get; set; }

        /// <summary>
        /// Person name
        /// </summary>
        String PersonName { get; set; }

        /// <summary>
        /// Address to send and obtain mail from
        /// </summary>
        String Address { get; set; }

        /// <summary>
        /// MailAddress that represents the mail account's address
        /// </summary>
        MailAddress EmailAddress { get; }

        /// <summary>
        /// Further addresses the account sends or receives as. UseAliasesFromSubaccounts may add
        /// those of bound subaccounts.
        /// </summary>
        MailAddress[] Aliases { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether subaccount aliases should be included
        /// </summary>
        bool UseAliasesFromSubaccounts { get; set; }

        /// <summary>
        /// Folder with scheduling items for the account
        /// </summary>
        Folder DefaultSchedulingFolder { get; set; }

        /// <summary>
        /// Folder with task items for the account
        /// </summary>
        Folder DefaultTaskFolder { get; set; }

        /// <summary>
        /// Folder with contact items for the account
        /// </summary>
       Folder DefaultContactFolder { get; set; }

        /// <summary>
        /// New mail signature
        /// </summary>
        Signature SignatureForNew { get; set; }

        /// <summary>
        /// Reply signature
        /// </summary>
        Signature SignatureForReplies { get; set; }

        /// <summary>
        /// Forward signature
        /// </summary>
        Signature SignatureForForwards { get; set; }

        /// <summary>
        /// New mail template
        /// </summary>
        Template TemplateForNew { get; set; }

        /// <summary>
        /// Reply template
        /// </summary>
        Template TemplateForReplies { get; set; }

        /// <summary>
        /// Forward template
        /// </summary>
        Template TemplateForForwards { get; set; }

        /// <summary>
        /// Security profile for outgoing mail
        /// </summary>
        ISecurityProfile SecurityProfile { get; set; }

        /// <summary>
        /// Name of the provider used for OAuth sign-in.
        /// </summary>
        string ProviderName { get; set; }

        /// <summary>
        /// Account identifiers known at the provider.
        /// </summary>
        string[] AccountIds { get; set; }

        /// <summary>
        /// Authorization code exchanged for the access and refresh tokens.
        /// </summary>
        string OAuthCode { get; set; }

        string OAuthAccessToken { get; set; }

        string OAuthRefreshToken { get; set; }

        /// <summary>
        /// When OAuthAccessToken stops being valid. After this time the refresh token has to be
        /// used.
        /// </summary>
        DateTime OAuthExpiration { get; set; }
    }
}
