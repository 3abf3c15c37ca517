/*
 * Runs as a hosted service that extracts text from indexed attachments for clients calling over
 * IPC. StartTextExtraction queues a Pending request and signals the Run worker, which marks it
 * Processing, extracts the text and stores Extracted or Failed. GetTextExtractionResult waits
 * briefly while a request is Processing; on Extracted it writes the text into the client's
 * memory-mapped file and drops the entry. Both collections are shared between IPC calls and the
 * worker, guarded by extractionsLock. Every client call restarts an idle timer, and idle timeout,
 * Close, StopAsync or the worker's exit all stop the host through the cancellation token.
 */
using System.Diagnostics;
using System.IO.MemoryMappedFiles;

using RenriVel.Interop;
using RenriVel.Interop.AttachmentIndexer;
using RenriVel.Indexer.Contracts;
using RenriVel.Storage.AttachmentIndexer;
using RenriVel.Storage.Mail.Data;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Lock = System.Threading.Lock;

namespace RenriVel.Indexer.Server;

public class App : IDisposable, IHostedService, IAttachmentIndexer
{
	#region Fields

	private const int IdleTimeSec = 120;
	/// <summary>
	/// Delay Close passes to CancelAfter, leaving time for the Close reply to reach the client
	/// before shutdown starts.
	/// </summary>
	private const int TimeToPipeResponseMs = 300;
	/// <summary>
	/// Longest wait inside one result request for some extraction to finish before Processing is
	/// returned to the client.
	/// </summary>
	private const int WaitForRunningExtractionMs = 300;
	/// <summary>
	/// Poll interval of the worker; each timeout returns to the loop condition, which checks
	/// cancellation.
	/// </summary>
	private const int NewPendingExtractionTimeoutMs = 500;
	private const int BlockTimeMs = 10000;

	private readonly ILogger<App> logger;
	private readonly IHostApplicationLifetime lifetime;
	private readonly CommandLineArguments cmdLine;
	private readonly AttachmentIndexerServer ipcEndpoint;
	private readonly InterProcessIdProvider ids;
	private readonly RepositoryCache repositoryCache;
	private readonly IItemIndexer extractor;
	private readonly AccountNames accountNames;
	/// <summary>
	/// Fires at most once per countdown, since AutoReset is false. It stays off until StartAsync,
	/// and OnActivity restarts it on each client call.
	/// </summary>
	private readonly System.Timers.Timer idleTimer = new(TimeSpan.FromSeconds(IdleTimeSec).TotalMilliseconds)
	{
		AutoReset = false,
		Enabled = false,
	};
	private CancellationTokenSource? cancellation;
	private bool hasBeenStarted;
	private Task? ipcListenerTask;
	private Task? workerTask;
	/// <summary>
	/// Sequence number of client calls; OnActivity returns it, and the logs show it as [Activity].
	/// </summary>
	private int counter = 0;
	/// <summary>
	/// Logged before the increment, so the first request appears as #0.
	/// </summary>
	private int extractions = 0;
	/// <summary>
	/// Released once for each queued request; the worker waits on it.
	/// </summary>
	private readonly SemaphoreSlim newPendingExtractions = new(0);
	/// <summary>
	/// Released once for each finished extraction, whichever it is. A woken result request
	/// therefore re-reads the status of its own id rather than assuming its extraction finished.
	/// </summary>
	private readonly SemaphoreSlim newFinishedExtractions = new(0);
	private readonly Lock extractionsLock = new();
	private readonly Queue<Extraction> pendingExtractions = new();
	/// <summary>
	/// Holds an extraction from the moment the worker dequeues it until an Extracted result is
	/// fetched.
	/// </summary>
	private readonly IDictionary<Guid, Extraction> processingExtractions = new Dictionary<Guid, Extraction>();

	#endregion Fields

	#region Lifetime

