/*
 * Keeps a push service's registrations in step with the mail accounts whose new-mail notification
 * is set to push. Public calls and account events (added, removed, push setting changed, back
 * online) only enqueue RegistrationChange items into requestedChanges. The single loop started by
 * RunAsync drains and compacts them into pendingChanges, applies Firebase token arrival or
 * revocation, and sends register, sync or unregister requests through the push API client under a
 * retry policy. Per-account fingerprints let plain adds skip unchanged registrations. An idle loop
 * also forces a full resync every eight hours and makes a one-shot decision on switching Graph
 * accounts to push.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MSGraph;
using RenriVel.Push.Api.Client;
using RenriVel.Push.Api.Contracts;
using RenriVel.UI.InAppNotifications;
using RenriVel.Storage.Application;
using Polly;
using Polly.Retry;
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography;
using System.Buffers;

namespace RenriVel.Accounts.Push;

public class AccountPushRegistrar(
	IInteractionController interactionController,
	Settings.Settings settings,
	AccountManager accountManager,
	Lazy<PushApiClient> pushApiClientFactory,
	string bundleId,
	string appId,
	string desktopLogPath,
	Device device,
	Func<bool?>? isMdmActive = null,
	Func<IReadOnlyCollection<IAccount>, CancellationToken, Task>? onRegistration = null,
	Func<IReadOnlyCollection<IAccount>, CancellationToken, Task>? onUnregistration = null) : IDisposable
{
	/// <summary>
	/// Inbox written by event handlers and public methods on any thread; only the loop reads it, so
	/// callers never block on network work.
	/// </summary>
	private readonly ChangeQueue<RegistrationChange> requestedChanges = new();
	/// <summary>
	/// Compacted work waiting to be sent; it is only sent while a Firebase token is known
	/// (RemoveAll entries carry their own token).
	/// </summary>
	private readonly ChangeQueue<RegistrationChange> pendingChanges = new();
	/// <summary>
	/// Keyed by mail configuration, so each configuration is hooked once and maps to the account
	/// seen when it was first hooked.
	/// </summary>
	private readonly Dictionary<BindingAccountConfiguration, IAccount> hookedConfigurations = [];
	/// <summary>
	/// Maps configuration UID to the fingerprint last sent successfully; a non-sync add whose new
	/// fingerprint matches is skipped.
	/// </summary>
	private readonly Dictionary<string, string> registeredAccountFingerprints = [];
	/// <summary>
	/// Retries every exception except a PushApiClientException with a 4xx status, which is treated
	/// as final. Seven retries wait 2^attempt seconds: 2, 4, 8, 16, 32, 64 and 128, about 254
	/// seconds in all before the last failure reaches the caller's catch.
	/// </summary>
	private readonly AsyncRetryPolicy retryPolicy = Policy
			.Handle<Exception>(
				ex => ex is not PushApiClientException { StatusCode: >= HttpStatusCode.BadRequest and < HttpStatusCode.InternalServerError }
			)
			.WaitAndRetryAsync(
				retryCount: 7,
				sleepDurationProvider: attempt => TimeSpan.FromSeconds(Math.Pow(2, attempt)),
				onRetry: (exception, timeSpan, attempt, context) =>
				{
					// The correlation id and operation key come from the Context built by each
					// caller, so retries of one request share one id in the log.
					Console.WriteLine($"AccountPushRegistrar: {context["correlation-id"]} Account {context.OperationKey} failed. Retry attempt #{attempt} scheduled after {timeSpan.TotalSeconds} seconds.{Environment.NewLine}{exception}");
				}
			);
	private readonly TimeSpan synchronizationPeriod = TimeSpan.FromHours(8);
	private readonly TimeSpan stopTimeout = TimeSpan.FromSeconds(10);
	private readonly Device device = device;
	/// <summary>
	/// With no getter supplied, MDM is reported as inactive and never blocks the Graph push
	/// decision.
	/// </summary>
	private readonly Func<bool?> isMdmActive = isMdmActive ?? (() => false);
	private readonly Func<IReadOnlyCollection<IAccount>, CancellationToken, Task>? onRegistration = onRegistration;
	private readonly Func<IReadOnlyCollection<IAccount>, CancellationToken, Task>? onUnregistration = onUnregistration;
	private readonly Lock runnerLock = new();
	private readonly IInteractionController interactionController = interactionController;
	private readonly Settings.Settings settings = settings;
	private readonly AccountManager accountManager = accountManager;
	private readonly Lazy<PushApiClient> pushApiClientFactory = pushApiClientFactory;
	private readonly string appId = appId;
	private readonly string bundleId = bundleId;
	/// <summary>
	/// Any OS other than Android or iOS is reported to the service as Desktop.
	/// </summary>
	private readonly Platform platform = new(OperatingSystem.IsAndroid() ? PlatformId.Android : (OperatingSystem.IsIOS() ? PlatformId.Ios : PlatformId.Desktop), Environment.OSVersion.Version);
	/// <summary>
	/// When false, UnregisterAccountsAsync returns success without a request, and
	/// RegisterAccountsAsync does so only while no client has been resolved.
	/// </summary>
	private bool ShouldTalkToPushService { get; } = OperatingSystem.IsAndroid() || OperatingSystem.IsIOS();

	private PushApiClient? pushApiClient = null;

	private string? firebaseToken;
	private Task? runner;
	private CancellationTokenSource? ctsStop;
	private volatile bool isDisabled = false;
	/// <summary>
	/// MaxValue makes Now minus this negative, so no periodic resync happens until a sync finishes
	/// or startup reports nothing to sync.
	/// </summary>
	private DateTimeOffset lastSynchronizationTime = DateTimeOffset.MaxValue;
	private int backgroundSynchronizationCount = 0;
	/// <summary>
	/// 0 until the Graph push decision is taken, then 1; set only through Interlocked.Exchange so
	/// exactly one caller wins.
	/// </summary>
	private volatile int isGraphPushBannerEvaluated;

	/// <summary>
	/// Idempotent: a second call returns the running task, and once disabled the registrar never
	/// starts again.
	/// </summary>
	public Task RunAsync()
	{
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Start requested (isDisabled: {this.isDisabled}).");

		using Lock.Scope scope = this.runnerLock.EnterScope();
		if (this.isDisabled)
			return Task.CompletedTask;

		if (this.runner is not null)
			return this.runner;
		
		CancellationTokenSource cts = new();
		this.ctsStop = cts;
		// StartNew with an async delegate yields a Task<Task>; Unwrap makes the returned task
		// complete when the whole loop ends, not at its first await.
		return this.runner = Task.Factory.StartNew(() => RunInternalAsync(cts), TaskCreationOptions.LongRunning).Unwrap();
	}

	/// <summary>
	/// Each pass waits up to 5 seconds for requests. The very first pass always compacts, even when
	/// nothing arrived, so startup state is pushed. Pending work is sent only once a token is
	/// known, and a pass that times out runs the periodic check instead. Cancellation ends the loop
	/// quietly; any other exception is logged and rethrown, faulting the runner task.
	/// </summary>
	private async Task RunInternalAsync(CancellationTokenSource cts)
	{
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop started on device '{this.device}' and thread {Environment.CurrentManagedThreadId}.");

		CancellationToken cancellationToken = cts.Token;
		try
		{
			cancellationToken.ThrowIfCancellationRequested();
			// The client is created lazily on the loop thread; Dispose releases whatever was
			// resolved here.
			this.pushApiClient = this.pushApiClientFactory.Value;

			using AccountRepositoryHelper helper = new(this.accountManager, AddAccount, RemoveAccount);

			bool isInitialSync = true;
			while (!cancellationToken.IsCancellationRequested && !this.isDisabled)
			{
				bool hasRequestedChanges = await this.requestedChanges.WaitToReadAsync(TimeSpan.FromSeconds(5), cancellationToken).ConfigureAwait(false);
				bool processRequestedChanges = hasRequestedChanges || isInitialSync;

				if (processRequestedChanges)
				{
					await CompactRequestedChangesAsync(isInitialSync, cancellationToken);
					isInitialSync = false;
				}

				TryEnableGraphPush();
				if (processRequestedChanges && !string.IsNullOrEmpty(this.firebaseToken))
					await ProcessPendingChangesAsync(cancellationToken);

				if (!hasRequestedChanges)
					await ProcessPeriodicCheckAsync(cancellationToken);
			}
		}
		catch (OperationCanceledException)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop cancelled.");
		}
		catch (Exception ex)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop unrecoverable fatal: {ex.Message}");
			throw;
		}
		finally
		{
			// Runner and source are cleared only if they still belong to this run, so RunAsync can
			// start a fresh loop later. Dispose waits for the runner outside this lock because
			// this block needs it.
			using (Lock.Scope scope = this.runnerLock.EnterScope())
			{
				if (this.ctsStop == cts)
				{
					this.ctsStop = null;
					this.runner = null;
				}
			};
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop exited.");
		}
	}

	/// <summary>
	/// Drains every queued request in arrival order into a compacting state that buffers adds,
	/// removes and syncs before moving them into pendingChanges. A token change or a RemoveAll
	/// discards or flushes the buffer first, so work is never reordered across a token boundary.
	/// Whatever is still buffered is flushed at the end.
	/// </summary>
	private async ValueTask CompactRequestedChangesAsync(bool isInitialSync, CancellationToken cancellationToken)
	{
		RequestedChangesCompacting state = new(this.pendingChanges, isInitialSync, EnablePeriodicSyncAfterEmptyStartup);
		while (this.requestedChanges.TryTake(out RegistrationChange change))
		{
			switch (change)
			{
				case SetFirebaseTokenRegistrationChange setFirebaseToken:
					// During the initial compaction nothing is flushed first; buffered startup
					// changes reach pendingChanges at the end, after the token is adopted.
					bool resetRegistrationState = !isInitialSync;
					if (resetRegistrationState)
					{
						await state.FlushSyncAsync(cancellationToken);
						await state.FlushAddRemoveAsync(cancellationToken);
					}
					await ProcessFirebaseTokenChangeAsync(setFirebaseToken, resetRegistrationState, cancellationToken);
					break;
				case AddAccountsRegistrationChange addAccounts:
					// A buffered sync is flushed before the add or remove is merged so that it
					// stays ahead of it.
					await state.FlushSyncAsync(cancellationToken);
					state.MergeAddChanges(addAccounts);
					break;
				case RemoveAccountsRegistrationChange removeAccounts:
					await state.FlushSyncAsync(cancellationToken);
					state.MergeRemoveChanges(removeAccounts);
					break;
				case SyncAccountsRegistrationChange sync:
					// A sync supersedes buffered adds and removes, so they are dropped rather than
					// sent separately.
					state.ClearAddRemoveState();
					state.MergeSyncChanges(sync);
					break;
				case RemoveAllAccountsRegistrationChange removeAll:
					state.ClearAll();
					await state.AddPendingChangeAsync(removeAll, cancellationToken);
					break;
				case RevokeFirebaseTokenRegistrationChange revoke:
					// Revocation without a known token has nothing to unregister and is ignored.
					if (!string.IsNullOrEmpty(this.firebaseToken))
					{
						state.ClearAll();
						await ProcessFirebaseTokenRevocationAsync(this.firebaseToken, revoke.Tag, cancellationToken);
					}
					break;
			}
		}

		await state.FlushSyncAsync(cancellationToken);
		await state.FlushAddRemoveAsync(cancellationToken);
	}

	/// <summary>
	/// Handed to the compacting state; setting the time to now starts the eight-hour count for the
	/// periodic resync.
	/// </summary>
	private void EnablePeriodicSyncAfterEmptyStartup()
	{
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Nothing to synchronize upon startup :-(");
		this.lastSynchronizationTime = DateTimeOffset.Now;
	}

	/// <summary>
	/// Without a token nothing can be sent, so pending work waits. Once eight hours have passed
	/// since the last good sync and at least one push account exists, a sync with an empty account
	/// list is queued, which ProcessPendingChangesAsync expands to all current push accounts. With
	/// no push accounts the time is left unchanged, so the check repeats on each idle pass.
	/// </summary>
	private async ValueTask ProcessPeriodicCheckAsync(CancellationToken cancellationToken)
	{
		if (string.IsNullOrEmpty(this.firebaseToken))
			return;

		if (DateTimeOffset.Now - this.lastSynchronizationTime >= this.synchronizationPeriod)
		{
			IAccount[]? desiredAccounts = accountManager.AllAccounts.Where(IsDesiredPushAccount).ToArray();
			if (desiredAccounts is not null && desiredAccounts.Length > 0)
			{
				Console.WriteLine($"{nameof(AccountPushRegistrar)}: Forcing account synchronization #{this.backgroundSynchronizationCount}, last done at {this.lastSynchronizationTime:O}.");
				await this.pendingChanges.AddAsync(new SyncAccountsRegistrationChange([], $"Resync [#{this.backgroundSynchronizationCount}]"), cancellationToken);
				this.backgroundSynchronizationCount++;
				await ProcessPendingChangesAsync(cancellationToken);
				return;
			}
		}

		// Otherwise this drains leftovers, such as work queued while no token was known.
		if (this.pendingChanges.Count > 0)
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Processing {this.pendingChanges.Count} pending changes (periodic).");

		await ProcessPendingChangesAsync(cancellationToken);
	}

	/// <summary>
	/// One-shot decision on enabling Graph push. Conditions that may change later (token,
	/// foreground, MDM readable) leave the latch open so a later pass retries. After the latch and
	/// persisted setting are set, the decision is final even if it ends up skipping on MDM, app
	/// version, missing Graph accounts or one already on push.
	/// </summary>
	private void TryEnableGraphPush()
	{
		if (this.isGraphPushBannerEvaluated != 0)
			return;

		if (string.IsNullOrEmpty(this.firebaseToken))
			return; // Too early: wait for the token (and a possible next call).
		if (this.interactionController.InBackground)
			return;

		bool? mdmActive = isMdmActive();
		if (!mdmActive.HasValue)
			return; // Sync getter couldn't be evaluated, try next time.

		if (Interlocked.Exchange(ref this.isGraphPushBannerEvaluated, 1) != 0)
			return; // Raced with a concurrent call.

		if (this.settings.GraphPushBanner110Processed)
			return; // Decision already taken.

		// Latch the decision now to keep the banner a one-shot across subsequent checks.
		this.settings.GraphPushBanner110Processed = true;
		this.settings.ForceSave();

		// MDM active: skip.
		if (mdmActive.Value)
			return;

		// Only an 11.0 build (any build or revision number) proceeds; an unparsable version skips.
		if (!Version.TryParse(this.interactionController.ApplicationVersion, out Version? appVersion) || appVersion is null || appVersion.Major != 11 || appVersion.Minor != 0)
			return;

		IAccount[] graphAccounts = accountManager.AllAccounts
				.Where(account => account is MSGraphAccount && IsDesiredAccount(account))
				.ToArray();
		if (graphAccounts is null || graphAccounts.Length < 1)
			return;

		IAccount banner = graphAccounts[0];
		// If any Graph account already uses push, the choice is treated as made and nothing is
		// changed.
		if (graphAccounts.Any(IsDesiredPushAccount))
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Enabling push for {graphAccounts.Length} Graph account(s).");
		foreach (IAccount account in graphAccounts)
			((MailAccountConfiguration)account.GetBindingAccount<MailAccount>().Configuration).NewMailNotification = NewMailNotification.Push;

		this.interactionController.ShowInAppNotification(banner, new GraphPushEnabledInAppNotification(banner.Configuration));
	}

	/// <summary>
	/// Called when a Graph account's push setting changes before the decision; it closes the latch
	/// and persists it so the banner is never offered over a choice already made.
	/// </summary>
	private void SkipGraphPushEnablingOnPushChange()
	{
		if (Interlocked.Exchange(ref this.isGraphPushBannerEvaluated, 1) != 0)
			return; // Banner was already evaluated (shown or skipped) - nothing to suppress.

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Graph account push changed before the evaluation, skipping the push enabling.");
		this.settings.GraphPushBanner110Processed = true;
		this.settings.ForceSave();
	}

	/// <summary>
	/// No current token: adopt it, and outside startup send what queued up while it was missing.
	/// Same token: ignore. Changed during startup: unregister everything under the old token and
	/// let the startup changes flushed afterwards go out under the new one. Changed later: replace
	/// all pending work, including what was just flushed, with a RemoveAll for the old token
	/// followed by a resync of every current push account.
	/// </summary>
	private async ValueTask ProcessFirebaseTokenChangeAsync(SetFirebaseTokenRegistrationChange setFirebaseToken, bool resetRegistrationState, CancellationToken cancellationToken)
	{
		if (string.IsNullOrEmpty(this.firebaseToken))
		{
			this.firebaseToken = setFirebaseToken.FirebaseToken;
			if (!resetRegistrationState)
				return;

			if (this.pendingChanges.Count > 0)
				Console.WriteLine($"{nameof(AccountPushRegistrar)}: Processing {this.pendingChanges.Count} pending changes (after Firebase token set).");

			await ProcessPendingChangesAsync(cancellationToken);
			return;
		}

		if (this.firebaseToken.Equals(setFirebaseToken.FirebaseToken, StringComparison.Ordinal))
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Firebase token change invoked with original token, ignoring.");
			return;
		}

		if (!resetRegistrationState)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Firebase token changed during startup synchronization, scheduling registration reset.");
			// Fingerprints belong to the old token, so every account must be registered again
			// under the new one.
			this.registeredAccountFingerprints.Clear();
			await this.pendingChanges.AddAsync(new RemoveAllAccountsRegistrationChange(this.firebaseToken, "Token change [Startup]"), cancellationToken);
			this.firebaseToken = setFirebaseToken.FirebaseToken;
			return;
		}

		this.registeredAccountFingerprints.Clear();
		// Cleared before the RemoveAll is added so that the RemoveAll comes first and only the
		// resync follows it.
		this.pendingChanges.Clear(cancellationToken);
		await this.pendingChanges.AddAsync(new RemoveAllAccountsRegistrationChange(this.firebaseToken, "Token change"), cancellationToken);
		this.firebaseToken = setFirebaseToken.FirebaseToken;

		IAccount[]? desiredAccounts = accountManager.AllAccounts.Where(IsDesiredPushAccount).ToArray();
		if (desiredAccounts is not null && desiredAccounts.Length > 0)
			await this.pendingChanges.AddAsync(new SyncAccountsRegistrationChange(desiredAccounts, "Resync [FirebaseToken]"), cancellationToken);
	}

	/// <summary>
	/// Everything pending is sent while the old token is still set, then the token is cleared. The
	/// resync queued afterwards stays pending until a new token arrives;
	/// ProcessFirebaseTokenChangeAsync then sends it immediately, since it takes the
	/// no-current-token branch outside startup.
	/// </summary>
	private async ValueTask ProcessFirebaseTokenRevocationAsync(string revokedFirebaseToken, string? tag, CancellationToken cancellationToken)
	{
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Firebase token revoked, unregistering all accounts.");
		await this.pendingChanges.AddAsync(new RemoveAllAccountsRegistrationChange(revokedFirebaseToken, tag), cancellationToken);
		await ProcessPendingChangesAsync(cancellationToken);

		this.firebaseToken = null;

		IAccount[]? desiredAccounts = accountManager.AllAccounts.Where(IsDesiredPushAccount).ToArray();
		if (desiredAccounts is not null && desiredAccounts.Length > 0)
			await this.pendingChanges.AddAsync(new SyncAccountsRegistrationChange(desiredAccounts, "Resync [Token revocation]"), cancellationToken);
	}

	/// <summary>
	/// Only enqueues; the loop adopts the token and decides whether registrations must be reset.
	/// </summary>
	public void PassFirebaseToken(string token)
	{
		if (this.isDisabled)
			return;

		if (string.IsNullOrEmpty(token))
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Received Firebase token '{token}'.");
		this.requestedChanges.Add(new SetFirebaseTokenRegistrationChange(token, "Token arrival"));
	}

	public void RevokeFirebaseToken()
	{
		if (this.isDisabled)
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Firebase token revocation requested.");
		this.requestedChanges.Add(new RevokeFirebaseTokenRegistrationChange("Token revocation"));
	}

	// The Apple notification sound is registered server-side, not by the client, so a sound change has to be pushed (re-registration) manually.
	// Android does not need this: its notification channels are per-account.
	public void NotificationSoundChanged()
	{
		// Only iOS is handled, and nothing is queued while disabled.
		if (this.isDisabled || this.platform.Id != PlatformId.Ios)
			return;

		IAccount[] accounts = this.accountManager.AllAccounts.Where(IsDesiredPushAccount).ToArray();
		if (accounts.Length == 0)
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: iOS notification sound changed to '{this.settings.NotificationSound}', enqueuing registration update for {accounts.Length} account(s).");
		// Queued as an add for each push account. The sound is put into the account options before
		// the fingerprint is computed, so a new sound makes the fingerprint differ and the add is
		// not skipped.
		this.requestedChanges.Add(new AddAccountsRegistrationChange(accounts, [.. accounts.Select(static _ => "Notification sound changed")]));
	}

	/// <summary>
	/// Volatile flag read by the loop condition and every enqueue path; the loop exits at its next
	/// check and RunAsync will not start it again.
	/// </summary>
	public void Disable()
	{
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Disable requested.");
		this.isDisabled = true;
	}

	public void Dispose()
	{
		Task? runnerToStop;
		CancellationTokenSource? ctsToStop;

		using (Lock.Scope scope = this.runnerLock.EnterScope())
		{
            // Disabling inside the lock stops RunAsync from starting a new runner after the
            // snapshot below is taken.
            Disable();
            
			runnerToStop = this.runner;
			ctsToStop = this.ctsStop;
		}

		// Cancel and wait happen outside the lock because the loop's finally block needs the lock
		// to exit.
		ctsToStop?.Cancel();
		WaitForRunnerToStop(runnerToStop);

		// Configuration handlers are removed only after the loop has stopped or the wait has timed
		// out.
		foreach (KeyValuePair<BindingAccountConfiguration, IAccount> hook in this.hookedConfigurations)
			hook.Key.PropertyChanged -= AccountConfigurationPropertyChanged;
		this.hookedConfigurations.Clear();
		this.registeredAccountFingerprints.Clear();

		this.pushApiClient?.Dispose();
	}

	/// <summary>
	/// Waits at most stopTimeout (10 seconds). A runner that faulted with the rethrown loop error
	/// surfaces here as an AggregateException, which is logged and not propagated.
	/// </summary>
	private void WaitForRunnerToStop(Task? runnerToStop)
	{
		if (runnerToStop is null)
			return;

		try
		{
			if (!runnerToStop.Wait(this.stopTimeout))
				Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop did not stop within {this.stopTimeout.TotalSeconds} seconds.");
		}
		catch (AggregateException ex)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account push registration loop failed: {ex.InnerException?.Message}");
		}
	}



	/// <summary>
	/// Eligible for push: IMAP, Graph, or Exchange set up by AutoDiscover only; a bindable account
	/// must be bound to a MailAccount, and the account type must include the Mail flag.
	/// </summary>
	private static bool IsDesiredAccount(IAccount account)
	{
		if (!(account is ImapAccount || account is ExchangeAccount || account is MSGraphAccount))
			return false;

		if (account is ExchangeAccount auto && auto.ExchangeAccountType != ExchangeAccount.EwsAccountType.AutoDiscover)
			return false;

		if (account is IBindableAccount bindableAccount && bindableAccount.BindingAccount is not MailAccount)
			return false;

		if ((account.AccountType & AccountType.Mail) != AccountType.Mail)
			return false;
		return true;
	}

	/// <summary>
	/// Eligible and with new-mail notification set to Push in its bound mail configuration.
	/// </summary>
	private static bool IsDesiredPushAccount(IAccount account)
	{
		if (!IsDesiredAccount(account))
			return false;

		MailAccount? mailAccount = account.GetBindingAccount<MailAccount>();
		if (mailAccount is null)
			return false;

		if (mailAccount.Configuration is not MailAccountConfiguration mailConfig)
			return false;

		if (mailConfig.NewMailNotification != NewMailNotification.Push)
			return false;

		return true;
	}

	/// <summary>
	/// Repository callback. Hooks the mail configuration once so later push-setting edits are seen,
	/// subscribes to online changes, and requests registration only if push is already on.
	/// </summary>
	private void AddAccount(IAccountWithFolder account, Folder folder)
	{
		if (this.isDisabled)
			return;

		if (!IsDesiredAccount(account))
			return;

		MailAccount? mailAccount = account.GetBindingAccount<MailAccount>();
		if (mailAccount is null)
			return;

		MailAccountConfiguration mailConfig = (MailAccountConfiguration)mailAccount.Configuration;
		string mailAddress = mailConfig.EmailAddress.Address;
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account manager 'add' notification for {mailAddress} ({account.GetType().Name}) {account.Configuration.AccountName}, Id: {account.Configuration.ConfigurationUID}, MailConfig.Id: {mailConfig.ConfigurationUID}.");

		if (!this.hookedConfigurations.TryGetValue(mailConfig, out _))
		{
			this.hookedConfigurations.Add(mailConfig, account);
			mailConfig.PropertyChanged += AccountConfigurationPropertyChanged;
		}
		account.OnlineChanged += AccountOnlineChanged;

		if (mailConfig.NewMailNotification != NewMailNotification.Push)
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} already has notification set to push, enqueuing registration request (already requested & waiting: {this.requestedChanges.Count}).");
		this.requestedChanges.Add(new AddAccountsRegistrationChange([account], ["Account added"]));
	}

	/// <summary>
	/// Repository callback mirroring AddAccount. If the configuration was never hooked nothing is
	/// queued; otherwise the unregistration uses the account stored when it was hooked.
	/// </summary>
	private void RemoveAccount(IAccountWithFolder account, Folder folder)
	{
		if (this.isDisabled)
			return;

		if (!IsDesiredAccount(account))
			return;

		MailAccount? mailAccount = account.GetBindingAccount<MailAccount>();
		if (mailAccount is null)
			return;

		MailAccountConfiguration mailConfig = (MailAccountConfiguration)mailAccount.Configuration;
		string mailAddress = mailConfig.EmailAddress.Address;
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: Account manager 'remove' notification for {mailAddress}.");

		account.OnlineChanged -= AccountOnlineChanged;
		if (!this.hookedConfigurations.TryGetValue(mailConfig, out IAccount? hookedAccount))
			return;
		
		mailConfig.PropertyChanged -= AccountConfigurationPropertyChanged;
		this.hookedConfigurations.Remove(mailConfig);

		if (mailConfig.NewMailNotification != NewMailNotification.Push)
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} still has notification set to push, enqueuing unregistration request (already requested & waiting: {this.requestedChanges.Count}).");
		this.requestedChanges.Add(new RemoveAccountsRegistrationChange([hookedAccount], ["Account removed"]));
	}

	/// <summary>
	/// Reacts only to NewMailNotification on hooked configurations: Push queues a registration, any
	/// other value an unregistration.
	/// </summary>
	private void AccountConfigurationPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName != nameof(MailAccountConfiguration.NewMailNotification))
			return;

		if (sender is not BindingAccountConfiguration config)
			return;

		if (!this.hookedConfigurations.TryGetValue(config, out IAccount? account))
			return;

		string mailAddress = config.EmailAddress.Address;
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} notification set to {config.NewMailNotification}.");

		// Changing the push setting before the Graph push evaluation has its own intent: don't surface the prompt for an already-decided state.
		if (account is MSGraphAccount)
			SkipGraphPushEnablingOnPushChange();

		if (config.NewMailNotification == NewMailNotification.Push)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} enqueuing registration request due to push change (already requested & waiting: {this.requestedChanges.Count}).");
			this.requestedChanges.Add(new AddAccountsRegistrationChange([account], ["Account push enabled"]));
		}
		else
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} enqueuing unregistration request due to push change (already requested & waiting: {this.requestedChanges.Count}).");
			this.requestedChanges.Add(new RemoveAccountsRegistrationChange([account], ["Account push disabled"]));
		}
	}

	/// <summary>
	/// Coming back online queues a re-registration for push accounts; if nothing changed, the
	/// fingerprint check in RegisterAccountsAsync skips it without a request.
	/// </summary>
	private void AccountOnlineChanged(object? sender, OnlineStatusEventArgs e)
	{
		if (!e.Online)
			return;

		if (sender is not IAccount account)
			return;

		MailAccount? mailAccount = account.GetBindingAccount<MailAccount>();
		if (mailAccount is null)
			return;

		MailAccountConfiguration mailConfig = (MailAccountConfiguration)mailAccount.Configuration;
		string mailAddress = mailConfig.EmailAddress.Address;
		Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} changed to online.");

		if (mailConfig.NewMailNotification != NewMailNotification.Push)
			return;

		Console.WriteLine($"{nameof(AccountPushRegistrar)}: {mailAddress} enqueuing registration request due to online change (already requested & waiting: {this.requestedChanges.Count}).");
		this.requestedChanges.Add(new AddAccountsRegistrationChange([account], ["Account online"]));
	}

	/// <summary>
	/// Account name and OAuth metadata with its refresh token, ready to be encrypted for the
	/// service.
	/// </summary>
	private sealed record PreparedOAuthCredentials(string Name, PushAuthorizationServerMetadata Metadata);

	/// <summary>
	/// Sends queued work in order until the queue is empty or cancellation is requested. Every
	/// caller reaches here with a token set, which the ! operators rely on; RemoveAll carries its
	/// own token instead.
	/// </summary>
	private async Task ProcessPendingChangesAsync(CancellationToken cancellationToken)
	{
		while (!cancellationToken.IsCancellationRequested && this.pendingChanges.TryTake(out RegistrationChange change))
		{
			switch (change)
			{
				case SyncAccountsRegistrationChange sync:
					// An empty account list means all current push accounts, as queued by the
					// periodic check.
					IReadOnlyCollection<IAccount> syncAccounts = sync.Accounts.Count <= 0 ? [.. accountManager.AllAccounts.Where(IsDesiredPushAccount)] : sync.Accounts;
					bool registrationSuccessful = await RegisterAccountsAsync(this.firebaseToken!, syncAccounts, isSyncRequest: true, sync.Tag, cancellationToken);
					// MinValue after a failure makes the next idle pass retry the sync at once.
					this.lastSynchronizationTime = registrationSuccessful ? DateTimeOffset.Now : DateTimeOffset.MinValue;
					break;
				case AddAccountsRegistrationChange add:
					await RegisterAccountsAsync(this.firebaseToken!, add.Accounts, isSyncRequest: false, add.AggregateTags(), cancellationToken);
					break;
				case RemoveAccountsRegistrationChange remove:
					foreach (IAccount removedAccount in remove.Accounts)
						this.registeredAccountFingerprints.Remove(removedAccount.Configuration.ConfigurationUID);
					await UnregisterAccountsAsync(this.firebaseToken!, remove.Accounts, remove.AggregateTags(), cancellationToken);
					break;
				case RemoveAllAccountsRegistrationChange removeAll:
					this.registeredAccountFingerprints.Clear();
					await UnregisterAccountsAsync(removeAll.FirebaseToken, Array.Empty<IAccount>(), removeAll.Tag, cancellationToken);
					break;
				default:
					throw new InvalidOperationException($"Unexpected type {change.GetType()} of pending change.");
			}
		}
	}

	/// <summary>
	/// Reads the stored refresh token; while it is empty, asks the user to reacquire credentials.
	/// It keeps trying only while each prompt reports it was shown, up to 3 reads: empty, prompt
	/// true, empty, prompt true, then a third read ends the loop. A prompt returning false stops at
	/// once. Returns null if no refresh token or no metadata results.
	/// </summary>
	private PreparedOAuthCredentials? EnsureOAuthCredentials(IAccount mailAccount)
	{
		const int maxReacquireAttempts = 3;
		int remainingReacquireAttempts = maxReacquireAttempts;
		bool hasShownAuthError = false;

		MailAccountConfiguration mailConfig = (MailAccountConfiguration)mailAccount.Configuration;
		OAuthDto oauth;
		do
		{
			oauth = mailConfig.GetOAuth();

			if (string.IsNullOrEmpty(oauth.RefreshToken))
				hasShownAuthError = this.interactionController.ReacquireCredentials(mailAccount.Credentials, null, CancellationToken.None);

			if (!string.IsNullOrEmpty(oauth.RefreshToken) || !hasShownAuthError)
				break;

		} while (--remainingReacquireAttempts > 0);

		if (string.IsNullOrEmpty(oauth.RefreshToken))
			return null;

		PushAuthorizationServerMetadata? metadata = mailAccount.Credentials.GetOAuthMetadata();
		if (metadata == null)
			return null;
		metadata.RefreshToken = oauth.RefreshToken;

		return new PreparedOAuthCredentials(oauth.Name, metadata);
	}

	/// <summary>
	/// Builds one DTO per account and skips OAuth accounts without usable credentials. Plain adds
	/// also skip accounts whose fingerprint matches the last registration. Returns true on a
	/// successful request or when every examined account was unchanged. Returns false on failure,
	/// cancellation, or when no account could be prepared.
	/// </summary>
	private async Task<bool> RegisterAccountsAsync(string registerFirebaseToken, IReadOnlyCollection<IAccount> accounts, bool isSyncRequest, string? tag, CancellationToken cancellationToken)
	{
		List<(IAccount Account, AccountWithNoStateDto Dto, string Fingerprint)> registrationAccounts = new(accounts.Count);
		int examinedAccountCount = 0;

		foreach (IAccount account in accounts)
		{
			MailAccount mailAccount = account.GetBindingAccount<MailAccount>();
			MailAccountConfiguration mailConfig = (MailAccountConfiguration)mailAccount.Configuration;
			CredentialsConfiguration credentialsConfig = account.GetCredentialsAccount().Configuration.Credentials;

			string mailAddress = mailConfig.EmailAddress.Address;
			AuthType authType = credentialsConfig.GetAuthType();

			PreparedOAuthCredentials? preparedOAuthCredentials = null;
			if (authType == AuthType.OAuth)
			{
				preparedOAuthCredentials = EnsureOAuthCredentials(mailAccount);
				if (preparedOAuthCredentials == null)
				{
					Console.WriteLine($"{nameof(AccountPushRegistrar)}: Skipping account {mailAddress}/{account.Configuration.ConfigurationUID} because of invalid credentials.");
					continue;
				}
			}

			AccountWithNoStateDto accountDto = new()
			{
				Email = new AccountId(mailAddress),
				Id = account.Configuration.ConfigurationUID,
				UserName = credentialsConfig.Username,
				AuthType = authType,
				Password = credentialsConfig.GetPassword(),
				OAuthDynamic = null
			};

			if (this.platform.Id == PlatformId.Android)
			{
				Dictionary<string, object> extras = accountDto.Options;
				// Per-account channel id, derived from the mail configuration UID.
				extras.Add("AndroidChannelId", $"mail_{mailConfig.ConfigurationUID}");
			}
			else if (this.platform.Id == PlatformId.Ios)
			{
				Dictionary<string, object> extras = accountDto.Options;
				extras.Add("IosNotificationSound", this.settings.NotificationSound);
			}

			switch (account.Configuration)
			{
				case ImapAccountConfiguration imapConfig:
					// Only TLS on a dedicated port counts as TLS on connect; any other setting
					// sends false.
					bool ssl = imapConfig.SSL == TlsType.UseTlsOnSpecialPort;

					accountDto.Type = RenriVel.Push.Api.Contracts.AccountType.Imap;
					accountDto.Host = imapConfig.Host;
					accountDto.Port = (int)imapConfig.Port;
					accountDto.Options.Add("TlsOnConnect", ssl);
					string[] allowedCertificates = this.settings.GetCertificatesAllowedFor(imapConfig.Host);
					if (allowedCertificates is not null && allowedCertificates.Length > 0)
						accountDto.Options.Add("AllowedHostCertificates", allowedCertificates);

					if (imapConfig.EnablePushNotificationsRemoteLogs)
						accountDto.Options.Add("LogProtocol", true);
					
					break;
				case Protocols.Exchange.ExchangeAccountConfiguration exchangeConfig:
					accountDto.Type = RenriVel.Push.Api.Contracts.AccountType.Ews;
					accountDto.Host = exchangeConfig.Server;
					if (exchangeConfig.EnablePushNotificationsRemoteLogs)
						accountDto.Options.Add("LogProtocol", true);

					break;
				case MSGraphAccountConfiguration msGraphConfig:
					accountDto.Type = RenriVel.Push.Api.Contracts.AccountType.Graph;
					accountDto.Host = "graph.microsoft.com";
					accountDto.Port = 443;
					if (msGraphConfig.EnablePushNotificationsRemoteLogs)
						accountDto.Options.Add("LogProtocol", true);

					break;
			}

			examinedAccountCount++;
			// Computed before OAuthDynamic is filled, so it uses the OAuth name and metadata
			// instead of the encrypted value. Accounts skipped for credentials never reach this
			// count.
			string fingerprint = AccountRegistrationFingerprint.Compute(accountDto, preparedOAuthCredentials?.Name, preparedOAuthCredentials?.Metadata);
			// A sync request ignores fingerprints and always sends every prepared account.
			if (!isSyncRequest && this.registeredAccountFingerprints.TryGetValue(accountDto.Id, out string? knownFingerprint) && string.Equals(knownFingerprint, fingerprint, StringComparison.Ordinal))
			{
				Console.WriteLine($"{nameof(AccountPushRegistrar)}: Skipping unchanged registration for {accountDto.Email}/{accountDto.Id}.");
				continue;
			}

			if (preparedOAuthCredentials is not null)
			{
				accountDto.OAuthDynamic = new()
				{
					Name = preparedOAuthCredentials.Name,
					Value = this.pushApiClient?.EncryptAuthMetadata(preparedOAuthCredentials.Metadata) ?? string.Empty
				};
			}

			Console.WriteLine($"{nameof(AccountPushRegistrar)}: Preparing account {accountDto.Email}/{accountDto.Id} for registration.");
			registrationAccounts.Add((account, accountDto, fingerprint));
		}

		// Adds with nothing to send return without a request; a sync is sent even with an empty
		// account list.
		if (!isSyncRequest && registrationAccounts.Count == 0)
		{
			if (examinedAccountCount > 0)
			{
				Console.WriteLine($"{nameof(AccountPushRegistrar)}: No changed accounts ready for registration.");
				return true;
			}

			Console.WriteLine($"{nameof(AccountPushRegistrar)}: No accounts ready for registration.");
			return false;
		}

		RegistrationWithNoStateDto registration = new()
		{
			FirebaseToken = new(registerFirebaseToken),
			Platform = this.platform,
			Device = this.device,
			BundleId = this.bundleId,
			ApplicationId = this.appId,
			Accounts = [.. registrationAccounts.Select(account => account.Dto)]
		};

		if (this.platform.Id == PlatformId.Android)
			registration.Options.Add("UseDataOnlyNotifications", true);
		if (this.platform.Id ==  PlatformId.Ios)
			registration.Options.Add("UseMixedNotifications", true);

		if (!string.IsNullOrWhiteSpace(tag))
			registration.Options.Add("Tag", tag);
		registration.Options.Add("OperationMode", this.interactionController.InBackground ? "background" : "normal");

		// The same registration payload is wrapped as a sync or as an add request.
		RegistrationRequestBase request = isSyncRequest ? new SyncRegistrationRequest { Registration = registration } : new AddRegistrationRequest { Registration = registration };

		if (!this.ShouldTalkToPushService && this.pushApiClient == null)
			return true;

		Guid correlationId = Guid.NewGuid();
		string operation = isSyncRequest ? "synchronization" : "registration";

		try
		{
			if (this.pushApiClient == null)
				return false;
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} {(isSyncRequest ? "Synchronizing" : "Registering")} {registration.Accounts.Count} accounts(s) [{string.Join(", ", registration.Accounts.Select(a => a.Email.ToString()))}] to {this.pushApiClient.GetConfig().Base}{(!string.IsNullOrWhiteSpace(tag) ? $", ({tag})" : string.Empty)}.");
			
			RequestStatusResponse result = await retryPolicy.ExecuteAsync(
				async (Context _, CancellationToken ct) =>
				{
					if (isSyncRequest)
						return await this.pushApiClient.SynchronizeAsync((SyncRegistrationRequest)request, ct);
					return await this.pushApiClient.RegisterAsync((AddRegistrationRequest)request, ct);
				},
				new Context(operation) { ["correlation-id"] = correlationId },
				cancellationToken);

			// After a sync the map is rebuilt to contain exactly the accounts just sent.
			if (isSyncRequest)
				this.registeredAccountFingerprints.Clear();

			foreach ((_, AccountWithNoStateDto dto, string fingerprint) in registrationAccounts)
				this.registeredAccountFingerprints[dto.Id] = fingerprint;

			// Runs only after a successful request; if it throws, the catch below returns false
			// although fingerprints are already recorded.
			if (this.onRegistration is not null)
				await this.onRegistration([.. registrationAccounts.Select(account => account.Account)], cancellationToken);

			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account {operation} result: {result.Code}{(result.Messages.Count > 0 ? ", " + string.Join(", ", result.Messages) : string.Empty)}.");
			return true;
		}
		catch (OperationCanceledException)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account {operation} cancelled.");
		}
		catch (Exception ex)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account {operation} error: {ex}");
		}
		return false;
	}

	/// <summary>
	/// Accounts are identified to the service by email address; an empty list, as sent for
	/// RemoveAll, is logged as "all". On non-mobile platforms it returns true without a request.
	/// The callback runs only after a successful request; errors, including a 4xx or exhausted
	/// retries, are logged and give false.
	/// </summary>
	private async Task<bool> UnregisterAccountsAsync(string unregisterFirebaseToken, IReadOnlyCollection<IAccount> accounts, string? tag, CancellationToken cancellationToken)
	{
		IEnumerable<AccountId> accountIds = accounts.Select(account => new AccountId(((MailAccountConfiguration)account.GetBindingAccount<MailAccount>().Configuration).EmailAddress.Address));
		RemoveRegistrationRequest remRegistration = new()
		{
			Unregistration = new UnregistrationDto()
			{
				FirebaseToken = new(unregisterFirebaseToken),
				Platform = this.platform,
                Device = this.device,
                BundleId = this.bundleId,
				ApplicationId = this.appId,
				Accounts = [.. accountIds]
			}
		};

		if (!string.IsNullOrWhiteSpace(tag))
			remRegistration.Unregistration.Options.Add("Tag", tag);

		if (!this.ShouldTalkToPushService)
			return true;

		if (this.pushApiClient == null)
			return false;

		Guid correlationId = Guid.NewGuid();
		try
		{
			int count = remRegistration.Unregistration.Accounts.Count;
			string countStr = count == 0 ? "all" : $"{count}";
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Unregistering {countStr} accounts(s) [{string.Join(", ", remRegistration.Unregistration.Accounts.Select(a => a.ToString()))}] to {this.pushApiClient.GetConfig().Base}.");
			RequestStatusResponse result = await retryPolicy.ExecuteAsync(
				async (Context _, CancellationToken ct) => await this.pushApiClient.UnregisterAsync(remRegistration, ct), 
				new Context("unregistration") { ["correlation-id"] = correlationId }, 
				cancellationToken);

			if (this.onUnregistration is not null)
				await this.onUnregistration([.. accounts], cancellationToken);

			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account unregistration result: {result.Code}{(result.Messages.Count > 0 ? ", " + string.Join(", ", result.Messages) : string.Empty)}.");
			return true;
		}
		catch (OperationCanceledException)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account unregistration cancelled.");
		}
		catch (Exception ex)
		{
			Console.WriteLine($"{nameof(AccountPushRegistrar)}: {correlationId} Account unregistration error: {ex}");
		}
		return false;
	}
}
