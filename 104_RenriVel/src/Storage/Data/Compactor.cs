/*
 * Runs one below-normal-priority background thread that compacts free pages in the registered
 * repositories. The thread first waits two minutes, then sleeps until Wake is called, or only 200
 * ms after a cycle that compacted something. Each cycle shares one page budget across all
 * repositories, and the budget adapts to the measured rate. Stop signals the thread and joins it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using RenriVel.Utils.Tracing;

namespace RenriVel.Storage.Data
{
	public class Compactor
	{
		private Thread workerThread;
		private AutoResetEvent stopEvent;
		private AutoResetEvent wakeupEvent;

		private List<IRepositoryBase> repositories;

		public Compactor()
		{
			Enabled = true;

			repositories = new List<IRepositoryBase>();
			wakeupEvent = new AutoResetEvent(false);
			stopEvent = new AutoResetEvent(false);

			workerThread = new Thread(CompactWorker);
			workerThread.Priority = ThreadPriority.BelowNormal;
			workerThread.Name = "Database compactor";
			workerThread.Start();
		}

		public void Stop()
		{
			stopEvent.Set();
			workerThread.Join();
		}

		public void Wake()
		{
			wakeupEvent.Set();
		}

		public bool Enabled { get; set; }

		public void Register(IRepositoryBase repository)
		{
			lock (repositories) {
				repositories.Add(repository);

				if (repository.GetFreePageCount() > 0) {
					Wake();
				}
			}
		}

		public void Unregister(IRepositoryBase repository)
		{
			lock (repositories) {
				repositories.Remove(repository);
			}
		}

		private void CompactWorker(object parameter)
		{
			WaitHandle[] events = new WaitHandle[] { stopEvent, wakeupEvent };
			Stopwatch watch = new Stopwatch();
			int sleepTime = -1;
			int pagesToCompact = 32;

			// Wait 2 min to let the rest of application start (GetFreePageCount is pretty expensive function)
			if (WaitHandle.WaitAny(new WaitHandle[] { stopEvent }, 2 * 60 * 1000, false) == 0) {
				return;
			}

			// Index 0 is stopEvent, which ends the loop; a wake or a timeout starts a cycle, and a
			// sleepTime of -1 waits until the next Wake.
			while (WaitHandle.WaitAny(events, sleepTime, false) != 0) {
				if (!Enabled) {
					sleepTime = -1;
					continue;
				}

				long totalPagesCompacted = 0;

				lock (repositories) {
					watch.Reset();
					watch.Start();

					foreach (var repository in repositories) {
						long freePageCount = repository.GetFreePageCount();

						if (freePageCount > 0 && totalPagesCompacted < pagesToCompact) {
							// The budget is shared: with 32 pages, a first repository that
							// compacts 20 leaves at most 12 for the rest.
							var pagesToCompactInRepository = Math.Min(pagesToCompact - totalPagesCompacted, freePageCount);
							totalPagesCompacted += repository.Compact(pagesToCompactInRepository);
						}
					}

					watch.Stop();

					if (DbTrace.TraceVerbose) {
						Trace.WriteLine(String.Format(
											"[Compactor] {0} Cycle took {1}ms, {2} pages",
											DateTime.Now, watch.ElapsedMilliseconds, pagesToCompact));
					}
				}

				if (totalPagesCompacted > 0) {
					// The next budget is the pages the last rate would cover in 100 ms, kept
					// within 24 to 4096; for example, 32 pages in 8 ms gives 400.
					pagesToCompact = Math.Min(Math.Max(24, (int)(100.0 * totalPagesCompacted / watch.ElapsedMilliseconds)), 4096);
					sleepTime = 200;
				}
				else {
					sleepTime = -1;
				}
			}
		}
	}
}