	public App(
		ILogger<App> logger,
		IHostApplicationLifetime lifetime,
		CommandLineArguments cmdLine,
		AttachmentIndexerServer ipcEndpoint,
		InterProcessIdProvider ids,
		RepositoryCache repositoryCache,
		IItemIndexer extractor,
		AccountNames accountNames)
	{
		this.logger = logger;
		this.lifetime = lifetime;
		this.cmdLine = cmdLine;
		this.ipcEndpoint = ipcEndpoint;
		this.ids = ids;
		this.repositoryCache = repositoryCache;
		this.extractor = extractor;
		this.accountNames = accountNames;
		// An elapsed timer cancels the token, and the registration made in StartAsync turns that
		// into a host stop.
		idleTimer.Elapsed += (_, _) => OnStop("idle for configured time");
	}

	/// <inheritdoc />
	public Task StartAsync(CancellationToken cancellationToken)
	{
		// A repeated start does nothing, so the listener and worker are started only once.
		if (hasBeenStarted)
			return Task.CompletedTask;

		logger.LogDebug("Starting as a child of {Parent} for user {User}, DB location {DbLocation}, pipe {PipeName}",
			cmdLine.ParentId,
			ids.UserName,
			ids.DbLocation,
			ids.PipeName);
		hasBeenStarted = true;
		cancellation = new();
		// Every route to cancellation, whether idle timeout, Close or StopAsync, ends the host.
		cancellation.Token.Register(() => lifetime.StopApplication());
		idleTimer.Start();
		ipcListenerTask = ipcEndpoint.ListenAsync(cancellation.Token);
		// The worker watches the token itself; passing None means Task.Run always starts it.
		workerTask = Task.Run(() => Run(cancellation.Token), CancellationToken.None);
		return Task.CompletedTask;
	}

	/// <inheritdoc />
	public async Task StopAsync(CancellationToken cancellationToken)
	{
		try
		{
			if (!hasBeenStarted)
				return;

			logger.LogDebug("App stop requested, invoking processing task cancellation, awaiting tasks.");
			// Cancel first so the listener and worker can finish, then await both.
			cancellation?.Cancel();
			if (ipcListenerTask is not null)
				await ipcListenerTask;
			ipcListenerTask = null;
			if (workerTask is not null)
				await workerTask;
			workerTask = null;
		}
		catch (OperationCanceledException)
		{
		}
		catch (Exception e)
		{
			logger.LogError(e, "Error during stopping");
		}
		finally
		{
			cancellation?.Dispose();
			cancellation = null;
		}
	}

	#endregion Lifetime

	#region Implementation of IIndexer

	/// <inheritdoc />
	public int Ping()
	{
		return OnActivity();
	}

	/// <inheritdoc />
	public int NotifyAccountDeleted(string accountDbPath)
	{
		// The returned activity number only tags the log line; the call itself returns 0.
		int activity = OnActivity();

		string accountId = GetAccountId(accountDbPath);
		logger.LogInformation("[{Activity}] Account {AccountId} ({AccountName}) deletion notification.",
			activity,
			accountId,
			accountNames.GetName(accountId));
		// Drops cached repositories for this database path, so later requests open them again.
		repositoryCache.Invalidate(accountDbPath);
		return 0;
	}

	/// <summary>
	/// The access violation happens on a thread of its own, where nothing catches it, so the
	/// process ends as on a real fault.
	/// </summary>
	public int Crash()
	{
		logger.LogWarning("[{Activity}] Crash requested by client.", OnActivity());
		var thread = new Thread(() => System.Runtime.InteropServices.Marshal.WriteInt32(IntPtr.Zero, 0));
		thread.Start();
		thread.Join();
		return 0;
	}

	/// <inheritdoc />
	public int Block()
	{
		int activity = OnActivity();
		// Holds the calling IPC thread for 10 s. The idle countdown restarts only at the start of
		// the call.
		Thread.Sleep(BlockTimeMs);
		return activity;
	}

	// cancellation token is disposed by StopAsync
	/// <inheritdoc />
	public int Close()
	{
		// Cancels after 300 ms instead of at once, so this call can still return 0.
		OnStop("requested by client", TimeToPipeResponseMs);
		return 0;
	}

