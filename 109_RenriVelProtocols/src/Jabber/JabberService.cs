/*
 * Represents one XMPP service entity, such as a disco node, for an account that is already logged
 * in through a JabberManager. Construction at once asks the entity for its registration info, and
 * Subscribed turns true if the reply shows an existing registration. GetChildServices fetches
 * disco items and rebuilds a sorted child list under childServicesLocker. Register fetches the
 * entity's form, lets the account's controller fill it, and sends it; Unregister sends a remove
 * request. Results are raised as events on the controller's thread.
 */
using System;
using System.Collections.Generic;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol;
using jabber.protocol.iq;
using jabber.protocol.x;
using jabber.protocol.client;

namespace RenriVel.Protocols.Jabber
{
    public class JabberService
    {
        //threads
        readonly Object childServicesLocker = new Object();

        //managers
        readonly JabberManager jabberManager;
        /// <summary>
        /// Stays null when built from a bare JID, so GetChildServices needs the disco-node
        /// constructor.
        /// </summary>
        readonly DiscoManager discoManager;

        //data
        readonly DiscoNode discoNode;
        readonly JID jid;
        /// <summary>
        /// Set by registration-info and register replies, and cleared only by a successful
        /// unregister.
        /// </summary>
        bool subscribed;
        List<JabberService> childServices;

        public DiscoNode DiscoNode
        {
            get { return this.discoNode; }
        }

        public JID JID
        {
            get { return this.jid; }
        }

        /// <summary>
        /// Null when the service was built from a bare JID with no disco node.
        /// </summary>
        public string Name
        {
            get
            {
                if (discoNode != null)
                {
                    return this.discoNode.Name;
                }
                return null;
            }
        }

        public bool Subscribed
        {
            get { return this.subscribed; }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate while
        /// childServices_Received rebuilds the list.
        /// </summary>
        public List<JabberService> ChildServices
        {
            get
            {
                lock(this.childServicesLocker)
                {
                    return new List<JabberService>(this.childServices);
                }
            }
        }

        public event EventHandler RegistrationFinished;
        public event EventHandler UnregistrationFinished;
        public event EventHandler ChildServicesRetrieved;

        /// <summary>
        /// Used for a known JID with no disco data; the registration query starts before the
        /// constructor returns.
        /// </summary>
        public JabberService(JabberManager jabberManager, JID jid)
        {
            this.jid = jid;
            this.jabberManager = jabberManager;
            this.childServices = new List<JabberService>();
            this.getRegistrationInfo(this.jid);
        }

        public JabberService(JabberManager jabberManager, DiscoManager discoManager, DiscoNode discoNode)
        {
            this.jid = discoNode.JID;
            this.jabberManager = jabberManager;
            this.discoManager = discoManager;
            this.discoNode = discoNode;
            this.childServices = new List<JabberService>();
            this.getRegistrationInfo(this.jid);
        }

        /// <summary>
        /// Re-queries registration and children; Subscribed is not reset first, so a reply without
        /// Registered leaves an earlier true unchanged.
        /// </summary>
        public void Refresh()
        {
            this.getRegistrationInfo(this.jid);
            this.GetChildServices();
        }

        void getRegistrationInfo(JID to)
        {
            RegisterIQ riq = new RegisterIQ(this.jabberManager.JabberClient.Document);
            riq.Type = IQType.get;
            riq.From = this.jabberManager.JabberClient.JID;
            riq.To = to;
            this.jabberManager.JabberClient.Tracker.BeginIQ(riq, new IqCB(this.jabberClient_OnGetRegisterInfo), null);
        }

        /// <summary>
        /// Error replies are ignored, so Subscribed keeps its previous value when the entity does
        /// not support registration.
        /// </summary>
        void jabberClient_OnGetRegisterInfo(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq.Type != IQType.error)
            {
                jabber.protocol.iq.Register register = iq.Query as jabber.protocol.iq.Register;
                if (register == null)
                {
                    throw new BadProtocolException(iq, "Expected a register response");
                }

                if (register.Registered)
                {
                    this.subscribed = true;
                }
            }
        }

        public void GetChildServices()
        {
            discoManager.BeginGetItems(discoNode, new DiscoNodeHandler(childServices_Received), null);
        }

        /// <summary>
        /// Clears and refills the list inside one lock, sorting by Name after each add;
        /// String.Compare orders a null Name before any text. The event is raised through
        /// SafeBeginInvoke, so this callback does not wait for handlers.
        /// </summary>
        void childServices_Received(DiscoManager sender, DiscoNode node, Object state)
        {
            lock (this.childServicesLocker)
            {
                this.childServices.Clear();

                foreach (DiscoNode childDiscoNode in node.Children)
                {
                    JabberService child = new JabberService(jabberManager, discoManager, childDiscoNode);
                    this.childServices.Add(child);
                    this.childServices.Sort(delegate(JabberService a, JabberService b) { return String.Compare(a.Name, b.Name); });
                }
            }

            if (this.ChildServicesRetrieved != null)
            {
                jabberManager.JabberController.SafeBeginInvoke(() =>
                {
                    if (this.ChildServicesRetrieved != null)
                    {
                        this.ChildServicesRetrieved(this, EventArgs.Empty);
                    }
                });
            }
        }
        
