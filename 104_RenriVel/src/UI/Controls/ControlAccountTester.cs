/*
 * Tests account configurations against their servers and shows one row per testable configuration,
 * with the server and the state of its test. ReloadAccount stops any running test and rebuilds the
 * rows. RunTests then awaits each row's tester in turn, continuing on the UI thread that started
 * it, and writes progress and results into the row's state label. Each run has its own
 * CancellationTokenSource, so CancelTest can stop an older run without that run touching the new
 * rows. AllOk is cleared on every reload and recomputed only when a run reaches its end;
 * AllOkChanged fires only when the value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.Discovery;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Tests the configuration of its source with the configuration testers of the protocols. Each
	/// testable configuration (the source's own, or those bound to it) gets a row with the server
	/// and the state of its test. AllOk tells whether every row passed.
	/// </summary>
	public class ControlAccountTester : UserControl
	{
		#region Row...

		private class TestRow
		{
			public IAccountConfiguration Configuration;
			public IConfigurationTester Tester;
			public Label LabelServer;
			public Label LabelState;
			/// <summary>
			/// Stays null while the row waits or runs; once ShowResult sets it, ShowProgress
			/// ignores any later progress.
			/// </summary>
			public ConfigurationTestResultCode? Result;
		}

		#endregion Row

		#region Fields...

		private readonly TableLayoutPanel tableLayoutRows;
		private readonly List<TestRow> rows = new List<TestRow>();
		private IAccountConfigurationSource source;
		/// <summary>
		/// Holds the token source of the current run; CancelTest cancels it and sets it to null.
		/// </summary>
		private CancellationTokenSource cancellation;
		private bool active;
		private bool allOk;
		/// <summary>
		/// True from the start of RunTests until its loop ends; CancelTest uses it to clear AllOk
		/// only for an interrupted run.
		/// </summary>
		private bool running;

		/// <summary>
		/// Servers whose last test failed; a later pass of the same server shows
		/// ConfigurationFixedSuccessMessage.
		/// </summary>
		private readonly HashSet<string> failedServers = new HashSet<string>();

		#endregion Fields

		#region Constructors...

		public ControlAccountTester()
		{
			Autostart = true;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			tableLayoutRows = new TableLayoutPanel
			{
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				ColumnCount = 2,
				Dock = DockStyle.Top,
				BackColor = Color.Transparent
			};
			tableLayoutRows.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			tableLayoutRows.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			Controls.Add(tableLayoutRows);
		}

		#endregion Constructors

		#region Events...

		public event EventHandler AllOkChanged;

		#endregion Events

		#region Properties...

		/// <summary>
		/// Whether a change of the source's account starts a new test by itself.
		/// </summary>
		[DefaultValue(true)]
		public bool Autostart { get; set; }

		/// <summary>
		/// Shown for a server that failed before and passes now.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ConfigurationFixedSuccessMessage { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAccountConfigurationSource Source
		{
			get
			{
				return source;
			}
			set
			{
				// Returning here avoids subscribing the same handler twice.
				if (source == value)
					return;

				// Unsubscribing means changes to the old source no longer reload this control.
				if (source != null)
					source.AccountChanged -= Source_AccountChanged;
				source = value;
				if (source != null)
					source.AccountChanged += Source_AccountChanged;
			}
		}

		/// <summary>
		/// Turning the tester on tests the source's configuration; turning it off stops the test.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				if (active == value)
					return;

				active = value;
				// A null source reloads with no configuration, which leaves the table empty.
				if (active)
					ReloadAccount(source?.AccountConfiguration);
				else
					CancelTest();
			}
		}

		/// <summary>
		/// True when the test has finished and every configuration passed.
		/// </summary>
		[Browsable(false)]
		public bool AllOk
		{
			get
			{
				return allOk;
			}
		}

		/// <summary>
		/// True when the last configuration had nothing the testers can check.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return rows.Count == 0;
			}
		}

		#endregion Properties

		#region Methods...

		/// <summary>
		/// Stops a running test and tests the given configuration anew.
		/// </summary>
		public void ReloadAccount(IAccountConfiguration configuration)
		{
			// Cancelling first makes the old run stop at its next token check instead of writing
			// into rows that are cleared below.
			CancelTest();

			tableLayoutRows.SuspendLayout();
			tableLayoutRows.Controls.Clear();
			tableLayoutRows.RowCount = 0;
			rows.Clear();

			if (configuration != null)
			{
				var binding = configuration as IBindingAccountConfiguration;
				// Only mail account configurations supply an address; any other configuration gets
				// MailAddress.Invalid.
				var address = (configuration as RenriVel.Accounts.Mail.MailAccountConfiguration)?.EmailAddress ?? MailAddress.Invalid;
				// A binding configuration is tested through the configurations bound to it; any
				// other configuration is tested as itself.
				var configurations = binding != null ? binding.AccountConfigurations.ToList() : new List<IAccountConfiguration> { configuration };

				foreach (var item in configurations.Where(ConfigurationTesterFactory.IsTestableConfiguration))
				{
					var tester = ConfigurationTesterFactory.GetConfigurationTester(item, address,
						Program.InteractionController.ApplicationName, Program.InteractionController.ApplicationVersion, Program.InteractionController);
					// Configurations that the factory marks testable but has no tester for get no
					// row.
					if (tester == null)
						continue;

					// For a binding, the tester derives the configuration to test from both the
					// binding and the bound item.
					var testConfiguration = binding != null ? tester.GetTestConfiguration(binding, item) : item;
					var row = new TestRow
					{
						Configuration = testConfiguration,
						Tester = tester,
						LabelServer = new Label { AutoSize = true, Text = ServerText(tester, testConfiguration) },
						LabelState = new Label { AutoSize = true, Text = "Waiting" }
					};
					rows.Add(row);
					// A new row's index is rows.Count - 1. For example, the third row goes to
					// table row 2, with the server in column 0 and the state in column 1.
					tableLayoutRows.RowCount = rows.Count;
					tableLayoutRows.RowStyles.Add(new RowStyle(SizeType.AutoSize));
					tableLayoutRows.Controls.Add(row.LabelServer, 0, rows.Count - 1);
					tableLayoutRows.Controls.Add(row.LabelState, 1, rows.Count - 1);
				}
			}

			tableLayoutRows.ResumeLayout();
			// This clears AllOk before the run; RunTests sets it again only if it finishes.
			SetAllOk(false);
			RunTests();
		}

		private static string ServerText(IConfigurationTester tester, IAccountConfiguration configuration)
		{
			// The result also serves as the key in failedServers, so two rows with the same
			// protocol, host and port share one failure record.
			return tester.Protocol + " " + tester.GetConfigurationHost(configuration) + ":" + tester.GetConfigurationPort(configuration);
		}

		private async void RunTests()
		{
			// The local copy keeps this run's token after CancelTest nulls the field or a newer
			// run replaces it.
			var tokenSource = cancellation = new CancellationTokenSource();
			var token = tokenSource.Token;
			running = true;

			// Iterating a copy prevents an exception if ReloadAccount clears rows while a test is
			// being awaited.
			foreach (var row in rows.ToList())
			{
				if (token.IsCancellationRequested)
					return;

				ConfigurationTestResult result;
				try
				{
					// Testers may report progress from another thread; ShowProgress marshals it
					// back to the UI thread.
					result = await row.Tester.TestConfigurationAsync(row.Configuration, token, progress => ShowProgress(row, progress));
				}
				catch (OperationCanceledException)
				{
					return;
				}
				catch (Exception ex)
				{
					// Any other exception becomes a Failed result that carries the exception, so
					// the remaining rows are still tested.
					result = new ConfigurationTestResult(ConfigurationTestResultCode.Failed, ex);
				}

				// The test may have finished normally after cancellation; its result is then
				// dropped so that it cannot overwrite a newer reload.
				if (token.IsCancellationRequested)
					return;

				ShowResult(row, result);
			}

			running = false;
			// With no rows, All over the empty list is true, so AllOk becomes true; IsEmpty tells
			// this case apart.
			SetAllOk(rows.All(r => r.Result == ConfigurationTestResultCode.Ok));
		}

		private void ShowProgress(TestRow row, ConfigurationTestProgress progress)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(() => ShowProgress(row, progress)));
				return;
			}

			// Progress that arrives late would otherwise overwrite the final result text.
			if (row.Result != null)
				return;

			switch (progress.State)
			{
				case TestingState.Connecting:
					row.LabelState.Text = "Connecting... " + progress.Percent + "%";
					break;
				case TestingState.Authenticating:
					row.LabelState.Text = "Signing in... " + progress.Percent + "%";
					break;
				default:
					row.LabelState.Text = "Testing... " + progress.Percent + "%";
					break;
			}
		}

		private void ShowResult(TestRow row, ConfigurationTestResult result)
		{
			row.Result = result.Code;
			string server = row.LabelServer.Text;

			switch (result.Code)
			{
				case ConfigurationTestResultCode.Ok:
					// Remove runs first, whatever the message, and is true only after an earlier
					// failure. For example: fail, then pass (the fixed message is shown), then
					// pass again (OK is shown).
					row.LabelState.Text = failedServers.Remove(server) && !string.IsNullOrEmpty(ConfigurationFixedSuccessMessage)
						? ConfigurationFixedSuccessMessage
						: "OK";
					// Returning here keeps a passed server out of failedServers.
					return;
				case ConfigurationTestResultCode.InvalidCredentials:
					row.LabelState.Text = "The user name or password is wrong.";
					break;
				case ConfigurationTestResultCode.Socket:
					row.LabelState.Text = "The server cannot be reached.";
					break;
				case ConfigurationTestResultCode.Cancelled:
					row.LabelState.Text = "Cancelled";
					break;
				default:
					row.LabelState.Text = result.Exception != null ? "Failed: " + result.Exception.Message : "Failed";
					break;
			}

			// Every result other than Ok records the server, including Cancelled.
			failedServers.Add(server);
		}

		private void CancelTest()
		{
			if (cancellation != null)
			{
				cancellation.Cancel();
				cancellation = null;
			}

			// A run that already finished keeps its AllOk value.
			if (running)
			{
				running = false;
				SetAllOk(false);
			}
		}

		private void SetAllOk(bool value)
		{
			if (allOk == value)
				return;

			allOk = value;
			AllOkChanged?.Invoke(this, EventArgs.Empty);
		}

		private void Source_AccountChanged(object sender, EventArgs e)
		{
			// source is not null here, because the handler is only subscribed to a non-null
			// source.
			if (active && Autostart)
				ReloadAccount(source.AccountConfiguration);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CancelTest();
				// Setting Source to null goes through its setter, which unsubscribes the handler
				// so the source no longer references this control.
				Source = null;
			}

			base.Dispose(disposing);
		}

		#endregion Methods
	}
}
