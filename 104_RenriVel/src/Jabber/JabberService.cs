/*
 * Wraps one Jabber service for in-band registration and tracks whether the current account is
 * registered with it. Each constructor immediately sends a register "get" and records the reply in
 * the subscribed flag. GetChildServices asks the DiscoManager for the node's items and rebuilds
 * the child list, sorted by name. Register is a two-step exchange: the reply to a "get" is shown
 * in an XDataForm dialog on the main UI control, and the filled-in query is sent back as a "set".
 * Unregister sends a single "set" with the remove flag. Results are raised as events through the
 * main invoke control. The JID-only constructor leaves discoManager and discoNode null, so Name,
 * Refresh and GetChildServices need one of the disco constructors.
 */
using System;
using System.Collections.Generic;
using jabber.protocol.iq;
using jabber.protocol.client;
using jabber.protocol.x;
using jabber.connection;
using System.Windows.Forms;

using RenriVel.UI;
using jabber.client;
using jabber;
using jabber.protocol;
using RenriVel.UI.Forms;

namespace RenriVel.Jabber
{
    public class JabberService
    {
        /// <summary>
        /// Set only by the disco constructors; when present it is also the source of the JID.
        /// </summary>
        private DiscoNode discoNode;
        private DiscoManager discoManager;
        private JabberClient jabberClient;
        private JID jid;
        /// <summary>
        /// Becomes true when the server reports an existing registration or a registration
        /// succeeds, and false only after a successful unregister.
        /// </summary>
        private bool subscribed;
        private JabberService parentService;
        private List<JabberService> childServices;
        /// <summary>
        /// Guards the clear-and-rebuild of childServices in childServices_Received.
        /// </summary>
        private readonly object childServicesLocker = new object();
        /// <summary>
        /// Chooses where the JID property reads from: the disco node when true, the stored jid when
        /// false.
        /// </summary>
        private bool useDiscoNode;

        public DiscoNode DiscoNode
        {
            get { return discoNode; }
        }

        public JID JID
        {
            get
            {
                if (useDiscoNode)
                {
                    // A disco node that is not a JIDNode makes this cast throw
                    // InvalidCastException.
                    return ((JIDNode)discoNode).JID;
                }
                return jid;
            }
        }

        public string Name
        {
            get { return discoNode.Name; }
        }

        public bool Subscribed
        {
            get { return subscribed; }
        }

        public JabberService ParentService
        {
            get { return parentService; }
        }

        public List<JabberService> ChildServices
        {
            // Returns a new list, so callers can change it without touching the internal one.
            get { return new List<JabberService>(childServices); }
        }

        /// <summary>
        /// Raised only after a reply to the "set" built by Register; no reply means no event.
        /// </summary>
        public event EventHandler RegistrationFinished;
        public event EventHandler UnregistrationFinished;
        public event EventHandler ChildServicesRetrieved;

        /// <summary>
        /// Used without service discovery, so JID returns the jid given here and the disco members
        /// stay null.
        /// </summary>
        public JabberService(JabberClient jabberclient, JID jid)
        {
            useDiscoNode = false;
            this.jid = jid;
            parentService = null;
            this.jabberClient = jabberclient;
            childServices = new List<JabberService>();
            // Asynchronous, so Subscribed reads false until the reply is handled.
            getRegistrationInfo(jid);
        }

        public JabberService(JabberClient jabberclient, DiscoManager discoManager, DiscoNode discoNode)
        {
            initialize(jabberclient, discoManager, discoNode);
            parentService = null;
            getRegistrationInfo(((JIDNode)discoNode).JID);
        }

        /// <summary>
        /// Shared setup for both disco constructors; it leaves parentService to the caller.
        /// </summary>
        private void initialize(JabberClient jabberclient, DiscoManager discoManager, DiscoNode discoNode)
        {
            useDiscoNode = true;
            this.jabberClient = jabberclient;
            this.discoManager = discoManager;
            this.discoNode = discoNode;
            childServices = new List<JabberService>();
        }

