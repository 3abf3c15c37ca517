/*
 * Reads and writes one mailbox's auto-reply, forwarding and alias settings through a mail server's
 * XML administration API over HTTP, and does no folder or item synchronization. Going online
 * starts a background task that finds the API endpoint and then loads the alias list. Going
 * offline cancels that work and disposes the client. Each operation takes the mailbox from the
 * credential user name, posts a GetUserInfo or UpdateUser request, checks the response status, and
 * reads values by XPath under the user's result section. Results come back through callbacks
 * invoked from Task.Run, and all operations share the HttpClient property that CreateHttpClient
 * sets or clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.GarviLix.Classes;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Threading;

using MailAddress = RenriVel.Mail.MailAddress;

namespace RenriVel.Protocols.MDaemon;

public class MDaemonSettingsAccount : SynchronizableAccount, IAutomaticRepliesAccount, IMailIdentityAccount, IMailForwarderAccount
{
	/// <summary>
	/// Created for each online session and cancelled when going offline, so a pending discovery or
	/// alias fetch stops; null while offline.
	/// </summary>
	private CancellationTokenSource? goOfflineCTS;

	/// <summary>
	/// Non-null only after CreateHttpClient got a usable discovery reply; the operations below
	/// dereference it with the null-forgiving operator.
	/// </summary>
	internal HttpClient? HttpClient { get; private set; }

	private MDaemonSettingsAccountConfiguration MDaemonSettingsAccountConfiguration => (MDaemonSettingsAccountConfiguration)Configuration;

	/// <summary>
	/// True only once discovery has kept a client; the same test backs
	/// SupportsMailForwarderSettings.
	/// </summary>
	public bool SupportsAutomaticReplies => HttpClient != null;

	/// <summary>
	/// Builds a new instance on every read, so callers cannot change shared state through it.
	/// </summary>
	public AutomaticRepliesSupportedFeatures SupportedFeatures => new AutomaticRepliesSupportedFeatures()
	{
		HasTime = true,
		SpecificDates = true,
		HasInternalReply = true,
		OnlyExternalReply = true
	};

	/// <summary>
	/// Guards the swap of the Aliases array done by GetAliases. The getter returns the array
	/// reference and callers enumerate it outside the lock. GetAliases assigns a new array instead
	/// of changing the old one, so a reader sees either the whole old list or the whole new one.
	/// </summary>
	private readonly object aliasesLock = new();
	public IEnumerable<MailAddress> Identities
	{
		get
		{
			lock (aliasesLock)
			{
				return MDaemonSettingsAccountConfiguration.Aliases;
			}
		}
	}
	public bool SupportsMailForwarderSettings => HttpClient != null;

	public MDaemonSettingsAccount(DataStore? localDataStore, DataStore? roamingDataStore, IBindingAccount? bindingAccount, MDaemonSettingsAccountConfiguration configuration, IInteractionController? interactionController) : base(localDataStore, roamingDataStore, bindingAccount, configuration, interactionController)
	{
	}

	protected override void GoOfflineInt(OfflineReason reason)
	{
		// Cancels a discovery or alias fetch still in flight before the client under it is
		// disposed.
		goOfflineCTS?.CancelSafelyAndDispose();
		goOfflineCTS = null;

		HttpClient?.Dispose();
	}

	protected override void GoOnlineInt()
	{
		// A fresh token source for each session, so cancelling an earlier session cannot stop this
		// one.
		goOfflineCTS = new();
		var token = goOfflineCTS.Token;
		Task.Run(async () =>
		{
			await CreateHttpClient(token);
			// Aliases are fetched only after discovery kept a client, because that fetch posts to
			// the discovered API address.
			if (HttpClient != null)
			{
				GetAliases(token);
			}
		});
	}

	private RenriVel.Mail.MailAddress? GetMailAddressFromCredentials()
	{
		// Null credentials throw UnauthorizedAccessException. A user name that does not parse as
		// an address gives null, and callers report null as Faulted.
		if (RenriVel.Mail.MailAddress.TryCreate((Credentials ?? throw new UnauthorizedAccessException()).UserName, out RenriVel.Mail.MailAddress? enteredMa))
		{
			return enteredMa;
		}
		return null;
	}

	private static StringContent GetAPIReadRequestContent(MailAddress ma, string sectionName)
	{
		// Asks for a single settings section by writing an empty element named sectionName inside
		// Get. Host and user go through SecurityElement.Escape so characters such as & or < cannot
		// break the XML; sectionName is inserted raw, and only constants are passed for it here.
		return new StringContent($@"<MDaemon>
					<API>
						<Request version=""24.5"" echo=""0"" verbose=""0"">
							<Operation>GetUserInfo</Operation>
							<Parameters>
								<Domain>{SecurityElement.Escape(ma.Host)}</Domain>
								<Mailbox>{SecurityElement.Escape(ma.User)}</Mailbox>
								<Get>
									<{sectionName}/>
								</Get>
							</Parameters>
						</Request>
					</API>
				</MDaemon>", System.Text.Encoding.UTF8, "text/xml");
	}

	private static StringContent GenerateAPIWriteRequestContent<T>(MailAddress ma, T payloadObject) where T : IXmlSerializable
	{
		// Same envelope as the read request, but with UpdateUser and the serialized payload placed
		// directly inside Parameters.
		return new StringContent($@"<MDaemon>
					<API>
						<Request version=""24.5"" echo=""0"" verbose=""0"">
							<Operation>UpdateUser</Operation>
							<Parameters>
								<Domain>{SecurityElement.Escape(ma.Host)}</Domain>
								<Mailbox>{SecurityElement.Escape(ma.User)}</Mailbox>
								{SerializePayload<T>(payloadObject)}
							</Parameters>
						</Request>
					</API>
				</MDaemon>", System.Text.Encoding.UTF8, "text/xml");
	}

	private static string SerializePayload<T>(T payloadObject) where T : IXmlSerializable
	{
		// The XML declaration is left out because the output is embedded in the middle of another
		// document, where a declaration would make the request invalid.
		XmlWriterSettings xmlWriterSettings = new()
		{
			Indent = true,
			OmitXmlDeclaration = true
		};
		using StringWriter xmlPayloadWriter = new();
		using XmlWriter xmlWriter = XmlWriter.Create(xmlPayloadWriter, xmlWriterSettings);
		payloadObject.WriteXml(xmlWriter);
		// XmlWriter buffers its output, so it must be flushed before the StringWriter's text is
		// read.
		xmlWriter.Flush();
		return xmlPayloadWriter.ToString();
	}

	private static string GetXPathResultBase(MailAddress ma, string sectionName) => $"//MDaemon/API/Response/Result/User[@id=\"{ma.User}\"]/{sectionName}/";

	private static bool ValidateCorrectStatus(XmlDocument xmlDocument, out string? message)
	{
		message = string.Empty;
		string? resultRaw = xmlDocument.SelectSingleNode($"//MDaemon/API/Response/Status/@value")?.InnerText ?? "-1";
		try
		{
			try
			{
				message = xmlDocument.SelectSingleNode($"//MDaemon/API/Response/Status/@message")?.InnerText;
			}
			catch { }
			object? rawResult = new Int32Converter().ConvertFromString(resultRaw);
			return rawResult != null && (int)rawResult == 0;
		}
		catch { }
		return false;
	}

	public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings?> completed)
	{
		Task.Run(async () =>
		{
			MailAddress? ma = GetMailAddressFromCredentials();
			if (ma == null)
			{
				completed.Invoke(new CompletionEventArgs(CompletionStatus.Faulted), null);
				return;
			}

			try
			{
				const string sectionName = "AutoResponder";
				// The empty relative URI resolves to the BaseAddress set by CreateHttpClient. Any
				// exception in this block, network or parsing, is reported as Faulted.
				using var automaticRepliesRawResponse = await HttpClient!.PostAsync("", GetAPIReadRequestContent(ma, sectionName),cancellationToken).ConfigureAwait(false);
				automaticRepliesRawResponse.EnsureOK();
				var xmlDocument = new XmlDocument();
				// Reads with namespace processing turned off, so the plain XPath expressions match
				// element names exactly as the server writes them.
				using var xmlReader = new XmlTextReader(await automaticRepliesRawResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
				{
					Namespaces = false
				};
				xmlDocument.Load(xmlReader);
				// A non-zero server status is passed to the caller as an OperationException that
				// carries the server's message.
				if (!ValidateCorrectStatus(xmlDocument, out var message))
				{
					completed.Invoke(new CompletionEventArgs(new OperationException(message ?? string.Empty)), null);
					return;
				}
				DateTime? from = null;
				// A missing Start element yields the current time. A Start that is present but
				// does not parse leaves from null. End below follows the same rules.
				var fromString = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}Start")?.InnerText;
				if (fromString != null)
				{
					try
					{
						from = DateTime.Parse(fromString);
					}
					catch { }
				}
				else
				{
					from = DateTime.Now;
				}
				DateTime? to = null;
				var toString = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}End")?.InnerText;
				if (toString != null)
				{
					try
					{
						to = DateTime.Parse(toString);
					}
					catch { }
				}
				else
				{
					to = DateTime.Now;
				}
				// Enabled is true only for "yes" in any letter case, and a missing element counts
				// as disabled. The plain-text response is HTML-escaped because the settings
				// message is handled as HTML; the setter makes the reverse conversion.
				var result = new AutomaticRepliesSettings()
				{
					Enabled = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}Enabled")?.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase) ?? false,
					From = from,
					To = to,
					Message = HtmlConversion.HtmlConversion.HtmlEscape(xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}Response")?.InnerText ?? string.Empty)
				};
				completed.Invoke(CompletionEventArgs.Completed, result);
			}
			catch(Exception)
			{
				completed.Invoke(new CompletionEventArgs(CompletionStatus.Faulted), null);
			}
		});
	}

	public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
	{
		Task.Run(async () =>
		{
			MailAddress? ma = GetMailAddressFromCredentials();
			if (ma == null)
			{
				completed.Invoke(new CompletionEventArgs(CompletionStatus.Faulted));
				return;
			}

			// Times are converted to UTC and the HTML message to plain text before serialization.
			// Unlike the getter, this task has no try/catch around the request.
			var ar = new AutoResponder()
			{
				Enabled = settings.Enabled,
				Start = settings.From?.ToUniversalTime(),
				End = settings.To?.ToUniversalTime(),
				Response = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(settings.Message ?? string.Empty)
			};

			using var automaticRepliesRawResponse = await HttpClient!.PostAsync("", GenerateAPIWriteRequestContent(ma, ar), cancellationToken).ConfigureAwait(false);
			automaticRepliesRawResponse.EnsureOK();
			var xmlDocument = new XmlDocument();
			using var xmlReader = new XmlTextReader(await automaticRepliesRawResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
			{
				Namespaces = false
			};
			xmlDocument.Load(xmlReader);
			if (!ValidateCorrectStatus(xmlDocument, out var message))
			{
				completed.Invoke(new CompletionEventArgs(new OperationException(message ?? string.Empty)));
				return;
			}
			completed.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
		});
	}

	internal async Task CreateHttpClient(CancellationToken cancellationToken)
	{
		HttpClient?.Dispose();
		var credentials = (NetworkCredential)Credentials!.GetClientCredential();
		HttpClient = Controller.CreateHttpClient(credentials, LoggingWriter, false);
		// Fetches the server's discovery document from the fixed /MDDP path over HTTPS; any non-OK
		// reply leaves HttpClient null.
		using var apiUrlResponse = await HttpClient.GetAsync($"https://{MDaemonSettingsAccountConfiguration.ServerRoot}/MDDP",cancellationToken).ConfigureAwait(false);
		if (apiUrlResponse == null || apiUrlResponse.StatusCode != HttpStatusCode.OK)
		{
			HttpClient.Dispose();
			HttpClient = null;
			return;
		}
		var xmlDocument = new XmlDocument();
		using var xmlReader = new XmlTextReader(await apiUrlResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
		{
			Namespaces = false
		};
		xmlDocument.Load(xmlReader);
		string? rawVersion = xmlDocument.SelectSingleNode($"//ALTN/MDaemon/@version")?.InnerText;
		string? apiPath = xmlDocument.SelectSingleNode($"//ALTN/MDaemon/MDDP/RA/ApiUrl")?.InnerText;
		string? httpPort = xmlDocument.SelectSingleNode($"//ALTN/MDaemon/MDDP/RA/Port")?.InnerText;
		string? httpsPort = xmlDocument.SelectSingleNode($"//ALTN/MDaemon/MDDP/RA/SSLPort")?.InnerText;
		// Servers reporting a version below 25.0 are rejected. A missing or unparsable version
		// attribute skips this check.
		if (Version.TryParse(rawVersion, out Version? apiVersion) && apiVersion < new Version(25, 0))
		{
			HttpClient.Dispose();
			HttpClient = null;
			return;
		}
		if (apiPath != null)
		{
			string? apiUrl = null;
			if (httpsPort != null && int.TryParse(httpsPort, out int httpsPortInt))
			{
				apiUrl = $"https://{MDaemonSettingsAccountConfiguration.ServerRoot}:{httpsPortInt}{apiPath}/";
			}
			else if (httpPort != null && int.TryParse(httpPort, out int httpPortInt))
			{
				apiUrl = $"http://{MDaemonSettingsAccountConfiguration.ServerRoot}:{httpPortInt}{apiPath}/";
			}
			if (apiUrl == null || !Uri.TryCreate(apiUrl, UriKind.Absolute, out Uri? apiUri))
			{
				HttpClient.Dispose();
				HttpClient = null;
				return;
			}
			// A new client is built instead of setting BaseAddress on the old one, because
			// HttpClient does not allow BaseAddress to change after it has sent a request, as it
			// did for the discovery GET.
			HttpClient.Dispose();
			HttpClient = Controller.CreateHttpClient(credentials, LoggingWriter, false);
			HttpClient.BaseAddress = apiUri;
		}
	}

	/// <summary>
	/// Runs in the background with no callback. Any failure, including a bad status, leaves the
	/// previous alias list in place.
	/// </summary>
	public void GetAliases(CancellationToken cancellationToken)
	{
		Task.Run(async () =>
		{
			RenriVel.Mail.MailAddress? ma = GetMailAddressFromCredentials();
			if (ma == null)
			{
				return;
			}

			try
			{
				const string sectionName = "Aliases";
				using var rawResponse = await HttpClient!.PostAsync("", GetAPIReadRequestContent(ma, sectionName),cancellationToken).ConfigureAwait(false);
				rawResponse.EnsureOK();
				var xmlDocument = new XmlDocument();
				using var xmlReader = new XmlTextReader(await rawResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
				{
					Namespaces = false
				};
				xmlDocument.Load(xmlReader);
				if (!ValidateCorrectStatus(xmlDocument, out var message))
				{
					return;
				}
				var xmlNodes = xmlDocument.SelectNodes($"{GetXPathResultBase(ma, "Aliases")}Alias");
				List<MailAddress> finalAliases = new();
				if (xmlNodes != null)
				{
					foreach (XmlNode? node in xmlNodes)
					{
						// Each Alias element carries its address in the id attribute. Values that
						// do not parse as addresses are skipped rather than failing the whole
						// list.
						var rawAlias = node?.Attributes?.GetNamedItem("id")?.Value;
						if (rawAlias != null && MailAddress.TryCreate(rawAlias, out var alias))
						{
							finalAliases.Add(alias);
						}
					}
				}
				lock (aliasesLock)
				{
					MDaemonSettingsAccountConfiguration.Aliases = finalAliases.ToArray();
				}
			}
			catch(Exception)
			{
			}
		});
	}

	/// <summary>
	/// Disposes the client before the base account tears down the rest.
	/// </summary>
	public override void Dispose()
	{
		HttpClient?.Dispose();
		base.Dispose();
	}

	/// <summary>
	/// This account holds no folders or items, so folder lookups return nothing and the
	/// synchronization members below do nothing.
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

	public void GetMailForwarderSettingsAsync(Action<CompletionEventArgs, MailForwarderSettings?> completed, CancellationToken cancellationToken)
	{
		Task.Run(async () =>
		{
			MailAddress? ma = GetMailAddressFromCredentials();
			if (ma == null)
			{
				completed.Invoke(new CompletionEventArgs(CompletionStatus.Faulted), null);
				return;
			}
			try
			{
				const string sectionName = "Forwarding";
				using var forwarderRawResponse = await HttpClient!.PostAsync("", GetAPIReadRequestContent(ma, sectionName),cancellationToken).ConfigureAwait(false);
				forwarderRawResponse.EnsureOK();
				var xmlDocument = new XmlDocument();
				using var xmlReader = new XmlTextReader(await forwarderRawResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
				{
					Namespaces = false
				};
				xmlDocument.Load(xmlReader);
				if (!ValidateCorrectStatus(xmlDocument, out var message))
				{
					completed.Invoke(new CompletionEventArgs(new OperationException(message ?? string.Empty)), null);
					return;
				}
				// Enabled and RetainMail are true only for "yes" in any letter case; missing
				// elements count as false.
				var forwardingEnabled = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}Enabled")?.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase) ?? false;
				var retainMail = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}RetainMail")?.InnerText.Equals("yes", StringComparison.OrdinalIgnoreCase) ?? false;
				// Addresses are the Address children of the Addresses element. Nodes that are not
				// elements and texts that do not parse as addresses are dropped.
				var forwardingAddresses = xmlDocument.SelectSingleNode($"{GetXPathResultBase(ma, sectionName)}Addresses")?.SelectNodes("Address");
				List<MailAddress> targetForwardingAddresses = new();
				if (forwardingAddresses != null)
				{
					foreach(var xmlElement in forwardingAddresses.OfType<XmlElement>())
					{
						if (MailAddress.TryCreate(xmlElement.InnerText, out var forwardAddress))
						{
							targetForwardingAddresses.Add(forwardAddress);
						}
					}
				}
				var finalSettings = new MailForwarderSettings
				{
					Addresses = forwardingEnabled ? targetForwardingAddresses : new(), // Even when disabled, there may be a non-empty addresses list. Force it to be empty.
					RetainLocalCopy = retainMail
				};
				completed.Invoke(CompletionEventArgs.Completed, finalSettings);
			}
			catch(Exception)
			{
				completed.Invoke(new(CompletionStatus.Faulted), null);
			}
		});
	}

	public void SetMailForwarderSettingsAsync(MailForwarderSettings settings, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
	{
		Task.Run(async () =>
		{
			MailAddress? ma = GetMailAddressFromCredentials();
			if (ma == null)
			{
				completed.Invoke(new CompletionEventArgs(CompletionStatus.Faulted));
				return;
			}

			// Forwarding is turned on exactly when at least one address is given, so an empty list
			// turns it off. This matches the getter, which reports a disabled forwarder as an
			// empty list. Only each address's Address string is sent, and a null RetainLocalCopy
			// is sent as false.
			var fw = new Forwarding()
			{
				Enabled = settings.Addresses.Any(),
				Addresses = settings.Addresses?.Select(ma => ma.Address).ToList() ?? new(),
				RetainMail = settings.RetainLocalCopy ?? false
			};

			using var forwardingRawResponse = await HttpClient!.PostAsync("", GenerateAPIWriteRequestContent(ma, fw), cancellationToken).ConfigureAwait(false);
			forwardingRawResponse.EnsureOK();
			var xmlDocument = new XmlDocument();
			using var xmlReader = new XmlTextReader(await forwardingRawResponse.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
			{
				Namespaces = false
			};
			xmlDocument.Load(xmlReader);
			// A non-zero status becomes an OperationException with the server's message; a zero
			// status reports RanToCompletion.
			if (!ValidateCorrectStatus(xmlDocument, out var message))
			{
				completed.Invoke(new CompletionEventArgs(new OperationException(message ?? string.Empty)));
				return;
			}
			completed.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
		});
	}
}
