using System;
using jabber;
using jabber.client;
using jabber.connection;
using bedrock.net;
using System.Windows.Forms;
using jabber.protocol.iq;
using jabber.protocol.client;
using jabber.protocol;
using System.Threading;
using System.Xml;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using jabber.protocol.x;
using RenriVel.UI;
using RenriVel.Resources.Protocols;
using static RenriVel.Utils.Tracing;
using RenriVel.UI.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.Jabber
{
	/// <summary>
	/// Provides fuctionality for a Jabber test connection.
	/// </summary>
	public class JabberRegistrator
	{
		/// <summary>
		/// Test Result.
		/// </summary>
		public enum TestResult
		{
			/// <summary>
			/// Connection test succesful.
			/// </summary>
			CanConnect,
			/// <summary>
			/// Can't connect test.
			/// </summary>
			CantConnect,
			/// <summary>
			/// Can't connect to that host.
			/// </summary>
			CantConnectBadHost,
			/// <summary>
			/// We have the new registration form.
			/// </summary>
			RegistrationFormCompleted,
			/// <summary>
			/// Registration succesful
			/// </summary>
			RegistrationSuccesful,
			/// <summary>
			/// Registation failed.
			/// </summary>
			RegistrationFailed,
			/// <summary>
			/// Registration failed, user already exists
			/// </summary>
			RegistrationFailed_UserExists,
			/// <summary>
			/// Static registration is not supported.
			/// </summary>
			RegistrationFailed_NotSupported,
			/// <summary>
			/// Registration failed, missing registration information
			/// </summary>
			RegistrationFailed_MissingInformation
		}
		/// <summary>
		/// The action available.
		/// </summary>
		public enum States
		{
			/// <summary>
			/// Nothing at this moment.
			/// </summary>
			Iddle,
			/// <summary>
			/// Trying the basic connection test.
			/// </summary>
			Connecting,
			/// <summary>
			/// Trying to connect to get the registration form.
			/// </summary>
			Registrating,
			/// <summary>
			/// Sending the registration form for name selection.
			/// </summary>
			SendingForm
		}
		/// <summary>
		/// The event args for a test result
		/// </summary>
		public class TestResultEventArgs
			: EventArgs
		{
			private TestResult result;
			private States task;

			/// <summary>
			/// The test result.
			/// </summary>
			public TestResult Result
			{
				get {return result;}
			}
			/// <summary>
			/// The task that thow the TestResult
			/// </summary>
			public States Task
			{
				get {return task;}
			}

			/// <summary>
			/// Creates a new instance of a TestResultEventArgs object.
			/// </summary>
			/// <param name="result"></param>
			/// <param name="task"></param>
			public TestResultEventArgs(TestResult result, States task)
			{
				this.result = result;
				this.task = task;
			}
		}

		#region Fields
		/// <summary>
		/// The Jabber client.
		/// </summary>
		JabberClient jabberClient;
		/// <summary>
		/// The server to use.
		/// </summary>
		string server;
		/// <summary>
		/// If we must use SSL or not.
		/// </summary>
		bool useSSL;
		/// <summary>
		/// The current state.
		/// </summary>
		States currentState;
		/// <summary>
		/// The control that displays the jabber registration form.
		/// </summary>
		ControlJabberXForm controlJabberXForm;
		/// <summary>
		/// The register IQ.
		/// </summary>
		jabber.protocol.client.IQ registerIQ;
		/// <summary>
		/// The control to raise the event to.
		/// </summary>
		Control invokeControl;
		#endregion
		
		#region Events
		/// <summary>
		/// Occurs when the test is completed.
		/// </summary>
		public event EventHandler TestCompleted;
		/// <summary>
		/// Occurs when the state changes.
		/// </summary>
		public event EventHandler StateChanged;
		#endregion

		#region Properties
		/// <summary>
		/// The current state of the process.
		/// </summary>
		public States State
		{
			get {return currentState;}
			set
			{
				// StateChanged is raised only on a real change, so setting the same state twice
				// stays silent.
				if (currentState != value)
				{
					currentState = value;
					this.OnStateChanged(new EventArgs());
				}
			}
		}
		/// <summary>
		/// True if the registration was cancelled by the user.
		/// </summary>
		public bool IsCancelled
		{
			get {return this.source.IsCancellationRequested;}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Raises the StateChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnStateChanged(EventArgs e)
		{
			if (this.StateChanged != null)
				this.StateChanged(this, e);
		}
		/// <summary>
		/// Closes the connection.
		/// </summary>
		public void Cancel()
		{
			this.source.Cancel();

			jabberClient.Close();
		}

		/// <summary>
		/// The registered username.
		/// </summary>
		public string RegisteredUserName
		{
			get { return this.registeredUsername; }
		}
		/// <summary>
		/// The registered password.
		/// </summary>
		public string RegisteredPassword
		{
			get { return this.registeredPassword; }
		}
		#endregion


		/// <summary>
		/// Initialize the registrator object.
		/// </summary>
		/// <param name="server"></param>
		/// <param name="useSSL"></param>
		private void initialize(string server, bool useSSL)
		{
			this.server = server;
			this.useSSL = useSSL;

			jabberClient = new JabberClient();

			// Reconnect and keep-alive intervals are in seconds, here 30 each.
			jabberClient.AutoReconnect = 30F;
			jabberClient.AutoStartCompression = true;
			jabberClient.AutoStartTLS = useSSL;
			jabberClient.AutoLogin = false;
			jabberClient.KeepAlive = 30F;
			jabberClient.LocalCertificate = null;
			jabberClient.User = "";
			jabberClient.Password = "";

			jabberClient.OnError += jabberClient_OnError;
			jabberClient.OnInvalidCertificate += jabberClient_OnInvalidCertificate;
			jabberClient.OnAuthenticate += jabberClient_OnAuthenticate;
			jabberClient.OnAuthError += jabberClient_OnAuthError;
			jabberClient.OnConnect += jabberClient_OnConnect;
			jabberClient.OnAuthenticate += jabberClient_OnAuthenticate;
			jabberClient.OnDisconnect += jabberClient_OnDisconnect;
			jabberClient.OnRegistered += jabberClient_OnRegistered;
			jabberClient.OnRegisterInfo += jabberClient_OnRegisterInfo;
			jabberClient.OnLoginRequired += jabberClient_OnLoginRequired;

			jabberClient.OnReadText += jabberClient_OnReadText;
			jabberClient.OnWriteText += jabberClient_OnWriteText;
			
			jabberClient.Server = server;

			// Results are raised through the main UI control so event handlers can update the
			// screen directly.
			this.invokeControl = UIUtils.GetMainInvokeControl();
		}

		/// <summary>
		/// A login is only required while registering, because AutoLogin is off and the user name
		/// is empty; in other states the request is ignored.
		/// </summary>
		void jabberClient_OnLoginRequired(object sender)
		{
			if (this.currentState == States.Registrating)
				this.customRegister();
		}
		/// <summary>
		/// Asks the server for its registration requirements; the reply arrives in
		/// jabberClient_OnGetRegister together with the JID passed as the tracker's data.
		/// </summary>
		private void customRegister()
		{
			RegisterIQ iq = new RegisterIQ(jabberClient.Document);
			Register r = iq.Instruction;
			iq.Type = IQType.get;
			iq.To = this.server;
			r.Username = jabberClient.User;
			jabberClient.Tracker.BeginIQ(iq, new IqCB(this.jabberClient_OnGetRegister), new JID(jabberClient.User, jabberClient.Server, null));
		}

		/// <summary>
		/// Returning false stops the registration when the user closes the dialog without OK; a
		/// reply with no form is accepted unchanged.
		/// </summary>
		private bool jabberClient_OnRegisterInfo(object sender, Register register)
		{
			if (register.Form == null)
				return true;
			XDataForm f = new XDataForm(register.Form);
			DialogResult d = DialogResult.Cancel;
			// Because the event "jabberClient_OnRegisterInfo" is invoked from their thread, we need invoke it from the ui thread.
			UI.Marshaling.SafeInvoke(this.invokeControl, new MethodInvoker(delegate()
			{
				d = f.ShowDialog();
			}));
			if (d != DialogResult.OK)
				return false;

			f.FillInResponse(register.Form);
			return true;
		}
		/// <summary>
		/// Send the registration form with the selected account name and password.
		/// </summary>
		public void SendRegistrationForm()
		{
			jabber.protocol.iq.Register register;
			lock (instanceLock)
			{
				this.State = States.SendingForm;
			}
			// The query is cleared before being refilled, so fields from the server's reply or
			// from an earlier attempt are not sent twice.
			register = registerIQ.Query as jabber.protocol.iq.Register;
			register.RemoveAll();
			
			// On the standard screen the name and password go straight into the register element;
			// otherwise they are read back from the filled data form and may stay null when the
			// form has no such field.
			if (controlJabberXForm.IsStandardLoginScreen)
			{
				register.Username = this.registeredUsername = controlJabberXForm.Username;
				register.Password = this.registeredPassword = controlJabberXForm.Password;
			}
			else
			{
				Data xData = new jabber.protocol.x.Data(register.OwnerDocument);
				this.controlJabberXForm.FillInResponse(xData);
				jabber.protocol.x.Field f = xData.GetField("username");
				if (f != null)
					registeredUsername = f.Val;
				f = xData.GetField("password");
				if (f != null)
					registeredPassword = f.Val;
				register.Form = xData;
			}
			
			jabberClient.Tracker.BeginIQ(registerIQ, new IqCB(this.OnSetRegister), new JID(jabberClient.User, jabberClient.Server, null));
		}
		private void OnSetRegister(object sender, jabber.protocol.client.IQ iq, object data)
		{
			MethodInvoker inv = null;
			TestResult r;
			if (iq.Type == IQType.error)
			{
				// Error code 409 is reported as a taken name and 406 as missing details; any other
				// error code maps to the generic failure.
				if (iq.Error.Code == 409)
					r = TestResult.RegistrationFailed_UserExists;
				else if (iq.Error.Code == 406)
					r = TestResult.RegistrationFailed_MissingInformation;
				else
					r = TestResult.RegistrationFailed;
			}
			else
			{
				r = TestResult.RegistrationSuccesful;
				// The connection is closed only on success; after an error it stays open so the
				// user can change the form and send it again.
				jabberClient.Close();
			}
			if (this.TestCompleted != null)
			{
				UI.Marshaling.SafeInvoke(this.invokeControl, inv ?? (inv = delegate()
				{
					if (this.TestCompleted != null)
						this.TestCompleted(this, new TestResultEventArgs(r, States.SendingForm));
				}));
			}
		}
		private void jabberClient_OnGetRegister(object sender, jabber.protocol.client.IQ iq, object data)
		{
			MethodInvoker inv1 = null, inv2 = null, inv3 = null;

			if (iq == null)
			{
				UI.Marshaling.SafeInvoke(this.invokeControl, inv1 ?? (inv1 = delegate()
				{
					if (this.TestCompleted != null)
						this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, this.currentState));
				}));
				return;
			}
			if (iq.Type == IQType.error)
			{
				UI.Marshaling.SafeInvoke(this.invokeControl, inv2 ?? (inv2 = delegate()
				{
					if (this.TestCompleted != null)
						this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, this.currentState));
				}));
				return;
			}
			if (iq.Type == IQType.result)
			{
				// The check and the change to Iddle happen under one lock, so a second result
				// reply, or a reply that arrives after Cancel or a new TryToConnect has changed
				// the state, is dropped and the form is loaded only once.
				lock (instanceLock)
				{
					if (State != States.Registrating)
						return;
					State = States.Iddle;
				}
				// The data object is the JID that customRegister passed to BeginIQ, so this cast
				// relies on that call being the only source of this callback.
				jabber.JID jid = (jabber.JID)data;
				// The server's reply to the get is reused as the outgoing set: the type, addresses
				// and ID are replaced so the tracker matches the later answer to a fresh request
				// rather than the old one.
				iq.Type = IQType.set;
				iq.From = null;
				iq.To = jid.Server;
				iq.ID = Element.NextID();
				jabber.protocol.iq.Register r = iq.Query as jabber.protocol.iq.Register;
				if (r == null)
					throw new BadProtocolException(iq, "Expected a register response");
				// Servers that send a data form get the username and password written into its
				// fields; servers without one use the plain username and password elements
				// instead.
				Data xData = r["x", URI.XDATA] as Data;
				if (xData != null)
				{
                    jabber.protocol.x.Field f = xData.GetField("username");

					if (f != null)
						f.Val = jid.User;
					f = xData.GetField("password");
					if (f != null)
						f.Val = jabberClient.Password;
				}
				else
				{
					r.Username = jid.User;
					r.Password = jabberClient.Password;
				}

                // Kept so SendRegistrationForm can fill in and send the same stanza once the user
                // has chosen a name.
                this.registerIQ = iq;

				if ( r.Form == null )
				{
                    // An empty instruction text from the server is replaced by the built-in
                    // instructions so the user always sees some guidance on the standard screen.
                    this.invokeCreateStandardLoginControls(r.Instructions == string.Empty ? Jabber_base.StandardLoginFormInstructions : r.Instructions);
				}
				else
                {
					this.invokeLoadJabberRegistrationForm(r.Form, r.GetBobData());
				}

				if (this.TestCompleted != null)
                    UI.Marshaling.SafeInvoke(UIUtils.GetMainInvokeControl(), inv3 ?? (inv3 = delegate()
					{
						if (this.TestCompleted != null)
							this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFormCompleted, States.Registrating));
					}));
			}
		}
		delegate void DelegateLoadJabberRegistrationForm(Data x);
		delegate void DelegateCreateStandardLoginControls(string instructions);
		private void invokeLoadJabberRegistrationForm(Data x, jabber.protocol.iq.BobData[] bobData)
		{
			UI.Marshaling.SafeInvoke(this.controlJabberXForm, new MethodInvoker(delegate()
			{
				this.controlJabberXForm.LoadForm(x, bobData);
			}));
		}
		private void invokeCreateStandardLoginControls(string instructions)
		{
			UI.Marshaling.SafeInvoke(this.controlJabberXForm, new MethodInvoker(delegate()
			{
				this.controlJabberXForm.CreateStandardLoginControls(instructions);
			}));
		}
		
		/// <summary>
		/// A result reply reports success; any other reply type is reported as CanConnect, because
		/// the server was reached even though registration did not succeed.
		/// </summary>
		private void jabberClient_OnRegistered(object sender, jabber.protocol.client.IQ iq)
		{
			MethodInvoker inv1 = null, inv2 = null;

			if (iq.Type == IQType.result)
			{
				if (TestCompleted != null)
				{
					UI.Marshaling.SafeInvoke(this.invokeControl, inv1 ?? (inv1 = delegate()
					{
						if (TestCompleted != null)
							TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationSuccesful, currentState));
						jabberClient.Close();
					}));
				}
			}
			else
			{
				if (TestCompleted != null)
				{
					UI.Marshaling.SafeInvoke(this.invokeControl, inv2 ?? (inv2 = delegate()
					{
						if (TestCompleted != null)
							TestCompleted(this, new TestResultEventArgs(TestResult.CanConnect, currentState));
						jabberClient.Close();
					}));
				}
			}
			jabberClient.Close();
		}
		object instanceLock = new object();

		CancellationTokenSource source = new CancellationTokenSource();
		
		#region Client Methods

		#region Constructors
		/// <summary>
		/// Creates a new JabberRegistrator.
		/// </summary>
		/// <param name="server"></param>
		/// <param name="useSSL"></param>
		/// <param name="controljabberxform"></param>
		public JabberRegistrator(string server, bool useSSL, ControlJabberXForm controljabberxform)
		{
			initialize(server, useSSL);
			this.controlJabberXForm = controljabberxform;
		}
		/// <summary>
		/// Creates a new JabberRegistrator.
		/// </summary>
		/// <param name="server"></param>
		/// <param name="useSSL"></param>
		public JabberRegistrator(string server, bool useSSL)
		{
			initialize(server, useSSL);
		}
		#endregion

		#region Processes
		/// <summary>
		/// Is trying a basic connection test to the server.
		/// </summary>
		public void TryToConnect()
		{
			// Connect runs only when the state changes, so repeated calls while a test is already
			// running do not open a second connection.
			lock (instanceLock)
			{
				if (State != States.Connecting)
				{
					State = States.Connecting;
					jabberClient.Connect();
				}
			}
		}
		/// <summary>
		/// Try to connect to the server to get the registration form.
		/// </summary>
		public void TryToRegister()
		{
			// Same guard as TryToConnect: a second call while already registering does nothing.
			lock (instanceLock)
			{
				if (State != States.Registrating)
				{
					State = States.Registrating;
					jabberClient.Connect();
				}
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// While only testing the connection, a failed login still proves the server answered, so
		/// the connection is closed; while registering, it starts the in-band registration instead.
		/// </summary>
		private void jabberClient_OnAuthError(object sender, XmlElement rp)
		{
			if (currentState == States.Connecting)
			{
				jabberClient.Close();
				return;
			}
			if (currentState == States.Registrating)
			{
				jabberClient.Register(new JID(jabberClient.User, jabberClient.Server, null));
				return;
			}
		}
		/// <summary>
		/// The certificate is accepted only when the SSL policy reports no errors at all.
		/// </summary>
		private bool jabberClient_OnInvalidCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == SslPolicyErrors.None;
		}
		private void jabberClient_OnAuthenticate(object sender)
		{
		}
		/// <summary>
		/// Only a plain connection test reports success here; while registering, the result is
		/// reported later, once the form arrives.
		/// </summary>
		private void jabberClient_OnConnect(object sender, StanzaStream stream)
		{
			MethodInvoker inv = null;
			if (currentState == States.Connecting)
			{
				lock (instanceLock)
				{
					// The field is set directly, so StateChanged is not raised for this change to
					// Iddle.
					this.currentState = States.Iddle;
				}
				if (TestCompleted != null)
				{
					UI.Marshaling.SafeInvoke(this.invokeControl, inv ?? (inv = delegate()
					{
						if (TestCompleted != null)
							TestCompleted(this, new TestResultEventArgs(TestResult.CanConnect, States.Connecting));
					}));
				}
			}
		}
		private void jabberClient_OnDisconnect(object sender)
		{
		}
		/// <summary>
		/// A socket connection failure is reported as a bad host and every other error as a
		/// registration failure, whatever the current state is.
		/// </summary>
		private void jabberClient_OnError(object sender, Exception ex)
		{
			MethodInvoker inv = null;
			if (TestCompleted != null)
			{
				UI.Marshaling.SafeInvoke(this.invokeControl, inv ?? (inv = delegate()
				{
					if ( ex is AsyncSocketConnectionException )
					{
						if (TestCompleted != null)
							TestCompleted(this, new TestResultEventArgs(TestResult.CantConnectBadHost, currentState));
					}
					else
					{
						if (TestCompleted != null)
							TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, currentState));
					}
				}));
			}
			jabberClient.Close();
		}

		/// <summary>
		/// Incoming stanzas are traced with an S: prefix and outgoing ones with C:, only when
		/// verbose XMPP tracing is on.
		/// </summary>
		private void jabberClient_OnReadText(object sender, string txt)
		{
			Trace.WriteLineIf(XMPPTrace.TraceVerbose, string.Format("S: {0}", txt), "XMPP");
		}
		private void jabberClient_OnWriteText(object sender, string txt)
		{
			Trace.WriteLineIf(XMPPTrace.TraceVerbose, string.Format("C: {0}", txt), "XMPP");
		}
      #endregion
		#endregion
		private string registeredUsername;
		private string registeredPassword;
	}
}