        public JabberService(JabberClient jabberclient, DiscoManager discoManager, DiscoNode discoNode, JabberService parentService)
        {
            initialize(jabberclient, discoManager, discoNode);
            this.parentService = parentService;
            getRegistrationInfo(((JIDNode)discoNode).JID);
        }

        /// <summary>
        /// Both steps are asynchronous, and their replies may arrive in either order.
        /// </summary>
        public void Refresh()
        {
            getRegistrationInfo(((JIDNode)discoNode).JID);
            GetChildServices();
        }

        /// <summary>
        /// Addresses a register query of type get to the given JID; the Tracker passes the reply to
        /// jabberClient_OnGetRegisterInfo.
        /// </summary>
        private void getRegistrationInfo(JID to)
        {
            RegisterIQ iq = new RegisterIQ(jabberClient.Document);
            iq.Type = IQType.get;
            iq.From = jabberClient.JID;
            iq.To = to;
            jabberClient.Tracker.BeginIQ(iq, new IqCB(jabberClient_OnGetRegisterInfo), null);
        }

        private void jabberClient_OnGetRegisterInfo(object sender, jabber.protocol.client.IQ iq, object data)
        {
            // An error reply leaves subscribed as it was.
            if (iq.Type == IQType.error)
            {
                return;
            }

            Register r = iq.Query as Register;
            if (r == null)
            {
                throw new BadProtocolException(iq, "Expected a register response");
            }

            // Only ever sets the flag; a reply that is not Registered does not clear an earlier
            // true.
            if (r.Registered)
            {
                subscribed = true;
            }
        }

        public void GetChildServices()
        {
            // The node handed back to childServices_Received is the one whose Children are read.
            discoManager.BeginGetItems(discoNode, new DiscoNodeHandler(childServices_Received), null);
        }