	/// <inheritdoc />
	public Guid StartTextExtraction(string accountDbPath, RenriVel.Accounts.AccountType accountType,
		ulong indexedAttachmentItemId)
	{
		// The client keeps this id and passes it to GetTextExtractionResult.
		Guid id = Guid.NewGuid();

		int activity = OnActivity();
		string accountId = GetAccountId(accountDbPath);
		logger.LogInformation("[{Activity}] Extraction request #{Seq} {ExtractionId}, account {AccountId} ({AccountName}), indexed attachment {IndexedAttachmentId}.",
			activity,
			extractions,
			id,
			accountId,
			accountNames.GetName(accountId),
			indexedAttachmentItemId);
		extractions++;
		using (extractionsLock.EnterScope())
			pendingExtractions.Enqueue(new(ExtractionStatus.Pending, id, accountDbPath, accountType, indexedAttachmentItemId));
		// Released only after the enqueue, so a woken worker always finds the item in the queue.
		newPendingExtractions.Release();
		return id;
	}

	/// <inheritdoc />
	public ExtractionResult GetTextExtractionResult(Guid extractionId, string resultMmFileName)
	{
		int activity = OnActivity();
		logger.LogInformation("[{Activity}] Extraction result request {ExtractionId}, MM file {ResultMmFileName}.",
			activity,
			extractionId,
			resultMmFileName);

		bool keepWaiting = false;
		var status = ExtractionStatus.Failed;
		do
		{
			Extraction? e;
			using (extractionsLock.EnterScope())
			{
				// The processing map is checked before the queue. An id in neither place, unknown
				// or already fetched, is Invalid.
				if (processingExtractions.TryGetValue(extractionId, out e))
					status = e.Status;
				else
					status = pendingExtractions.FirstOrDefault(p => p.Id == extractionId)?.Status
						?? ExtractionStatus.Invalid;
			}

			switch (status)
			{
				case ExtractionStatus.Processing:
					try
					{
						// True when any extraction finishes, which makes the loop re-read this
						// id's status. A 300 ms timeout or cancellation returns Processing, and
						// the client asks again.
						keepWaiting = newFinishedExtractions.Wait(WaitForRunningExtractionMs, cancellation?.Token ?? CancellationToken.None);
						if (!keepWaiting)
							return new(status);
					}
					catch (OperationCanceledException)
					{
						return new(status);
					}
					break;
				case ExtractionStatus.Extracted:
					// e is set here, because Extracted is stored only in processingExtractions.
					var result = e! with
					{
						ResultMmFileName = resultMmFileName,
					};
					bool success = TryPublish(result, out uint size);
					// Removed whether or not publishing worked, so a repeated request for this id
					// gets Invalid.
					using (extractionsLock.EnterScope())
						processingExtractions.Remove(extractionId);
					if (!success)
						return new(ExtractionStatus.Failed);
					return new(ExtractionStatus.Extracted, size);

				// A still-queued request is not waited for; Pending goes straight back to the
				// client.
				case ExtractionStatus.Pending:
				case ExtractionStatus.Invalid:
				case ExtractionStatus.Failed:
					return new(status);
			}
		} while (keepWaiting);

		return new(status);
	}

	#endregion Implementation of IIndexer

	#region Implementation of IDisposable

	public void Dispose()
	{
		cancellation?.Cancel();
		cancellation?.Dispose();
		idleTimer.Dispose();
	}

	#endregion Implementation of IDisposable

	#region Methods

