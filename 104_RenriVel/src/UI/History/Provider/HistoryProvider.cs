/*
 * Runs a history request by starting one asynchronous loader per provider module, each streaming
 * collection views back through the captured synchronization context as NewItems events. Setting
 * Request cancels the previous run, and views that belong to a replaced request are disposed
 * instead of raised. A countdown of workers raises WorkCompleted after the last provider of the
 * current request posts its finish. A separate stop counter and event let Dispose wait until every
 * started loader has exited.
 */
using System;
using System.Threading;

using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.History.Provider.Modules;

namespace RenriVel.UI.History.Provider;

public class HistoryProvider<TItem> : IDisposable
{
	private HistoryRequest<TItem> request;

	private CancellationTokenSource currentHistoryToken;

	/// <summary>
	/// Counts down in posted callbacks; reaching zero raises WorkCompleted for the current request.
	/// </summary>
	private int runningWorkers;

	/// <summary>
	/// Loaders that have started but not yet exited, from any request including cancelled ones.
	/// </summary>
	private int stopCounter;

	private readonly ManualResetEvent stopEvent;

	private bool disposed;

	public HistoryRequest<TItem> Request
	{
		get
		{
			return this.request;
		}
		set
		{
			if (this.disposed)
			{
				throw new InvalidOperationException();
			}
			if (this.currentHistoryToken != null)
			{
				this.currentHistoryToken.Cancel();
			}
			this.request = value;
			// A null request, one with no providers, or one listing neither direction completes at
			// once without loading anything.
			if (this.request == null || this.request.Providers.Count <= 0 || (!this.request.ListIncoming && !this.request.ListOutgoing))
			{
				this.currentHistoryToken = null;
				this.OnWorkCompleted(new HistoryCompletedEventArgs<TItem>(this.request));
				return;
			}
			this.currentHistoryToken = new CancellationTokenSource();
			this.runningWorkers = this.request.Providers.Count;
			foreach (BaseHistoryProvider<TItem> provider in this.request.Providers)
			{
				Interlocked.Increment(ref this.stopCounter);
				// Reset before each launch so Dispose blocks until this loader's finally block
				// runs.
				this.stopEvent.Reset();
				LoadHistoryAsync(this.request, provider, this.currentHistoryToken.Token);
			}
		}
	}

	public event EventHandler<HistoryItemsEventArgs<TItem>> NewItems;

	public event EventHandler<HistoryCompletedEventArgs<TItem>> WorkCompleted;

	public HistoryProvider()
	{
		this.stopEvent = new ManualResetEvent(initialState: true);
		this.stopCounter = 0;
	}

	private async void LoadHistoryAsync(HistoryRequest<TItem> owner, BaseHistoryProvider<TItem> provider, CancellationToken token)
	{
		SynchronizationContext uiContext = SynchronizationContext.Current;
		try
		{
			token.ThrowIfCancellationRequested();
			await foreach (ICollectionView<TItem> view in provider.LoadAsync(owner).WithCancellation(token).ConfigureAwait(continueOnCapturedContext: false))
			{
				uiContext.Post(delegate
				{
					// Views that arrive after Request was replaced are disposed here, because no
					// handler receives them.
					if (owner == request)
					{
						this.OnNewItems(new HistoryItemsEventArgs<TItem>(owner, view));
					}
					else
					{
						view.Dispose();
					}
				}, null);
			}
			uiContext.Post(delegate
			{
				// With three providers, only the third posted finish reaches zero and raises the
				// event.
				if (owner == request && --runningWorkers == 0)
				{
					OnWorkCompleted(new HistoryCompletedEventArgs<TItem>(owner));
				}
			}, null);
		}
		catch (OperationCanceledException)
		{
		}
		catch (Exception)
		{
		}
		finally
		{
			// Runs on success, cancellation and swallowed errors alike, so the stop counter can
			// reach zero.
			if (Interlocked.Decrement(ref stopCounter) == 0)
			{
				this.stopEvent.Set();
			}
		}
	}

	public void OnNewItems(HistoryItemsEventArgs<TItem> e)
	{
		if (this.NewItems != null)
		{
			this.NewItems(this, e);
		}
	}

	public void OnWorkCompleted(HistoryCompletedEventArgs<TItem> e)
	{
		if (this.WorkCompleted != null)
		{
			this.WorkCompleted(this, e);
		}
	}

	public void Dispose()
	{
		this.disposed = true;
		if (this.currentHistoryToken != null)
		{
			this.currentHistoryToken.Cancel();
		}
		while (Thread.VolatileRead(ref stopCounter) != 0)
		{
			this.stopEvent.WaitOne();
		}
		this.stopEvent.Close();
	}
}
