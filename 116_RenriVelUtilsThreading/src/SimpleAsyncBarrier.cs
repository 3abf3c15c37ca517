using System;
using System.Threading.Tasks;

namespace RenriVel.Utils.Threading
{
    /// <summary>
    /// A barrier that opens once Complete has been called and every cordon taken with CordonOff
    /// has been disposed. WaitAsync completes when it opens.
    /// </summary>
    public sealed class SimpleAsyncBarrier
    {
        private readonly object sync = new object();
        private readonly TaskCompletionSource<bool> opened = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private int cordons;
        private bool completed;

        /// <summary>Keeps the barrier closed until the returned scope is disposed.</summary>
        public IAsyncDisposable CordonOff()
        {
            lock (sync)
            {
                cordons++;
            }

            return new Cordon(this);
        }

        /// <summary>No more cordons follow; the barrier opens when the taken ones are disposed.</summary>
        public void Complete()
        {
            lock (sync)
            {
                completed = true;
                OpenIfDone();
            }
        }

        public Task WaitAsync() => opened.Task;

        private void Release()
        {
            lock (sync)
            {
                cordons--;
                OpenIfDone();
            }
        }

        private void OpenIfDone()
        {
            if (completed && cordons == 0)
                opened.TrySetResult(true);
        }

        private sealed class Cordon : IAsyncDisposable
        {
            private readonly SimpleAsyncBarrier barrier;

            public Cordon(SimpleAsyncBarrier barrier)
            {
                this.barrier = barrier;
            }

            public ValueTask DisposeAsync()
            {
                barrier.Release();
                return default;
            }
        }
    }
}
