/*
 * Tests whether an XMPP server is reachable, or registers a new account on it, through one
 * JabberClient and a small state machine. The constructor wires client callbacks; TryToConnect or
 * TryToRegister sets State and connects, and every later callback checks the current state to
 * decide what to do. Registration takes two round trips. The server's register form is fetched and
 * shown through IXDataUI2. A RegistrationFormCompleted result is reported, and
 * SendRegistrationForm then posts the filled-in data. Each outcome is raised as TestCompleted
 * through controller.SafeInvoke, and instanceLock guards the state changes made from public calls
 * and client callbacks.
 */
using System;
using System.Threading;
using System.Xml;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.iq;
using jabber.protocol.x;
using jabber.protocol.client;

namespace RenriVel.Protocols.Jabber
{
    public class JabberRegistrator
    {
        /// <summary>
        /// Payload of TestCompleted: the outcome plus a state value. Some senders pass the state
        /// current when they fire, others a fixed phase such as Connecting or SendingForm.
        /// </summary>
        public class TestResultEventArgs : EventArgs
        {
            TestResult result;
            States task;

            public TestResult Result
            {
                get { return this.result; }
            }

            public States Task
            {
                get { return this.task; }
            }

            public TestResultEventArgs(TestResult result, States task)
            {
                this.result = result;
                this.task = task;
            }
        }

        #region Public enums
        /// <summary>
        /// Iddle is both the starting state and the state restored after a connect check succeeds
        /// or a register form has been received, so TryToConnect and TryToRegister can run again.
        /// </summary>
        public enum States
        {
            Iddle,
            Connecting,
            Registrating,
            SendingForm
        }

        public enum TestResult
        {
            CanConnect,
            CantConnect,
            CantConnectBadHost,
            RegistrationFormCompleted,
            RegistrationSuccesful,
            RegistrationFailed,
            RegistrationFailed_UserExists,
            RegistrationFailed_NotSupported,
            RegistrationFailed_MissingInformation
        }
        #endregion

        /// <summary>
        /// Used only to answer IsCancelled; Cancel flips it, and nothing else in this class reads
        /// the token.
        /// </summary>
        System.Threading.CancellationTokenSource source = new CancellationTokenSource();
        JabberClient jabberClient = null;
        string server = null;
        States currentState = States.Iddle;
        /// <summary>
        /// The register IQ built from the server's form reply, kept so SendRegistrationForm can
        /// refill and resend it; it is null until jabberClient_OnGetRegister has handled a result.
        /// </summary>
        jabber.protocol.client.IQ registerIQ = null;
        IXDataUI2 xDataUI2 = null;
        IJabberInteractionController controller = null;
        /// <summary>
        /// Captured when the form is sent and exposed through RegisteredUserName and
        /// RegisteredPassword; they stay null if the form carried no username or password field.
        /// </summary>
        string registeredUsername = null;
        string registeredPassword = null;

        public event EventHandler TestCompleted = null;
        public event EventHandler StateChanged = null;

        /// <summary>
        /// The setter raises StateChanged only on a real change, so setting the same value twice
        /// fires once.
        /// </summary>
        public States State
        {
            get { return this.currentState; }
            set
            {
                if (this.currentState != value)
                {
                    this.currentState = value;
                    OnStateChanged(new EventArgs());
                }
            }
        }

        public Boolean IsCancelled
        {
            get { return this.source.IsCancellationRequested; }
        }