        private void childServices_Received(DiscoManager sender, DiscoNode node, object state)
        {
            // Keeps the clear and the following adds together, so two replies cannot mix their
            // children in one list.
            lock (childServicesLocker)
            {
                childServices.Clear();
                foreach (DiscoNode jiNode in node.Children)
                {
                    // Each child uses the three-argument constructor, so its ParentService is null
                    // and it sends its own registration query.
                    JabberService service = new JabberService(jabberClient, discoManager, jiNode);
                    childServices.Add(service);
                    // Orders by Name with String.Compare; for example, children named "Weather"
                    // then "News" end up as "News", "Weather".
                    childServices.Sort(delegate(JabberService a, JabberService b)
                    {
                        return String.Compare(a.Name, b.Name);
                    });
                }
            }

            // Checked here to skip the marshaling when no one listens, and again inside because a
            // handler may detach before the delegate runs.
            if (ChildServicesRetrieved != null)
            {
                RenriVel.UI.UIUtils.GetMainInvokeControl().SafeBeginInvoke(
                    (MethodInvoker)delegate
                    {
                        if (ChildServicesRetrieved != null)
                        {
                            ChildServicesRetrieved(this, EventArgs.Empty);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// The state object is the user's bare JID, built from User and Server with no resource,
        /// and it reaches jabberClient_OnGetRegister as data.
        /// </summary>
        public void Register()
        {
            RegisterIQ iq = new RegisterIQ(jabberClient.Document);
            Register register = iq.Instruction;
            
            // A get first, to learn which fields the service wants; the set is sent later from the
            // callback.
            iq.Type = IQType.get;
            iq.To = JID;
            iq.From = jabberClient.JID;
            jabberClient.Tracker.BeginIQ(iq, new IqCB(jabberClient_OnGetRegister), new JID(jabberClient.User, jabberClient.Server, null));
        }

        /// <summary>
        /// No dialog: one set carrying the remove flag goes straight to the service, and
        /// OnSetUnregister handles the reply.
        /// </summary>
        public void Unregister()
        {
            RegisterIQ iq = new RegisterIQ(jabberClient.Document);
            Register r = iq.Instruction;
            r.Remove = true;

            iq.Type = IQType.set;
            iq.To = JID;
            iq.From = jabberClient.JID;
            jabberClient.Tracker.BeginIQ(iq, new IqCB(OnSetUnregister), new JID(jabberClient.User, jabberClient.Server, null));
        }

        private void jabberClient_OnGetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            // Returns with no event for a null reply, as it does for an error reply below.
            if (iq == null)
            {
                return;
            }

            // Declared outside the delegate so the dialog's answer can be checked after SafeInvoke
            // when deciding whether to send.
            DialogResult result = DialogResult.None;

            if (iq.Type == IQType.error)
            {
                return;
            }

            if (iq.Type == IQType.result)
            {
                JID jid = (JID)data;

                // The received reply is reused as the outgoing request: it becomes a set addressed
                // to this service and carries the server's register query back with the user's
                // answers.
                iq.Type = IQType.set;
                iq.From = jabberClient.JID;
                iq.To = JID;
                iq.Handled = true;

                Register r = iq.Query as Register;
                if (r == null)
                {
                    throw new BadProtocolException(iq, "Expected a register response");
                }

                // The dialog is built and shown through the main invoke control instead of on the
                // IQ callback.
                RenriVel.UI.UIUtils.GetMainInvokeControl().SafeInvoke(
                    (MethodInvoker)delegate
                    {
                        // Collects the requested legacy field names in a fixed order for the form
                        // used when no data form is present; for example, username and password
                        // requested give ["username", "password"].
                        List<string> fields = new List<string>();
                        if (r.IsUsernameRequested)
                            fields.Add("username");
                        if (r.IsNickRequested)
                            fields.Add("nick");
                        if (r.IsPasswordRequested)
                            fields.Add("password");
                        if (r.IsNameRequested)
                            fields.Add("name");
                        if (r.IsFirstNameRequested)
                            fields.Add("first");
                        if (r.IsLastNameRequested)
                            fields.Add("last");
                        if (r.IsEmailRequested)
                            fields.Add("email");
                        if (r.IsAddressRequested)
                            fields.Add("address");
                        if (r.IsCityRequested)
                            fields.Add("city");
                        if (r.IsStateRequested)
                            fields.Add("state");
                        if (r.IsZipRequested)
                            fields.Add("zip");
                        if (r.IsPhoneRequested)
                            fields.Add("phone");
                        if (r.IsURLRequested)
                            fields.Add("url");
                        if (r.IsDateRequested)
                            fields.Add("date");
                        if (r.IsMiscRequested)
                            fields.Add("misc");
                        if (r.IsTextRequested)
                            fields.Add("text");
                        if (r.IsKeyRequested)
                            fields.Add("key");

                        XDataForm f;
                        // A data form from the service takes precedence over the legacy field
                        // list.
                        if (r.Form == null)
                        {
                            f = new XDataForm(r.Instructions, fields);
                        }
                        else
                        {
                            f = new XDataForm(r.Form);
                        }
                        result = f.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            // Legacy path: each requested field is copied from the dialog back
                            // into the query.
                            if (r.Form == null)
                            {
                                if (r.IsUsernameRequested)
                                    r.Username = f.Username;
                                if (r.IsNickRequested)
                                    r.Nick = f.Nick;
                                if (r.IsPasswordRequested)
                                    r.Password = f.Password;
                                if (r.IsNameRequested)
                                    r.JName = (String)f.Name;
                                if (r.IsFirstNameRequested)
                                    r.First = f.FirstName;
                                if (r.IsLastNameRequested)
                                    r.Last = f.LastName;
                                if (r.IsEmailRequested)
                                    r.Email = f.Email;
                                if (r.IsAddressRequested)
                                    r.Address = f.Address;
                                if (r.IsCityRequested)
                                    r.City = f.City;
                                if (r.IsStateRequested)
                                    r.State = f.State;
                                if (r.IsZipRequested)
                                    r.Zip = f.Zip;
                                if (r.IsPhoneRequested)
                                    r.Phone = f.Phone;
                                if (r.IsURLRequested)
                                    r.Url = f.Url;
                                if (r.IsDateRequested)
                                    r.Date = f.Date;
                                if (r.IsMiscRequested)
                                    r.Misc = f.Misc;
                                if (r.IsTextRequested)
                                    r.Text = f.UserText;
                                if (r.IsKeyRequested)
                                    r.Key = f.Key;
                            }
                            else
                            {
                                // Data-form path: the answers go into r.Form; username and
                                // password fields, if present in the form, are also copied into
                                // the legacy elements of the query.
                                f.FillInResponse(r.Form);
                                Data form = r["x", "jabber:x:data"] as Data;
                                if (form != null)
                                {
                                    Field user = form.GetField("username");
                                    if (user != null)
                                    {
                                        r.Username = user.Val;
                                    }
                                    user = form.GetField("password");
                                    if (user != null)
                                    {
                                        r.Password = user.Val;
                                    }
                                }
                                // Marks the form as a submission before it is sent.
                                r.Form.Type = XDataType.submit;
                            }
                            f.Dispose();
                        }
                    }
                );

                // Cancelling the dialog sends nothing and raises no event.
                if (result == DialogResult.OK)
                {
                    jabberClient.Tracker.BeginIQ(iq, new IqCB(OnSetRegister),jabberClient.JID);
                }
            }            
        }

        /// <summary>
        /// All the work here, including setting subscribed, happens only when a
        /// RegistrationFinished handler is attached.
        /// </summary>
        private void OnSetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (RegistrationFinished != null)
            {
                RegistrationResult res;

                if (iq.Error == null)
                {
                    res = RegistrationResult.Success;
                    subscribed = true;
                }
                else
                {
                    // Maps the error code to a RegistrationResult.
                    res = transformErrorCodeToRegistrationResult(iq.Error.Code);
                }

                if (RegistrationFinished != null)
                {
                    RenriVel.UI.UIUtils.GetMainInvokeControl().SafeInvoke(
                        (MethodInvoker)delegate
                        {
                            if (RegistrationFinished != null)
                                RegistrationFinished(this, new RegistrationResultEventArgs(res));
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Maps the numeric error code of a failed request to a result; for example, 409 gives
        /// UsernameConflict, and any code not listed, such as 500, gives UnknownError.
        /// </summary>
        private RegistrationResult transformErrorCodeToRegistrationResult(int code)
        {
            switch (code)
            {
                case (400):
                    return RegistrationResult.BadRequest;
                case (401):
                    return RegistrationResult.Forbidden;
                case (405):
                    return RegistrationResult.NotAllowed;
                case (406):
                    return RegistrationResult.SomeRequiredInformationNotProvided;
                case (407):
                    return RegistrationResult.RegistrationRequired;
                case (409):
                    return RegistrationResult.UsernameConflict;
                default:
                    return RegistrationResult.UnknownError;
            }
        }

        /// <summary>
        /// Same pattern as OnSetRegister, but a success clears subscribed, and nothing is done when
        /// no UnregistrationFinished handler is attached.
        /// </summary>
        private void OnSetUnregister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (UnregistrationFinished != null)
            {
                RegistrationResult res;

                if (iq.Error == null)
                {
                    res = RegistrationResult.Success;
                    subscribed = false;
                }
                else
                {
                    res = transformErrorCodeToRegistrationResult(iq.Error.Code);
                }

                if (UnregistrationFinished != null)
                {
                    RenriVel.UI.UIUtils.GetMainInvokeControl().SafeInvoke(
                        (MethodInvoker)delegate
                        {
                            if (UnregistrationFinished != null)
                                UnregistrationFinished(this, new RegistrationResultEventArgs(res));
                        }
                    );
                }
            }
        }

    }
}