	private bool TryExtract(Extraction extraction, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? text)
	{
		text = null;
		var r = repositoryCache.GetIdxAttachmentRepository(extraction.AccountDbPath, extraction.AccountType);
		// The indexed attachment record names the parent item and the original attachment that
		// hold the content.
		var iaItem = r.FindByOid(extraction.IndexedAttachmentItemId);
		if (iaItem is null)
		{
			logger.LogError("Indexed attachment {IndexedAttachmentId} not found in DB", extraction.IndexedAttachmentItemId);
			return false;
		}

		// The content is opened here only to check that it exists. ReadContentForExtraction
		// returns Stream.Null for every not-found case. A type it does not handle throws here,
		// outside the try below, and the exception reaches Run's outer catch.
		using var content = ReadContentForExtraction(extraction.AccountDbPath, extraction.AccountType, iaItem);
		if (content == Stream.Null)
		{
			logger.LogError("No usable content found for indexed attachment {IndexedAttachmentId}.", extraction.IndexedAttachmentItemId);
			return false;
		}

		var item = new IndexingItem(iaItem, GetAccountId(extraction.AccountDbPath));
		logger.LogDebug("Invoking extractor for indexed attachment {IndexedAttachmentId}, name {IndexedAttachmentName}, marker {Marker}.",
			extraction.IndexedAttachmentItemId,
			iaItem.Name,
			item.ToString());
		// Example: "report.pdf" gives ".pdf", which goes to the extractor along with the content
		// factory.
		string extension = Path.GetExtension(iaItem.Name);
		try
		{
			// Each extractor disposes the stream it reads, so the factory reads the content anew on
			// each call.
			text = extractor.ExtractText(extension, () => ReadContentForExtraction(extraction.AccountDbPath, extraction.AccountType, iaItem), item);
		}
		catch (Exception e)
		{
			// text stays null, so the check below reports failure.
			logger.LogError(e, "Error during extraction of {IndexedAttachmentId}:", extraction.IndexedAttachmentItemId);
		}
		// An empty result counts as a failure, just like an exception.
		if (string.IsNullOrEmpty(text))
		{
			logger.LogDebug("No text returned from extractor for indexed attachment {IndexedAttachmentId}.", extraction.IndexedAttachmentItemId);
			return false;
		}

		return true;
	}

	private async Task Run(CancellationToken cancellationToken)
	{
		try
		{
			do
			{
				try
				{
					// A timeout skips to the loop condition, which ends the loop once cancellation
					// is requested.
					if (!await newPendingExtractions.WaitAsync(NewPendingExtractionTimeoutMs, cancellationToken))
						continue;
				}
				catch (OperationCanceledException)
				{
					break;
				}
				// Drains the whole queue on one signal. Semaphore counts can therefore outlast the
				// items: after 3 queued requests are drained together, 2 releases remain, and
				// those waits succeed and find the queue empty.
				while (!cancellationToken.IsCancellationRequested && pendingExtractions.Count > 0)
				{
					Extraction extraction;
					using (extractionsLock.EnterScope())
					{
						var e = pendingExtractions.Dequeue();
						// Status change and move to the processing map happen under one lock, so a
						// result request always finds the id in one of the two collections.
						extraction = e with
						{
							Status = ExtractionStatus.Processing,
						};
						processingExtractions.Add(e.Id, extraction);
					}
					// Extraction runs outside the lock, so result requests and new submissions are
					// not held up meanwhile.
					bool success = TryExtract(extraction, out var text);
					var resultExtraction = extraction with
					{
						Status = success ? ExtractionStatus.Extracted : ExtractionStatus.Failed,
						Text = text,
					};
					using (extractionsLock.EnterScope())
						processingExtractions[resultExtraction.Id] = resultExtraction;
					// Released only after the result is stored, so a woken waiter finds Extracted or
					// Failed.
					newFinishedExtractions.Release();
				}
			} while (!cancellationToken.IsCancellationRequested);
		}
		catch (Exception e)
		{
			logger.LogCritical(e, "Fatal error");
		}

		logger.LogInformation("Processing task exiting, cancellation request: {IsCancellationRequested}",
			cancellationToken.IsCancellationRequested);
		// However the worker ends, whether cancelled or after a fatal error, the host is stopped.
		lifetime.StopApplication();
	}

