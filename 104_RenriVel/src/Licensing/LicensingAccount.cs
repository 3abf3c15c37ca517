/*
 * Connects a mail account to a server's web API for account-level settings: automatic replies,
 * mail forwarding, Sieve server rules, a server signature, black and white lists, and fetching a
 * desktop-client license key. Every server call first gets a session id from GetSessionId, which
 * logs in on demand and reuses the session for an hour. After any failed call the session is
 * cleared, so the next call logs in again. Feature flags compare the cached API version against
 * fixed minimums, and that version is only fetched by the background work that GoOnline starts.
 * Most operations run on the thread pool and report through a completion callback that separates
 * success, failure and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Rules;
using RenriVel.Commands;
using RenriVel.Filters.UserRules;
using RenriVel.Licensing;
using RenriVel.Protocols.IceWarp;
using RenriVel.Resources.Protocols;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.ZaltaVex.Settings
{
	/// <summary>
	/// Online state is taken from the binding account. The local online flag only decides whether
	/// GetKey may run.
	/// </summary>
	public class ZaltaVexSettingsAccount : IAccount, IDisposable, IBindableAccount, IAutomaticRepliesAccount, IServerRulesAccount, IMailForwarderAccount, IServerSignaturesAccount, IServerBlackListAccount
	{
		/// <summary>
		/// Sentinel meaning "API version not fetched yet". A parameterless Version is 0.0, which is
		/// below every minimum below, so every version-gated feature reads as unsupported until
		/// GetAPIVersion succeeds.
		/// </summary>
		private static readonly Version NullVersion = new Version();
		private readonly object apiVersionLock = new object();
		private static readonly Version leastSupportingAutomaticRepliesVersion = new Version("12.2.1.0");
		private static readonly Version leastSupportingServerRulesVersion = new Version("12.2.1.0");
		private static readonly Version leastSupportingMailForwarderVersion = new Version("12.2.1.0");
		private static readonly Version leastSupportingServerRulesVersionWithSentToMe = new Version("13.0.0.0");
		private static readonly Version leastSupportingServerSignaturesVersion = new Version("13.0.2.12");
		private static readonly Version leastSupportingServerRulesStartsWith = new Version("13.0.2.13");
		private static readonly Version leastSupportingBlackWhiteList = new Version("14.0.0.0");
		private readonly ZaltaVexSettingsAccountConfiguration configuration;
		private readonly IceWarpAPI IceWarpAPI;
		/// <summary>
		/// Compared by reference against NullVersion in GetAPIVersion. Once it is replaced by the
		/// server's value, it is never reset in this class.
		/// </summary>
		private Version apiVersion = NullVersion;
		/// <summary>
		/// Cached login session, guarded by sessionIdLock together with sessionIdTimeOut. A null
		/// value means the next call must log in.
		/// </summary>
		private string sessionId;
		private readonly object sessionIdLock = new object();
		/// <summary>
		/// DateTime.MinValue marks "no valid session". GetSessionId sets it to one hour after a
		/// successful login.
		/// </summary>
		private DateTime sessionIdTimeOut = DateTime.MinValue;
		/// <summary>
		/// Cancels the background work started by GoOnline. GoOffline cancels and disposes it, then
		/// drops it.
		/// </summary>
		private CancellationTokenSource goOfflineCTS;
		/// <summary>
		/// Read by GetKey under onlineLock, so a key request only proceeds while the account is
		/// marked online.
		/// </summary>
		private bool online;
		private readonly object onlineLock = new object();
		/// <summary>
		/// Server rules are converted to Sieve with the IceWarp extensions.
		/// </summary>
		private SieveConversionOptions sieveConversionOptions = SieveConversionOptions.UseIceWarpExtensions;

		/// <summary>
		/// The API endpoint is always https on the host of configuration.Server with a fixed path,
		/// so any scheme, port or path in Server is ignored. A Server value that is not an absolute
		/// URI makes the Uri constructor throw. API logging follows the global program setting and
		/// overwrites the configuration's own flag.
		/// </summary>
		public ZaltaVexSettingsAccount(IBindingAccount bindingAccount, ZaltaVexSettingsAccountConfiguration configuration, IInteractionController controller)
		{
			this.BindingAccount = bindingAccount;
			this.Controller = controller;
			this.configuration = configuration;
			this.configuration.EnableLog = Program.Settings.LogIceWarpAPI;
			var uri = new Uri(configuration.Server);
			IceWarpAPI = new IceWarpAPI(new Uri("https://" + uri.Host + "/icewarpapi/"), controller, controller.GetProtocolLog(configuration));
		}

		public IAccountConfiguration Configuration => configuration;

		public IBindingAccount BindingAccount { get; }

		private IInteractionController Controller { get; }

		public void Dispose()
		{

		}

		public void DeleteAndDispose()
		{

		}

		public event EventHandler<OnlineStatusEventArgs> OnlineChanged
		{
			add { }
			remove { }
		}

		/// <summary>
		/// Online status comes from the binding account, not from the local flag set by GoOnline
		/// and GoOffline.
		/// </summary>
		public bool IsOnline => BindingAccount.IsOnline;

		public bool GetOnlineState(out OfflineReason offlineReason)
		{
			offlineReason = default;
			return false;
		}

		/// <summary>
		/// Marks the account online, then starts background work under a fresh cancellation token.
		/// If no license key is set and the licensing source is in demo mode, it requests a key
		/// first. Next it fetches the API version if that is still unknown. Signatures are loaded
		/// last because LoadSignatures checks SupportsServerSignatures, which stays false until
		/// apiVersion is set.
		/// </summary>
		public void GoOnline()
		{
			lock (onlineLock)
			{
				online = true;
			}

			goOfflineCTS = new CancellationTokenSource();
			var token = goOfflineCTS.Token;

			Task.Run(() =>
			{
				if (configuration.LicenseKey == null)
				{
					if (Program.LicensingManager.Source is ZaltavexLicenseSource s && s.DemoMode)
					{
						GetKey();
					}
				}

				if (apiVersion == NullVersion)
				{
					GetAPIVersion(token);
				}

				LoadSignatures(token);
			});
		}

		/// <summary>
		/// Clears the online flag so a later GetKey does nothing, and cancels any pending GoOnline
		/// work through its token. The session is left as it is.
		/// </summary>
		public void GoOffline(OfflineReason reason)
		{
			lock (onlineLock)
			{
				online = false;
			}

			goOfflineCTS?.CancelSafelyAndDispose();
			goOfflineCTS = null;
		}

		public AccountType AccountType => AccountType.Mail;

		/// <summary>
		/// The lock is held across the network logout and login, so concurrent callers wait and
		/// then share one session. A session older than its one-hour timeout is logged out before a
		/// new login. Credentials come from the binding account or from this account, as
		/// GetCredentialsConfiguration decides. A null result from Login reaches callers as a
		/// session failure.
		/// </summary>
		private string GetSessionId(CancellationToken cancellationToken)
		{
			lock (sessionIdLock)
			{
				if (sessionId != null && DateTime.Now >= sessionIdTimeOut)
				{
					IceWarpAPI.Logout(sessionId, cancellationToken);
					sessionId = null;
				}

				if (sessionId != null)
				{
					return sessionId;
				}

				var credentials = new Credentials(GetCredentialsConfiguration(), Controller);
				sessionId = IceWarpAPI.Login(credentials, cancellationToken);
				sessionIdTimeOut = DateTime.Now.AddHours(1);

				return sessionId;
			}
		}

		/// <summary>
		/// Swaps the credentials as the other accounts do; the session of the old ones is dropped, so
		/// the next call logs in with the new credentials.
		/// </summary>
		public void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration)
		{
			InvalidateSession();
			this.UpdateCredentialsAndRestoreOnlineStateWithoutLock(newConfiguration);
		}

		/// <summary>
		/// Drops the session locally without a server logout, and resets the timeout. Every
		/// operation calls it after a failed server call, so the next call starts with a fresh
		/// login.
		/// </summary>
		private void InvalidateSession()
		{
			lock (sessionIdLock)
			{
				sessionId = null;
				sessionIdTimeOut = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Double-checked locking: the first check skips the lock once the version is known, and
		/// the second check inside the lock keeps concurrent callers from querying the server
		/// twice.
		/// </summary>
		private Version GetAPIVersion(CancellationToken cancellationToken)
		{
			if (apiVersion != NullVersion)
			{
				return apiVersion;
			}

			lock (apiVersionLock)
			{
				if (apiVersion != NullVersion)
				{
					return apiVersion;
				}

				apiVersion = IceWarpAPI.APIVersion(cancellationToken);

				return apiVersion;
			}
		}
		
		/// <summary>
		/// Builds a new Credentials object on every read, from the same configuration that
		/// GetSessionId uses.
		/// </summary>
		public Credentials Credentials => new Credentials(GetCredentialsConfiguration(), Controller);

		/// <summary>
		/// False until GoOnline's background work has stored the API version, even on a server that
		/// is new enough.
		/// </summary>
		public bool SupportsAutomaticReplies => apiVersion >= leastSupportingAutomaticRepliesVersion;

		/// <summary>
		/// Options and the option label come from the API client. Index 0 is the disabled choice
		/// and index 3 gets a numeric box, as the inline notes say.
		/// </summary>
		public AutomaticRepliesSupportedFeatures SupportedFeatures => new AutomaticRepliesSupportedFeatures
		{
			HasSubject = true,
			RequiresMessage = true,
			RequiresSubject = true,
			SpecificDates = true,
			SupportsHTML = false,
			ReplyOnlyIfSentToMe = true,
			OnlyExternalReply = true,
			Options = IceWarpAPI.Options,
			DisabledOption = 0, // IceWarpAPI.Options: disabled
			NumericTextBoxForOption = 3, // IceWarpAPI.Options: respond again after a period
			NumericTextBoxLabel = IceWarpAPI.AutomaticRepliesOptionRespondAgainAfterAPeriodLabel
		};

		/// <summary>
		/// The callback runs on a pool thread. A null settings result counts as a load failure and
		/// clears the session. Cancellation is checked after the request, so a cancelled call
		/// reports Aborted even if the server answered.
		/// </summary>
		public void GetAutomaticRepliesSettingsAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, AutomaticRepliesSettings> completed)
		{
			// Do it in a separate thread in order to avoid
			// HTTPS request hanging inside the main thread.
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var settings = IceWarpAPI.GetAutomaticRepliesSettings(sessionId, cancellationToken);
					if (!cancellationToken.IsCancellationRequested)
					{
						if (settings != null)
						{
							completed(CompletionEventArgs.Completed, settings);
						}
						else
						{
							InvalidateSession();
							completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.AutomaticRepliesFailedLoad)), null);
						}
					}
					else
					{
						completed(CompletionEventArgs.Aborted, null);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)), null);
				}
			});
		}

		/// <summary>
		/// Uses the same pattern as the getter. Success is reported only when the call succeeded
		/// and the token was not cancelled, and a failure that was not cancelled clears the
		/// session.
		/// </summary>
		public void SetAutomaticRepliesSettingsAsync(AutomaticRepliesSettings settings, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var success = IceWarpAPI.SetAutomaticRepliesSettings(sessionId, settings, cancellationToken);
					if (!cancellationToken.IsCancellationRequested && success)
					{
						completed(CompletionEventArgs.Completed);
					}
					else if (!cancellationToken.IsCancellationRequested)
					{
						InvalidateSession();
						completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.AutomaticRepliesFailedSave)));
					}
					else
					{
						completed(CompletionEventArgs.Aborted);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)));
				}
			});
		}

		public SieveConversionOptions SieveConversionOptions => sieveConversionOptions;

		/// <summary>
		/// Each raw rule is wrapped in a SieveServerRule bound to this account. Select is lazy, so
		/// the wrapping happens when the callback's consumer enumerates the result. Failure and
		/// cancellation both hand back an empty sequence rather than null.
		/// </summary>
		public void GetRulesAsync(Action<CompletionEventArgs, IEnumerable<IRule>> completed, CancellationToken cancellationToken)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var rules = IceWarpAPI.GetSieveRules(sessionId, cancellationToken);
					if (!cancellationToken.IsCancellationRequested && rules != null)
					{
						var result = rules.Select(r => new SieveServerRule(r, this)).Cast<IRule>();
						completed(CompletionEventArgs.Completed, result);
					}
					else if (!cancellationToken.IsCancellationRequested)
					{
						InvalidateSession();
						completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.ServerRulesFailedLoad)), Enumerable.Empty<IRule>());
					}
					else
					{
						completed(CompletionEventArgs.Aborted, Enumerable.Empty<IRule>());
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)), Enumerable.Empty<IRule>());
				}
			});
		}

		/// <summary>
		/// Runs synchronously on the caller's thread, unlike the other rule operations. An Id of 0
		/// marks a new rule, which decides whether RuleAdded or RuleChanged is raised after saving.
		/// The rule must be a SieveServerRule, or the cast throws InvalidCastException. Active is
		/// sent as 1 or 0.
		/// </summary>
		public CompletionEventArgs SetRule(IRule rule, CancellationToken cancellationToken)
		{
			var sessionId = GetSessionId(cancellationToken);
			if (sessionId != null)
			{
				var addNew = rule.Id == 0;

				var serverRule = (SieveServerRule)rule;
				var success = IceWarpAPI.SetSieveRule(sessionId,
					new Protocols.IceWarp.Classes.TRulesInfoList
					{
						RuleId = rule.Id,
						Active = rule.Active ? 1 : 0,
						Title = rule.Name,
						SieveCode = serverRule.SieveCode
					}, cancellationToken);

				if (!cancellationToken.IsCancellationRequested && success)
				{
					if (addNew)
					{
						RuleAdded?.Invoke(this, new RuleEventArgs(rule));
					}
					else
					{
						RuleChanged?.Invoke(this, new RuleEventArgs(rule));
					}

					return CompletionEventArgs.Completed;
				}
				else if (!cancellationToken.IsCancellationRequested)
				{
					InvalidateSession();
					return new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.ServerRulesFailedSave));
				}
				else
				{
					return CompletionEventArgs.Aborted;
				}
			}
			else
			{
				return new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed));
			}
		}

		public event EventHandler<RuleEventArgs> RuleAdded;
		public event EventHandler<RuleEventArgs> RuleRemoved;
		public event EventHandler<RuleEventArgs> RuleChanged;

		/// <summary>
		/// RuleRemoved is raised before the callback, and only after the server confirms deletion.
		/// The bool passed to the callback is true only on success.
		/// </summary>
		public void DeleteRuleAsync(IRule rule, Action<CompletionEventArgs, bool> completed, CancellationToken cancellationToken)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var success = IceWarpAPI.DeleteRule(sessionId, rule.Id, cancellationToken);
					if (!cancellationToken.IsCancellationRequested && success)
					{
						RuleRemoved?.Invoke(this, new RuleEventArgs(rule));
						completed(CompletionEventArgs.Completed, true);
					}
					else if (!cancellationToken.IsCancellationRequested)
					{
						InvalidateSession();
						completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.ServerRulesFailedSave)), false);
					}
					else
					{
						completed(CompletionEventArgs.Aborted, false);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)), false);
				}
			});
		}

		/// <summary>
		/// The down flag picks the direction of the server-side move. A successful move raises
		/// RuleChanged for the moved rule before the callback runs.
		/// </summary>
		public void MovePriorityAsync(IRule rule, bool down, Action<CompletionEventArgs, RuleMoveResult> completed, CancellationToken cancellationToken)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var success = IceWarpAPI.MoveRule(sessionId, rule.Id, down, cancellationToken);
					if (!cancellationToken.IsCancellationRequested && success)
					{
						RuleChanged?.Invoke(this, new RuleEventArgs(rule));
						completed(CompletionEventArgs.Completed, RuleMoveResult.OK);
					}
					else if (!cancellationToken.IsCancellationRequested)
					{
						InvalidateSession();
						completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.ServerRulesFailedSave)), RuleMoveResult.OK);
					}
					else
					{
						completed(CompletionEventArgs.Aborted, RuleMoveResult.NotSupported);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)), RuleMoveResult.NotSupported);
				}
			});
		}

		/// <summary>
		/// Needs both the binding account to be online and an API version of at least 12.2.1.0. The
		/// version check alone is not enough here.
		/// </summary>
		public bool SupportsServerRules
		{
			get
			{
				if (!IsOnline)
				{
					return false;
				}

				return apiVersion >= leastSupportingServerRulesVersion;
			}
		}
		
		public bool SupportsRuleDisable => true;

		public bool SupportsRuleMove => true;

		public bool SupportsRuleExecution => true;

		public bool SupportsSentToMeRules
		{
			get
			{
				if (!IsOnline)
				{
					return false;
				}

				return apiVersion >= leastSupportingServerRulesVersionWithSentToMe;
			}
		}

		public bool SupportsMailForwarderSettings => apiVersion >= leastSupportingMailForwarderVersion;

		public void GetMailForwarderSettingsAsync(Action<CompletionEventArgs, MailForwarderSettings> completed, CancellationToken cancellationToken)
		{
			// Do it in a separate thread in order to avoid
			// HTTPS request hanging inside the main thread.
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var settings = IceWarpAPI.GetMailForwarderSettings(sessionId, cancellationToken);
					if (!cancellationToken.IsCancellationRequested)
					{
						if (settings != null)
						{
							completed(CompletionEventArgs.Completed, settings);
						}
						else
						{
							InvalidateSession();
							completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.MailForwarderFailedLoad)), null);
						}
					}
					else
					{
						completed(CompletionEventArgs.Aborted, null);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)), null);
				}
			});
		}

		public void SetMailForwarderSettingsAsync(MailForwarderSettings settings, Action<CompletionEventArgs> completed, CancellationToken cancellationToken)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				var sessionId = GetSessionId(cancellationToken);
				if (sessionId != null)
				{
					var success = IceWarpAPI.SetMailForwarderSettings(sessionId, settings, cancellationToken);
					if (!cancellationToken.IsCancellationRequested && success)
					{
						completed(CompletionEventArgs.Completed);
					}
					else if (!cancellationToken.IsCancellationRequested)
					{
						InvalidateSession();
						completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.MailForwarderFailedSave)));
					}
					else
					{
						completed(CompletionEventArgs.Aborted);
					}
				}
				else
				{
					completed(new CompletionEventArgs(new OperationException(IceWarpLicensingAccount_base.SessionFailed)));
				}
			});
		}

		public bool SupportsServerSignatures => apiVersion >= leastSupportingServerSignaturesVersion;

		/// <summary>
		/// The black and white lists share one minimum version, so both are enabled or disabled
		/// together.
		/// </summary>
		public bool CanSynchronizeBlackList => apiVersion >= leastSupportingBlackWhiteList;

		public bool CanSynchronizeWhiteList => apiVersion >= leastSupportingBlackWhiteList;

		public event EventHandler<IEnumerable<Snippet>> SignaturesDownloaded;
		
		/// <summary>
		/// Loads the signature synchronously on the caller's thread and then returns an already
		/// completed task. The result reaches callers only through SignaturesDownloaded.
		/// </summary>
		public Task RefreshServerSignaturesAsync(CancellationToken cancellationToken)
		{
			LoadSignatures(cancellationToken);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Runs synchronously and wraps the result in a completed task. False means no support, no
		/// session, or a failed save. Only the content is sent; the signature and name arguments do
		/// not reach the server.
		/// </summary>
		public Task<bool> SaveSignatureAsync(Snippet signature, string name, string content, CancellationToken cancellationToken)
		{
			if (!SupportsServerSignatures)
			{
				return Task.FromResult(false);
			}

			var sessionId = GetSessionId(cancellationToken);
			if (sessionId == null)
			{
				return Task.FromResult(false);
			}

			return Task.FromResult(IceWarpAPI.SetServerSignature(sessionId, content, cancellationToken));
		}

		/// <summary>
		/// Does nothing when signatures are unsupported or no session is available. The server
		/// signature becomes a single Snippet tied to this configuration and user name. The event
		/// is skipped if cancellation was requested while the signature was being fetched.
		/// </summary>
		private void LoadSignatures(CancellationToken cancellationToken)
		{
			if (!SupportsServerSignatures)
			{
				return;
			}

			var sessionId = GetSessionId(cancellationToken);
			if (sessionId == null)
			{
				return;
			}

			var signature = new Snippet(SnippetType.Signature, "IceWarp", 0, true, IceWarpAPI.GetServerSignature(sessionId, cancellationToken), string.Empty, Configuration.ConfigurationUID, Credentials.UserName, null, null);

			if (cancellationToken.IsCancellationRequested)
			{
				return;
			}

			SignaturesDownloaded?.Invoke(this, new[] { signature });
		}

		#region XML structures

		#region Request

		/// <summary>
		/// Represents AutodiscoverRequest
		/// </summary>
		/// <see href="http://msdn.microsoft.com/en-us/library/ee332334.aspx">Autodiscover request schema for the HTTP POST protocol (Autodiscover for Exchange)</see>
		[XmlRoot(ElementName = "Autodiscover", Namespace = OutlookRequestNamespace)]
		public class LicensingRequestXml
		{
			[XmlElement(IsNullable = false)]
			public RequestXml Request;

			/// <summary>
			/// Both the email address and the acceptable response schema are filled in here, so
			/// callers only pass the address.
			/// </summary>
			public static LicensingRequestXml NewRequest(string address)
			{
				var request = new RequestXml();
				request.EMailAddress = address;
				request.AcceptableResponseSchema = IcewarpLicenseNamespace;

				return new LicensingRequestXml
				{
					Request = request
				};
			}
		}

		/// <summary>
		/// Represents Request
		/// </summary>
		[XmlRoot(ElementName = "Request", Namespace = OutlookRequestNamespace)]
		public class RequestXml
		{
			public string EMailAddress;
			public string AcceptableResponseSchema;
		}

		#endregion

		#region Response

		/// <summary>
		/// Represents a root of response
		/// </summary>
		[XmlRoot(ElementName = "Autodiscover", Namespace = AutodiscoverResponseNamespace)]
		public class LicensingResponseXml
		{
			[XmlElement(IsNullable = false, ElementName = "Response", Namespace = IcewarpLicenseNamespace)]
			public LicenseDataXml LicenseData;
		}

		/// <summary>
		/// Represents LicenseData
		/// </summary>
		[XmlRoot(ElementName = "Response", Namespace = IcewarpLicenseNamespace)]
		public class LicenseDataXml
		{
			public LicenseXml License;
		}

		/// <summary>
		/// Represents License (IceWarp license)
		/// </summary>
		[XmlRoot(ElementName = "License", Namespace = IcewarpLicenseNamespace)]
		public class LicenseXml
		{
			/// <summary>
			/// Because XmlElement is applied to an array, each repeated Product element maps
			/// directly to one entry, with no wrapper element. The empty default keeps the array
			/// non-null when the response has no products.
			/// </summary>
			[XmlElement]
			public ProductXml[] Product = Array.Empty<ProductXml>();
		}

		/// <summary>
		/// Represents Product in License
		/// </summary>
		[XmlRoot(ElementName = "Product", Namespace = IcewarpLicenseNamespace)]
		public class ProductXml
		{
			/// <summary>
			/// Empty defaults keep the string comparison in GetKey working when an element is
			/// absent.
			/// </summary>
			public string Id = string.Empty;
			public string Key = string.Empty;
		}

		#endregion

		private const string OutlookRequestNamespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006";
		private const string AutodiscoverResponseNamespace = "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006";
		private const string IcewarpLicenseNamespace = "http://icewarp.com/ns/license";

		#endregion

		/// <summary>
		/// Runs only while online, and holds onlineLock for the whole HTTP exchange. It posts the
		/// serialized request with basic network credentials and auto-redirect disabled. A 302
		/// Found answer returns at once and keeps the current key. Otherwise the first product
		/// whose Id matches takes the key, and a response with no match clears the key to null. A
		/// WebException leaves the key unchanged. LicensingKeyAcquired is raised only on success,
		/// after the lock is released.
		/// </summary>
		public void GetKey()
		{
			bool success = false;
			lock (onlineLock)
			{
				if (online)
				{
					try
					{
						IAccountConfiguration config = GetCredentialsConfiguration();
						var request = WebRequest.Create((configuration.Server));
						request.PreAuthenticate = true;
						request.Credentials = new NetworkCredential(config.Credentials.Username, config.Credentials.RevealPassword());
						((HttpWebRequest)request).AllowAutoRedirect = false;
						request.Method = "POST";
						request.ContentType = "text/xml";
						using (var requestStream = request.GetRequestStream())
						{
							var requestXML = LicensingRequestXml.NewRequest(configuration.Credentials.Username);
							var serializer = new XmlSerializer(typeof(LicensingRequestXml));
							serializer.Serialize(requestStream, requestXML);
						}

						using (var response = (HttpWebResponse)request.GetResponse())
						{
							// With auto-redirect off, a redirect arrives here as a response. It is
							// not parsed, and the method returns before raising the event.
							if (response.StatusCode == HttpStatusCode.Found)
							{
								return;
							}

							var serializer = new XmlSerializer(typeof(LicensingResponseXml));
							var result = (LicensingResponseXml)serializer.Deserialize(response.GetResponseStream());
							if (result.LicenseData?.License != null)
							{
								if (result.LicenseData?.License.Product != null)
								{
									foreach (var product in result.LicenseData.License.Product)
									{
										if (product.Id == "Desktop Client")
										{
											configuration.LicenseKey = product.Key;
											success = true;
											break;
										}
									}
								}
							}

							if (!success)
							{
								configuration.LicenseKey = null;
							}
						}
					}
					catch (WebException)
					{
						// ignored
					}
				}
			}

			if (success)
			{
				OnLicensingKeyAcquired();
			}
		}

		/// <summary>
		/// The binding account's configuration supplies credentials only when the model says so and
		/// a binding account exists. Otherwise this account's own configuration is used.
		/// </summary>
		private IAccountConfiguration GetCredentialsConfiguration()
		{
			return configuration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount && BindingAccount != null ? BindingAccount.Configuration : configuration;
		}

		public event EventHandler LicensingKeyAcquired;

		private void OnLicensingKeyAcquired()
		{
			LicensingKeyAcquired?.Invoke(this, EventArgs.Empty);
		}

		#region BlackAndWhiteList

		/// <summary>
		/// Queue type 1 selects the black list and 0 the white list. The fetch runs synchronously,
		/// and the task is already complete when returned.
		/// </summary>
		public Task<List<string>> GetBlackListAsync(CancellationToken cancellationToken)
		{
			return Task.FromResult(GetBlackWhiteList(1, cancellationToken));
		}

		public Task<List<string>> GetWhiteListAsync(CancellationToken cancellationToken)
		{
			return Task.FromResult(GetBlackWhiteList(0, cancellationToken));
		}

		/// <summary>
		/// Returns null when no session can be obtained, so callers must tell that apart from an
		/// empty list.
		/// </summary>
		public List<string> GetBlackWhiteList(int queueType, CancellationToken cancellationToken)
		{
			var sid = GetSessionId(cancellationToken);
			if (sid != null)
			{
				return IceWarpAPI.GetBlackAndWhiteListAsync(sid, queueType, cancellationToken);
			}

			return null;
		}

		public Task<string> SetBlackListAsync(List<string> list, CancellationToken cancellationToken)
		{
			return Task.FromResult(SetBlackWhiteList(1, list, cancellationToken));
		}

		public Task<string> SetWhiteListAsync(List<string> list, CancellationToken cancellationToken)
		{
			return Task.FromResult(SetBlackWhiteList(0, list, cancellationToken));
		}

		/// <summary>
		/// Sends the user name from the current credentials along with the list. When login fails,
		/// it returns the fixed text "NO SESSION" instead of the server's reply.
		/// </summary>
		public string SetBlackWhiteList(int queueType, List<string> list, CancellationToken cancellationToken)
		{
			var credentials = new Credentials(GetCredentialsConfiguration(), Controller);
			var sid = GetSessionId(cancellationToken);
			if (sid != null)
			{
				return IceWarpAPI.SetBlackAndWhiteListAsync(sid, queueType, list, credentials.UserName, cancellationToken);
			}

			return "NO SESSION";
		}

		#endregion

		/// <summary>
		/// Used for display and logs, for example "Work (ZaltaVexSettingsAccount)" when the account
		/// is named Work.
		/// </summary>
		public override string ToString()
		{
			return Configuration.AccountName + " (" + this.GetType().Name + ")";
		}
	}
}
