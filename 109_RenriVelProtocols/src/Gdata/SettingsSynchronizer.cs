/*
 * Issues automatic-reply settings requests for an account through RequestIssuer. Through the
 * CreateRequestCommand override, every request is wrapped in a GenericGdataCommand with its retry
 * and credential handling. The get request builds an OAuth 2 request factory from the credential's
 * access token and developer key and secret. It then asks the Google Mail settings service for the
 * vacation settings of the credential's authentication id on its domain. Errors are reported with
 * the automatic-replies get or set error formats.
 */
using System;
using System.Threading;
using RenriVel.Storage.Application;
using RenriVel.Commands;
using RenriVel.Accounts;
using Google.Apis.Requests;
using Google;
using Google.GData.Apps.GoogleMailSettings;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources;

namespace RenriVel.Protocols.Gdata
{
	class SettingsSynchronizer : RequestIssuer
	{
		public SettingsSynchronizer(SynchronizableAccount account)
			: base(account)
		{
		}

		public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken1, Action<CompletionEventArgs, AutomaticRepliesSettings> completed)
		{
			AutomaticRepliesSettings settings = null;

			RunRequest((status, cancellationToken) =>
				{
					var credential = this.Account.Credentials;
					// The credential's password is used as the OAuth 2 access token, matching
					// OAuth2Authenticator.
					var oauthInformation = new Google.GData.Client.OAuth2Parameters()
					{
						AccessToken = credential.Password,
						ClientId = credential.OAuthHelper.DeveloperKey,
						ClientSecret = credential.OAuthHelper.DeveloperSecret
					};
					// A request factory is created for the "apps" service on every call, so each
					// request picks up the current token.
					var requestFactory = new Google.GData.Client.GOAuth2RequestFactory("apps", Account.Controller.ApplicationName, oauthInformation);

					var settingsService = new GoogleMailSettingsService(credential.GetClientCredential().Domain, Account.Controller.ApplicationName)
					{
						RequestFactory = requestFactory
					};

					// The domain and the user id both come from the client credential.
					settingsService.RetrieveVacation(credential.GetClientCredential().AuthenticationId);
				}, cancellationToken1, Commands.OperationPriority.Foreground, (c) => completed(c, settings)
                , global::RenriVel.Protocols.Resources.Protocols.Common.AutomaticRepliesGetError);
		}

		public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken1, Action<CompletionEventArgs> completed)
		{
			RunRequest((status, cancellationToken) =>
			{
			}, cancellationToken1, Commands.OperationPriority.Foreground, completed, global::RenriVel.Protocols.Resources.Protocols.Common.AutomaticRepliesSetError);
		}

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
			// The account is cast to GdataAccount, so this synchronizer only works for accounts
			// derived from it.
			return new GenericGdataCommand((GdataAccount)Account, action, cancellationToken, errorFormat, errorParams);
        }
	}
}