	private bool TryPublish(Extraction extraction, out uint contentLength)
	{
		contentLength = 0;

		// Counts UTF-8 bytes, not chars: 10 chars with one 'é' are 11 bytes. Text is non-null here
		// because Extracted is only set when extraction returned text.
		int byteLength = System.Text.Encoding.UTF8.GetByteCount(extraction.Text!);

		MemoryMappedFile mmFile;
		try
		{
			// The client must already have created a mapping under this name.
			mmFile = MemoryMappedFile.OpenExisting(extraction.ResultMmFileName!);
		}
		catch (FileNotFoundException)
		{
			logger.LogError("Client provided MM file {MmFileName} does not exist.", extraction.ResultMmFileName);
			return false;
		}
		using var view = mmFile.CreateViewStream();
		// StreamWriter(Stream) writes UTF-8 without a BOM, so the byte count above is exactly what
		// lands in the view.
		using var writer = new StreamWriter(view);
		// Example: 5000 bytes of text against a 4096-byte view is rejected without writing
		// anything.
		if (byteLength > view.Capacity)
		{
			logger.LogError("Extracted text size of {TextByteSize} for indexed attachment {IndexedAttachmentId} is over available limit {Capacity}.",
				byteLength,
				extraction.IndexedAttachmentItemId,
				view.Capacity);
			return false;
		}

		writer.Write(extraction.Text);
		logger.LogInformation("Extraction {ExtractionId}: {ContentLength} bytes of content published to MM file {MmFileName}.",
			extraction.Id,
			byteLength,
			extraction.ResultMmFileName);
		// The client reads this many bytes back from its mapping.
		contentLength = (uint)byteLength;
		return true;
	}

	private int OnActivity()
	{
		idleTimer.Stop();
		// Stop then Start restarts the countdown from the full 120 s.
		idleTimer.Start();
		return ++counter;
	}

	private void OnStop(string reason, int waitMs = 0)
	{
		logger.LogInformation("Stopping: {StopReason}.", reason);
		// With the default 0 this cancels at once; Close passes 300.
		cancellation?.CancelAfter(waitMs);
	}

	private Stream ReadContentForExtraction(string accountDbPath, RenriVel.Accounts.AccountType accountType, Storage.IndexedAttachment.Data.IIndexedAttachmentRepositoryItem iaItem)
	{
		// The parent item type decides which repository holds the attachment content.
		var type = (Storage.Application.ItemType)iaItem.ParentItemType;
		var repositories = repositoryCache.GetItemRepositories(accountDbPath, accountType);
		switch (type)
		{
			case Storage.Application.ItemType.Mail:
				var mail = repositories.MailRepository?.FindByOid(iaItem.ParentItemId);
				if (mail is null)
					return Stream.Null;
				var view = new Mail.MailView(mail.Structure, null);
				var attachments = view.Attachments.OfType<Mail.MimePartAttachment>();
				// Matched by MIME part path, ignoring case; more than one match makes
				// SingleOrDefault throw.
				var attachment = attachments.SingleOrDefault(a => string.Equals(a.Path, iaItem.OriginalAttachmentId, StringComparison.OrdinalIgnoreCase));
				if (attachment is null)
					return Stream.Null;
				return attachment.ContentStream ?? Stream.Null;

			case Storage.Application.ItemType.Event:
			case Storage.Application.ItemType.Task:
			case Storage.Application.ItemType.Note:
			case Storage.Application.ItemType.Contact:
				// For these item types the original attachment id is the numeric oid of an
				// attachment record; text that does not parse gives Stream.Null.
				if (!ulong.TryParse(iaItem.OriginalAttachmentId, out ulong id))
					return Stream.Null;
				var attItem = repositories.AttachmentRepository?.FindByOid(id);
				if (attItem is null)
					return Stream.Null;
				return attItem.ContentStream;

			default:
				throw new NotImplementedException($"Unexpected indexed item type of {type}.");
		}
	}

	private static string GetAccountId(string accountDbPath)
	{
		// The root folder is always named by the account ID,
		// thus we can extract it and use for display and cache purposes.

		const string slashes = "\\/";
		// Backslash is tried before slash, and the segment after the first separator is returned.
		// Example: "x\\abc\\mail.db" gives "abc", and "\\abc" gives "abc". A path with neither
		// separator is returned whole.
		foreach (char c in slashes)
		{
			if (accountDbPath.Contains(c))
			{
				var s = accountDbPath.Split(c);
				if (s.Length >= 2)
					return s[1];
			}
		}
		return accountDbPath;
	}

	#endregion Methods
}
