/*
 * Runs a SkypeClient window on its own background thread inside a Windows Forms message loop. The
 * constructor blocks until that thread has created the client, wired its events and stored its
 * handle. Connect, Disconnect and SendCommand are queued onto that thread with BeginInvoke, and
 * events are posted through the synchronization context. Dispose stops the loop and waits for the
 * thread to end.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace NSkype.Connector.Windows
{
	internal class WindowsConnector : Connector
	{
		#region Attributes

		private object initializeLock = new object();
		private Thread workerThread;
		private SkypeClient mySkypeClient;
		private IntPtr handle;

		#endregion

		#region Constructors

		public WindowsConnector()
		{
			lock (initializeLock)
			{
				workerThread = new Thread(Worker);
				workerThread.IsBackground = true;
				workerThread.Start();

				// Wait releases the lock so Worker can enter it, and Worker cannot pulse before
				// this wait starts, so the signal is never missed.
				Monitor.Wait(initializeLock);
			}
		}

		private void Worker(object unused)
		{
			lock (initializeLock)
			{
				mySkypeClient = new SkypeClient();
				mySkypeClient.StatusChanged += (sender, e) => SynchronizationContext.Current.Post(_ => this.OnStatusChanged(e), null);
				mySkypeClient.MessageReceived += (sender, e) => SynchronizationContext.Current.Post(_ => this.OnMessageReceived(e), null);
				// Destroying the window ends Application.Run, so the worker thread can finish.
				mySkypeClient.HandleDestroyed += (_, __) => Application.ExitThread();

				handle = mySkypeClient.Handle;
				Monitor.Pulse(initializeLock);
			}

			Application.Run();
		}

		#endregion

		#region Properties

		public override IntPtr Handle
		{
			get { return handle; }
		}

		#endregion

		#region Methods

		public override void Dispose()
		{
			if (mySkypeClient.IsHandleCreated)
			{
				handle = IntPtr.Zero;
				mySkypeClient.BeginInvoke((MethodInvoker)(() => Application.ExitThread()));
			}

			workerThread.Join();
		}

		protected override bool Connect()
		{
			mySkypeClient.BeginInvoke((MethodInvoker)(() => mySkypeClient.Connect()));

			return true;
		}

		protected override void Disconnect()
		{
			mySkypeClient.BeginInvoke((MethodInvoker)(() => mySkypeClient.Disconnect()));
		}

		protected override void SendCommand(string command)
		{
			mySkypeClient.BeginInvoke((MethodInvoker)(() => mySkypeClient.Command(command)));
		}

		#endregion
	}
}
