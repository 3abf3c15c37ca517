/*
 * Serves automatic replies, server signatures, blocked and trusted sender lists and the send-as
 * identities from a mail server's settings plugin API over HTTP. Going online builds the
 * HttpClient and queues a request that loads aliases and signatures; going offline or disposing
 * drops the client. Each operation is wrapped in a lambda and handed to the nested Requests, which
 * queues it as a SmarterMailGenericCommand at foreground priority. Inside the lambda, Post stamps
 * the current login on the request body and calls the server synchronously, so it needs
 * CreateHttpClient to have run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.SmarterMail.Objects;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.SmarterMail;

/// <summary>
/// Account that reaches the SmarterMail server's own APIs (https://ServerRoot/) with the
/// credentials of the account it is bound to. It holds no folders. Its requests post the mail login with
/// each body to the server's plugin API (as the online meeting provider's do) and run as SmarterMailGenericCommand
/// on the account's queue.
/// </summary>
public class SmarterMailSettingsAccount : SynchronizableAccount, IAutomaticRepliesAccount, IServerSignaturesAccount, IServerBlackListAccount, IMailIdentityAccount
{
	/// <summary>
	/// This path is relative to BaseAddress, which always ends in '/', so a path such as PluginApi
	/// + "get-aliases" resolves under the server root instead of replacing its last segment.
	/// </summary>
	const string PluginApi = "api/v1/settings/plugin/";

	/// <summary>
	/// Null while offline; CreateHttpClient sets it, and GoOfflineInt clears it.
	/// </summary>
	internal HttpClient? HttpClient { get; private set; }

	private readonly Requests requests;

	/// <summary>
	/// Empty until the request queued by GoOnlineInt answers; that request replaces the whole array
	/// rather than changing it in place.
	/// </summary>
	private IEnumerable<MailAddress> identities = Array.Empty<MailAddress>();

	private SmarterMailSettingsAccountConfiguration SmarterMailSettingsAccountConfiguration => (SmarterMailSettingsAccountConfiguration)Configuration;

	public SmarterMailSettingsAccount(DataStore? localDataStore, DataStore? roamingDataStore, IBindingAccount? bindingAccount, SmarterMailSettingsAccountConfiguration configuration, IInteractionController? interactionController) : base(localDataStore, roamingDataStore, bindingAccount, configuration, interactionController)
	{
		requests = new Requests(this);
	}

	protected override void GoOfflineInt(OfflineReason reason)
	{
		HttpClient?.Dispose();
		// Clearing the field lets the ?. calls in CreateHttpClient and Dispose see that there is
		// no client to dispose.
		HttpClient = null;
	}

	protected override void GoOnlineInt()
	{
		// This must run before the queued action, whose Post uses HttpClient. The request carries
		// no token and no completion callback, so its result shows only through Identities and
		// SignaturesDownloaded.
		CreateHttpClient();
		// The addresses the user may send as and the server's signatures come in once the account is online.
		requests.Run((status, token) =>
		{
			var aliases = Post(PluginApi + "get-aliases", new BaseRequest(), SmarterMailJsonSourceGenerationContext.Default.BaseRequest, SmarterMailJsonSourceGenerationContext.Default.GetAliasesResponse, token);
			// Options that MailAddress.TryCreate rejects become null and are dropped by OfType;
			// for example, "a@b" and "no address" give one identity. A null response gives an
			// empty array.
			identities = aliases?.Options.Select(a => MailAddress.TryCreate(a.Value, out var address) ? address : null).OfType<MailAddress>().ToArray() ?? Array.Empty<MailAddress>();
			// This runs in the same queued request after the aliases, so an exception from the
			// aliases call skips the signatures.
			DownloadSignatures(token);
		}, CancellationToken.None, null);
	}

	/// <summary>
	/// (Re)creates the client with the current credentials; called again after the user entered
	/// new credentials.
	/// </summary>
	internal void CreateHttpClient()
	{
		HttpClient?.Dispose();
		var credentials = (NetworkCredential)Credentials!.GetClientCredential();
		HttpClient = Controller.CreateHttpClient(credentials, LoggingWriter, false);
		// Autodiscovery and the settings import give the server's name, or its address with the scheme.
		string root = SmarterMailSettingsAccountConfiguration.ServerRoot.Contains("://") ? SmarterMailSettingsAccountConfiguration.ServerRoot : $"https://{SmarterMailSettingsAccountConfiguration.ServerRoot}";
		HttpClient.BaseAddress = new Uri(root.TrimEnd('/') + "/");
	}

	/// <summary>
	/// Posts the request with the account's login to the path and reads the answer (none when responseInfo is null).
	/// A 401 throws UnauthorizedAccessException, which SmarterMailGenericCommand answers by asking for the login again.
	/// </summary>
	private TResponse? Post<TRequest, TResponse>(string path, TRequest request, JsonTypeInfo<TRequest> requestInfo, JsonTypeInfo<TResponse>? responseInfo, CancellationToken cancellationToken) where TRequest : BaseRequest
	{
		var credentials = (NetworkCredential)Credentials!.GetClientCredential();
		// The login is read again on every call, so credentials entered later are sent even on
		// requests built before then.
		request.AuthUsername = credentials.UserName;
		request.AuthPassword = credentials.Password;
		// As the online meeting provider: the login is the IMAP one unless the mail account has no IMAP account.
		request.AuthProtocol = BindingAccount is MailAccount mailAccount && !mailAccount.Accounts.OfType<IImapAccount>().Any() ? "EWS" : "IMAP";
		try
		{
			using var content = JsonContent.Create(request, requestInfo);
			// This blocks the queue worker on the async call, because the actions handed to
			// Requests are synchronous.
			using var response = HttpClient!.PostAsync(path, content, cancellationToken).GetAwaiter().GetResult();
			// The check comes before EnsureSuccessStatusCode so that a 401 is not turned into an
			// HttpRequestException and then into an OperationException.
			if (response.StatusCode == HttpStatusCode.Unauthorized)
				throw new UnauthorizedAccessException(response.ReasonPhrase);
			response.EnsureSuccessStatusCode();
			// Callers that pass null use object as TResponse and get null back.
			return responseInfo == null ? default : response.Content.ReadFromJsonAsync(responseInfo, cancellationToken).GetAwaiter().GetResult();
		}
		catch (Exception e) when (e is HttpRequestException || e is JsonException)
		{
			// Only HTTP and JSON failures are wrapped; UnauthorizedAccessException and
			// cancellation exceptions pass out unchanged.
			throw new MailExceptions.OperationException(this, e.Message);
		}
	}

	public bool SupportsAutomaticReplies => true;

	public AutomaticRepliesSupportedFeatures SupportedFeatures => new AutomaticRepliesSupportedFeatures
	{
		HasSubject = true,
		HasTime = true,
		SpecificDates = true,
		HasInternalReply = true,
		SpecificMessageForExternalSenders = true,
		ReplyOnlyIfSentToMe = true,
		SupportsHTML = true
	};

	public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings> completed)
	{
		// The action assigns this variable and completed reads it afterwards, so if the request
		// throws, completed receives null together with the error.
		AutomaticRepliesSettings settings = null!;
		requests.Run((status, token) =>
		{
			var autoResponder = Post(PluginApi + "get-auto-responder", new BaseRequest(), SmarterMailJsonSourceGenerationContext.Default.BaseRequest, SmarterMailJsonSourceGenerationContext.Default.GetAutomaticRepliesResponse, token)!.AutoResponderSettings;
			settings = new AutomaticRepliesSettings
			{
				Enabled = autoResponder.Enabled,
				Subject = autoResponder.Subject,
				Message = autoResponder.IsHTML ? autoResponder.Body : HtmlConversion.HtmlConversion.HtmlEscape(autoResponder.Body),
				From = autoResponder.UseActiveDateRange ? autoResponder.StartDateUtc : null,
				To = autoResponder.UseActiveDateRange ? autoResponder.EndDateUtc : null,
				ReplyOnlyIfSentToMe = autoResponder.AutoRespondOnDirectMailOnly,
				ExternalAudience = (AutomaticRepliesExternalAudience)autoResponder.ExternalAudience,
				ExternalSendersMessage = autoResponder.ExternalReply
			};
		}, cancellationToken, e => completed(e, settings));
	}

	public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
	{
		// The date range is switched on if either bound is set: setting only From sends
		// UseActiveDateRange true with a null EndDateUtc. A null ReplyOnlyIfSentToMe is sent as
		// false.
		var request = new SetAutomaticRepliesRequest
		{
			AutoResponderSettings = new AutoResponderSettings
			{
				Enabled = settings.Enabled,
				Subject = settings.Subject ?? string.Empty,
				Body = settings.Message ?? string.Empty,
				IsHTML = true,
				UseActiveDateRange = settings.From != null || settings.To != null,
				StartDateUtc = settings.From?.ToUniversalTime(),
				EndDateUtc = settings.To?.ToUniversalTime(),
				AutoRespondOnDirectMailOnly = settings.ReplyOnlyIfSentToMe ?? false,
				ExternalAudience = (ExternalAudience)settings.ExternalAudience,
				ExternalReply = settings.ExternalSendersMessage ?? string.Empty
			}
		};
		// The request is built from settings when this method is called; Post adds the login only
		// when the queued action runs.
		requests.Run((status, token) => Post<SetAutomaticRepliesRequest, object>(PluginApi + "set-auto-responder", request, SmarterMailJsonSourceGenerationContext.Default.SetAutomaticRepliesRequest, null, token), cancellationToken, completed);
	}

	public event EventHandler<IEnumerable<Snippet>>? SignaturesDownloaded;

	public bool SupportsServerSignatures => true;

	/// <summary>
	/// The user's signatures (editable) and the domain's (not) come in through SignaturesDownloaded; the server's
	/// id of each is its ServerId.
	/// </summary>
	public Task RefreshServerSignaturesAsync(CancellationToken cancellationToken)
	{
		return requests.RunAsync((status, token) =>
		{
			// The download runs synchronously inside the async wrapper, so the task completes
			// after SignaturesDownloaded has fired.
			DownloadSignatures(token);
			return Task.CompletedTask;
		}, cancellationToken);
	}

	private void DownloadSignatures(CancellationToken cancellationToken)
	{
		var signatures = Post(PluginApi + "get-signatures", new BaseRequest(), SmarterMailJsonSourceGenerationContext.Default.BaseRequest, SmarterMailJsonSourceGenerationContext.Default.GetSignaturesResponse, cancellationToken)!;
		var userName = Credentials!.UserName;
		// User signatures come first in the list; a server Id of 7 becomes ServerId "7", and
		// s.Name is passed twice.
		SignaturesDownloaded?.Invoke(this, signatures.UserSignatures.Select(s => new Snippet(SnippetType.Signature, s.Name, 0, true, s.Text, string.Empty, Configuration.ConfigurationUID, userName, s.Name, s.Id.ToString()))
			.Concat(signatures.DomainSignatures.Select(s => new Snippet(SnippetType.Signature, s.Name, 0, false, s.Text, string.Empty, Configuration.ConfigurationUID, userName, s.Name, s.Id.ToString()))).ToList());
	}

	public async Task<bool> SaveSignatureAsync(Snippet signature, string name, string content, CancellationToken cancellationToken)
	{
		// A ServerId that is null or not an integer sends Id 0.
		var request = new SetSignatureRequest { SignatureConfig = new Signature { Id = int.TryParse(signature.ServerId, out var id) ? id : 0, Name = name, Text = content } };
		await requests.RunAsync((status, token) =>
		{
			Post<SetSignatureRequest, object>(PluginApi + "set-signature", request, SmarterMailJsonSourceGenerationContext.Default.SetSignatureRequest, null, token);
			return Task.CompletedTask;
		}, cancellationToken).ConfigureAwait(false);
		// This line is reached only when the awaited request completed without throwing.
		return true;
	}

	/// <summary>Blocked senders are domains only; trusted senders are addresses and domains ("@domain" in the lists).</summary>
	public bool CanSynchronizeBlackList => true;

	public bool CanSynchronizeWhiteList => true;

	public Task<List<string>> GetBlackListAsync(CancellationToken cancellationToken) => GetSenderListAsync("get-blocked-senders", cancellationToken);

	public Task<List<string>> GetWhiteListAsync(CancellationToken cancellationToken) => GetSenderListAsync("get-trusted-senders", cancellationToken);

	public Task<string> SetBlackListAsync(List<string> list, CancellationToken cancellationToken) => SetSenderListAsync("set-blocked-senders", list, cancellationToken);

	public Task<string> SetWhiteListAsync(List<string> list, CancellationToken cancellationToken) => SetSenderListAsync("set-trusted-senders", list, cancellationToken);

	private async Task<List<string>> GetSenderListAsync(string action, CancellationToken cancellationToken)
	{
		List<string> result = new();
		await requests.RunAsync((status, token) =>
		{
			var list = Post(PluginApi + action, new BlackAndWhiteList(), SmarterMailJsonSourceGenerationContext.Default.BlackAndWhiteList, SmarterMailJsonSourceGenerationContext.Default.BlackAndWhiteList, token)!;
			// Domains get an "@" prefix: Emails ["a@b"] and Domains ["c"] give ["a@b", "@c"].
			result = list.Emails.Concat(list.Domains.Select(d => "@" + d)).ToList();
			return Task.CompletedTask;
		}, cancellationToken).ConfigureAwait(false);
		return result;
	}

	/// <summary>Answers null when the server took the list, else the error's text.</summary>
	private async Task<string> SetSenderListAsync(string action, List<string> list, CancellationToken cancellationToken)
	{
		// The split reverses GetSenderListAsync, using an ordinal comparison: "@c" goes to Domains
		// as "c", while "a@b" goes to Emails because it does not start with '@'.
		var request = new BlackAndWhiteList
		{
			Emails = list.Where(a => !a.StartsWith("@", StringComparison.Ordinal)).ToList(),
			Domains = list.Where(a => a.StartsWith("@", StringComparison.Ordinal)).Select(a => a.Substring(1)).ToList()
		};
		// Any exception thrown by RunAsync is returned as its message instead of being thrown.
		try
		{
			await requests.RunAsync((status, token) =>
			{
				Post<BlackAndWhiteList, object>(PluginApi + action, request, SmarterMailJsonSourceGenerationContext.Default.BlackAndWhiteList, null, token);
				return Task.CompletedTask;
			}, cancellationToken).ConfigureAwait(false);
			return null!;
		}
		catch (Exception e)
		{
			return e.Message;
		}
	}

	public IEnumerable<MailAddress> Identities => identities;

	/// <summary>Puts the account's requests on its queue as SmarterMailGenericCommand.</summary>
	private sealed class Requests : RequestIssuer
	{
		public Requests(SmarterMailSettingsAccount account) : base(account)
		{
		}

		/// <summary>
		/// errorFormat and errorParams are not used; the command gets the account, the action and
		/// the token.
		/// </summary>
		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object?[] errorParams)
			=> new SmarterMailGenericCommand((SmarterMailSettingsAccount)Account, action, cancellationToken);

		/// <summary>
		/// Run reports through the completed callback and RunAsync through its task; both queue at
		/// foreground priority with an empty error text.
		/// </summary>
		public void Run(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, Action<CompletionEventArgs>? completed)
			=> RunRequest(action, cancellationToken, OperationPriority.Foreground, completed, string.Empty);

		public Task RunAsync(Func<WorkerStatus, CancellationToken, Task> action, CancellationToken cancellationToken)
			=> RunRequest(action, cancellationToken, OperationPriority.Foreground, string.Empty);
	}

	public override void Dispose()
	{
		// The client is disposed before base disposal; the ?. covers an account that never went
		// online.
		HttpClient?.Dispose();
		base.Dispose();
	}

	/// <summary>
	/// With no folders there is nothing to synchronize: these overrides return null, an empty
	/// sequence, Undefined or false, and Synchronize does nothing.
	/// </summary>
	public override IFolderSynchronizer? GetFolderSynchronizer(Folder folder) => null;

	public override IEnumerable<Folder> GetHomeSet(FolderType folderType) { yield break; }

	public override Folder? GetSpecialFolder(SpecialFolderType type, bool create) => null;

	public override string? GetSpecialFolderPath(SpecialFolderType type) => null;

	public override SpecialFolderType GetSpecialFolderType(Folder folder) => SpecialFolderType.Undefined;

	public override void Synchronize(SynchronizationPriority priority) { }

	public override Task SynchronizeAsync(SynchronizationPriority priority, CancellationToken cancellationToken = default) => Task.CompletedTask;

	public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
	{
		synchronizer = null;
		return false;
	}
}