        protected virtual void OnStateChanged(EventArgs e)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, e);
            }
        }

        /// <summary>
        /// Closes the connection as well as flagging cancellation, so pending IQ callbacks may
        /// still arrive afterwards.
        /// </summary>
        public void Cancel()
        {
            this.source.Cancel();
            this.jabberClient.Close();
        }

        public String RegisteredUserName
        {
            get { return this.registeredUsername; }
        }

        public String RegisteredPassword
        {
            get { return this.registeredPassword; }
        }

        #region Private delegates
        delegate void DelegateCreateStandardLoginControls(String instructions);
        delegate void DelegateLoadJabberRegistrationForm(Data x);        
        #endregion

        /// <summary>
        /// Called once from the constructor. With AutoLogin off and an empty user and password, the
        /// client connects without signing in, and OnLoginRequired becomes the hook where
        /// registration starts.
        /// </summary>
        private void initialize(String server, bool useSSL)
        {
            this.server = server;

            this.jabberClient = new JabberClient();
            this.jabberClient.AutoReconnect = 30;
            this.jabberClient.AutoStartCompression = true;
            this.jabberClient.AutoStartTLS = useSSL;
            this.jabberClient.AutoLogin = false;
            this.jabberClient.KeepAlive = 30;
            this.jabberClient.LocalCertificate = null;
            this.jabberClient.User = "";
            this.jabberClient.Password = "";
            this.jabberClient.OnError += new bedrock.ExceptionHandler(jabberClient_OnError);
            this.jabberClient.OnInvalidCertificate += new RemoteCertificateValidationCallback(jabberClient_OnInvalidCertificate);
            this.jabberClient.OnAuthenticate += new bedrock.ObjectHandler(jabberClient_OnAuthenticate);
            this.jabberClient.OnAuthError += new jabber.protocol.ProtocolHandler(jabberClient_OnAuthError);
            this.jabberClient.OnConnect += new StanzaStreamHandler(jabberClient_OnConnect);
            this.jabberClient.OnAuthenticate += new bedrock.ObjectHandler(jabberClient_OnAuthenticate);
            this.jabberClient.OnDisconnect += new bedrock.ObjectHandler(jabberClient_OnDisconnect);
            this.jabberClient.OnRegistered += new IQHandler(jabberClient_OnRegistered);
            this.jabberClient.OnRegisterInfo += new RegisterInfoHandler(jabberClient_OnRegisterInfo);
            this.jabberClient.OnLoginRequired += new bedrock.ObjectHandler(jabberClient_OnLoginRequired);
            this.jabberClient.OnReadText += new bedrock.TextHandler(jabberClient_OnReadText);
            this.jabberClient.OnWriteText += new bedrock.TextHandler(jabberClient_OnWriteText);
            this.jabberClient.Server = server;
        }

        /// <summary>
        /// In Connecting state this does nothing, since OnConnect alone decides the connect test.
        /// </summary>
        void jabberClient_OnLoginRequired(object sender)
        {
            if (this.currentState == States.Registrating)
            {
                customRegister();
            }
        }

        private object instanceLock = new object();

        /// <summary>
        /// Sends an IQ get to the server to ask for its registration fields. The JID passed as
        /// state is read back as the data argument in jabberClient_OnGetRegister, where its User
        /// and Server become the reply's target and username.
        /// </summary>
        void customRegister()
        {
            RegisterIQ riq = new RegisterIQ(this.jabberClient.Document);
            jabber.protocol.iq.Register register = riq.Instruction;
            riq.Type = IQType.get;
            riq.To = this.server;
            register.Username = this.jabberClient.User;
            jabberClient.Tracker.BeginIQ(riq, new IqCB(jabberClient_OnGetRegister), new JID(this.jabberClient.User, this.jabberClient.Server, null));
        }

        /// <summary>
        /// Returning true with no data form lets the library continue with plain username/password.
        /// Otherwise the controller's form UI decides, and its GetData result is returned.
        /// </summary>
        bool jabberClient_OnRegisterInfo(object sender, jabber.protocol.iq.Register register)
        {
            if (register.Form == null)
            {
                return true;
            }
            else
            {
                return controller.CreateXDataUI(register).GetData();
            }
        }

        public JabberRegistrator(String server, bool useSSL, IJabberInteractionController controller, IXDataUI2 xDataUI2)
        {
            this.initialize(server, useSSL);
            this.controller = controller;
            this.xDataUI2 = xDataUI2;
        }

        /// <summary>
        /// Precondition: call only after a RegistrationFormCompleted result, because it reuses
        /// registerIQ, which is set only then.
        /// </summary>
        public void SendRegistrationForm()
        {
            lock (this.instanceLock)
            {
                this.State = States.SendingForm;
            }

            jabber.protocol.iq.Register register = this.registerIQ.Query as jabber.protocol.iq.Register;
            // Drops the prefilled fields and form left from the server's reply before the user's
            // answers are added, so old values cannot mix with new ones.
            register.RemoveAll();

            // The standard login screen maps straight to the plain username and password elements.
            // A custom form is copied into a new data form, and its username and password fields
            // are remembered if present.
            if (this.xDataUI2.IsStandardLoginScreen)
            {
                this.registeredUsername = register.Username = this.xDataUI2.Username;
                this.registeredPassword = register.Password = this.xDataUI2.Password;
            }
            else
            {
                Data x = new Data(register.OwnerDocument);
                this.xDataUI2.FillInResponse(x);

                Field f = x.GetField("username");
                if (f != null)
                {
                    this.registeredUsername = f.Val;
                }

                f = x.GetField("password");
                if (f != null)
                {
                    this.registeredPassword = f.Val;
                }

                register.Form = x;
            }

            // The reply goes to OnSetRegister; registerIQ still carries the set type, server
            // target and fresh ID given in jabberClient_OnGetRegister.
            jabberClient.Tracker.BeginIQ(this.registerIQ, new IqCB(this.OnSetRegister), new JID(this.jabberClient.User, this.jabberClient.Server, null));
        }

        /// <summary>
        /// Maps the server's answer to the submitted form. Under the XMPP error codes, 409 is a
        /// conflict, so the user exists, and 406 means required data is missing. Only success
        /// closes the client.
        /// </summary>
        void OnSetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            TestResult result;
            if (iq.Type == IQType.error)
            {
                if(iq.Error.Code == 409)
                {
                    result = TestResult.RegistrationFailed_UserExists;
                }
                else if(iq.Error.Code == 406)
                {
                    result = TestResult.RegistrationFailed_MissingInformation;
                }
                else
                {
                    result = TestResult.RegistrationFailed;
                }
            }
            else
            {
                result = TestResult.RegistrationSuccesful;
                this.jabberClient.Close();
            }
            // The handler check is repeated inside the lambda because subscribers may detach
            // before the marshalled call runs.
            if (this.TestCompleted != null)
            {
                this.controller.SafeInvoke(() =>
                {
                    if (this.TestCompleted != null)
                    {
                        this.TestCompleted(this, new TestResultEventArgs(result, States.SendingForm));
                    }
                });
            }
        }

        /// <summary>
        /// Handles the reply to customRegister. A null or error reply reports RegistrationFailed,
        /// while a result becomes the IQ set that SendRegistrationForm later sends.
        /// </summary>
        void jabberClient_OnGetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq == null)
            {
                this.controller.SafeInvoke(() =>
                {
                    if (this.TestCompleted != null)
                    {
                        this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, this.currentState));
                    }
                });
                return;
            }

            if (iq.Type == IQType.error)
            {                
                this.controller.SafeInvoke(() =>
                {
                    if (this.TestCompleted != null)
                    {
                        this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, this.currentState));
                    }
                });
                return;
            }            

            if (iq.Type == IQType.result)
            {
                lock (this.instanceLock)
                {
                    // Only the first result during Registrating is processed; resetting to Iddle
                    // under the lock makes any later or stray reply return here.
                    if (this.State != States.Registrating)
                    {
                        return;
                    }
                    this.State = States.Iddle;
                }

                //form login data
                JID blah = (JID)data;

                //send login data
                iq.Type = IQType.set;
                // The reply is reused as the outgoing request. From is cleared, the target is the
                // server, and a new ID keeps the tracker from matching it to the finished
                // exchange.
                iq.From = null;
                iq.To = blah.Server;
                iq.ID = Element.NextID();

                //fill in login data in Register request
                jabber.protocol.iq.Register register = iq.Query as jabber.protocol.iq.Register;
                if (register == null)
                {
                    throw new BadProtocolException(iq, "Expected a register response");
                }

                // The form is looked up as a child element named x in the jabber:x:data namespace;
                // if it exists only its username and password fields are prefilled, otherwise the
                // plain elements are set.
                Data oldFormData = register["x", "jabber:x:data"] as Data;

                if (oldFormData != null)
                {
                    Field field = oldFormData.GetField("username");
                    if (field != null)
                    {
                        field.Val = blah.User;
                    }
                    field = oldFormData.GetField("password");
                    if (field != null)
                    {
                        field.Val = this.jabberClient.Password;
                    }                                       
                }
                else
                {
                    register.Username= blah.User;
                    register.Password = this.jabberClient.Password;
                }
                
                this.registerIQ = iq;

                if (register.Form == null)
                {
                    // An empty Instructions string is replaced by the resource's default text, so
                    // the standard login screen always shows some instructions.
                    this.invokeCreateStandardLoginControls(register.Instructions == String.Empty ? Resources.Jabber_base.StandardLoginFormInstructions : register.Instructions);
                }
                else
                {
                    this.invokeLoadJabberRegistrationForm(register.Form, register.GetBobData());
                }

                // RegistrationFormCompleted tells the caller the UI is loaded and
                // SendRegistrationForm may now be called.
                if (this.TestCompleted != null)
                {
                    this.controller.SafeInvoke(() =>
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFormCompleted, States.Registrating));
                        }
                    });
                }
            }
        }

        void invokeLoadJabberRegistrationForm(Data x, BobData[] bobData)
        {     
            this.xDataUI2.LoadForm(x, bobData);
        }

        void invokeCreateStandardLoginControls(String instructions)
        {
            this.xDataUI2.CreateStandardLoginControls(instructions);
        }

        /// <summary>
        /// Library callback for registration started from jabberClient_OnAuthError. A result
        /// reports success and anything else reports CanConnect. The client is closed here and
        /// again in the marshalled lambda when a handler exists.
        /// </summary>
        void jabberClient_OnRegistered(object sender, jabber.protocol.client.IQ iq)
        {
            if (iq.Type == IQType.result)
            {
                if (this.TestCompleted != null)
                {
                    this.controller.SafeInvoke(() =>
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationSuccesful, this.currentState));
                        }
                        this.jabberClient.Close();
                    });
                }
            }
            else
            {
                if (this.TestCompleted != null)
                {
                    this.controller.SafeInvoke(() =>
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.CanConnect, this.currentState));
                        }
                        this.jabberClient.Close();
                    });
                }
            }
            this.jabberClient.Close();
        }

        /// <summary>
        /// The lock makes the state check and Connect one step, so a second call while connecting
        /// does not open a second connection.
        /// </summary>
        public void TryToConnect()
        {
            lock (this.instanceLock)
            {
                if (this.State != States.Connecting)
                {
                    this.State = States.Connecting;
                    this.jabberClient.Connect();
                }
            }           
        }

        /// <summary>
        /// Same pattern as TryToConnect; jabberClient_OnLoginRequired then sees Registrating and
        /// starts customRegister.
        /// </summary>
        public void TryToRegister()
        {
            lock (this.instanceLock)
            {
                if (this.State != States.Registrating)
                {
                    this.State = States.Registrating;
                    this.jabberClient.Connect();
                }
            }            
        }

        /// <summary>
        /// Auth failure ends a connect test, but during registration it is routed into the
        /// library's Register call for the current user and server.
        /// </summary>
        void jabberClient_OnAuthError(object sender, System.Xml.XmlElement rp)
        {
            if (this.currentState == States.Connecting)
            {
                this.jabberClient.Close();
            }
            else
            {
                if (this.currentState == States.Registrating)
                {
                    this.jabberClient.Register(new JID(this.jabberClient.User, this.jabberClient.Server, null));
                }
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the TLS check found no policy errors at all.
        /// </summary>
        bool jabberClient_OnInvalidCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        void jabberClient_OnAuthenticate(object sender)
        {
        }

        /// <summary>
        /// A connect test succeeds as soon as the stream opens; in any other state this callback
        /// does nothing.
        /// </summary>
        void jabberClient_OnConnect(object sender, jabber.connection.StanzaStream stream)
        {
            if (this.currentState == States.Connecting)
            {
                lock (this.instanceLock)
                {
                    // The field is set directly rather than through State, so StateChanged is not
                    // raised for this change.
                    this.currentState = States.Iddle;
                }

                if (this.TestCompleted != null)
                {
                    this.controller.SafeInvoke(() =>
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.CanConnect, States.Connecting));
                        }
                    });
                }
            }
        }

        void jabberClient_OnDisconnect(object sender)
        {
        }

        /// <summary>
        /// A socket connection failure is reported as a bad host, and any other error as
        /// RegistrationFailed, with the current state attached. The client is then closed.
        /// </summary>
        void jabberClient_OnError(object sender, Exception ex)
        {
            if (this.TestCompleted != null)
            {
                this.controller.SafeInvoke(() =>
                {
                    if (ex is bedrock.net.AsyncSocketConnectionException)
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.CantConnectBadHost, this.currentState));
                        }
                    }
                    else
                    {
                        if (this.TestCompleted != null)
                        {
                            this.TestCompleted(this, new TestResultEventArgs(TestResult.RegistrationFailed, this.currentState));
                        }
                    }
                });
            }
            this.jabberClient.Close();
        }

        /// <summary>
        /// Raw traffic is traced under the XMPP category only when the controller's verbose flag is
        /// on; S marks server input and C client output.
        /// </summary>
        void jabberClient_OnReadText(object sender, string txt)
        {
            System.Diagnostics.Trace.WriteLineIf(this.controller.XMPPTraceVerbose, String.Format("S: {0}", txt), "XMPP");
        }

        void jabberClient_OnWriteText(object sender, string txt)
        {
            System.Diagnostics.Trace.WriteLineIf(this.controller.XMPPTraceVerbose, String.Format("C: {0}", txt), "XMPP");
        }
    }
}