        /// <summary>
        /// First step of registering: an IQ get for the entity's fields, answered in
        /// jabberClient_OnGetRegister.
        /// </summary>
        public void Register()
        {
            RegisterIQ riq = new RegisterIQ(this.jabberManager.JabberClient.Document);
            jabber.protocol.iq.Register register = riq.Instruction;
            riq.Type = IQType.get;
            riq.To = this.JID;
            riq.From = this.jabberManager.JabberClient.JID;
            this.jabberManager.JabberClient.Tracker.BeginIQ(riq, new IqCB(this.jabberClient_OnGetRegister), new JID(this.jabberManager.JabberClient.User, this.jabberManager.JabberClient.Server, null));
        }

        /// <summary>
        /// A set with the remove flag asks the entity to drop this account's registration;
        /// OnSetUnregister reports the outcome.
        /// </summary>
        public void Unregister()
        {
            RegisterIQ unriq = new RegisterIQ(jabberManager.JabberClient.Document);
            jabber.protocol.iq.Register unregister = unriq.Instruction;
            unregister.Remove = true;
            unriq.Type = IQType.set;

            unriq.To = this.JID;
            unriq.From = jabberManager.JabberClient.JID;
            jabberManager.JabberClient.Tracker.BeginIQ(unriq, new IqCB(this.OnSetUnregister), new JID(jabberManager.JabberClient.User, jabberManager.JabberClient.Server, null));
        }

        /// <summary>
        /// Turns the form reply into the set request aimed back at the entity. Null or non-result
        /// replies end silently, without raising RegistrationFinished. Handled is marked so other
        /// listeners skip the reply.
        /// </summary>
        void jabberClient_OnGetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq == null)
            {
                return;                
            }
            if (iq.Type != IQType.result)
            {
                return;
            }

            iq.Type = IQType.set;
            iq.From = this.jabberManager.JabberClient.JID;
            iq.To = this.JID;
            iq.Handled = true;

            jabber.protocol.iq.Register register = iq.Query as jabber.protocol.iq.Register;
            if (register == null)
            {
                throw new BadProtocolException(iq, "Expected a register response");
            }

            // The request is sent only when the controller's form UI returns true from GetData2;
            // otherwise registration stops here with no event.
            if (((IJabberInteractionController)this.jabberManager.Account.Controller).CreateXDataUI(register).GetData2())
            {
                this.jabberManager.JabberClient.Tracker.BeginIQ(iq, new IqCB(this.OnSetRegister), this.jabberManager.JabberClient.JID);
            }

        }

        /// <summary>
        /// Maps XMPP legacy error codes to RegistrationResult; any code not listed, for example
        /// 500, becomes UnknownError.
        /// </summary>
        RegistrationResult transformErrorCodeToRegistrationResult(int code)
        {
            switch (code)
            {
                case 400: return RegistrationResult.BadRequest;
                case 401: return RegistrationResult.Forbidden;
                case 405: return RegistrationResult.NotAllowed;
                case 406: return RegistrationResult.SomeRequiredInformationNotProvided;
                case 407: return RegistrationResult.RegistrationRequired;
                case 409: return RegistrationResult.UsernameConflict;
                default:
                    return RegistrationResult.UnknownError;
            }
        }

        /// <summary>
        /// A reply without an error marks the service subscribed. The event carries Success or the
        /// mapped error code, for example 409 becomes UsernameConflict.
        /// </summary>
        void OnSetRegister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq.Error == null)
            {                
                this.subscribed = true;
            }

            if (this.RegistrationFinished != null)
            {
                this.jabberManager.JabberController.SafeInvoke(() =>
                {
                    if (this.RegistrationFinished != null)
                        this.RegistrationFinished(this, new RegistrationResultEventArgs(iq.Error == null ? RegistrationResult.Success : transformErrorCodeToRegistrationResult(iq.Error.Code)));
                });
            }
        }

        /// <summary>
        /// Mirrors OnSetRegister: only an error-free reply clears Subscribed, and the result uses
        /// the same code mapping.
        /// </summary>
        void OnSetUnregister(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq.Error == null)
            {
                this.subscribed = false;
            }

            if (this.UnregistrationFinished != null)
            {
                this.jabberManager.JabberController.SafeInvoke(() =>
                {
                    if (this.UnregistrationFinished != null)
                        this.UnregistrationFinished(this, new RegistrationResultEventArgs(iq.Error == null ? RegistrationResult.Success : transformErrorCodeToRegistrationResult(iq.Error.Code)));
                }); 
            }            
        }
    }
}
