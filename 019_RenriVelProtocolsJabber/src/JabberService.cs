/*
 * Represents one remote service found by service discovery and tracks whether the local client is
 * registered with it, using register IQ exchanges. Construction at once sends a register 'get'
 * query, and its reply sets Subscribed when the server reports an existing registration. Register
 * fetches the service's form, lets the account's interaction controller fill it in, and sends it
 * back as a 'set'. Unregister sends a 'set' that carries the remove flag. Child services come from
 * a disco items request and are rebuilt under a lock; the finish and retrieval events are raised
 * through the controller's invoke helpers.
 */
using System;
using System.Collections.Generic;
using jabber;
using jabber.connection;
using jabber.protocol.iq;
using jabber.protocol.client;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Jabber
{
    public class JabberService
    {
        /// <summary>
        /// Both disco fields are set only by the disco-node constructor; the JID-only constructor
        /// leaves them null, so Name then returns null.
        /// </summary>
        private readonly JabberManager jabberManager;
        private readonly DiscoManager discoManager;
        private readonly DiscoNode discoNode;
        private readonly JID jid;
        /// <summary>
        /// Becomes true on a register reply marked registered or on a successful register set, and
        /// false on a successful removal; IQ callbacks write it without a lock.
        /// </summary>
        private bool subscribed;
        /// <summary>
        /// Guarded by childServicesLocker and rebuilt from scratch on every disco items reply.
        /// </summary>
        private List<JabberService> childServices;
        private readonly object childServicesLocker = new object();

        public DiscoNode DiscoNode
        {
            get { return discoNode; }
        }

        public event EventHandler RegistrationFinished;

        public event EventHandler UnregistrationFinished;

        public event EventHandler ChildServicesRetrieved;

        public JID JID
        {
            get { return jid; }
        }

        public string Name
        {
            get
            {
                if (discoNode != null)
                    return discoNode.Name;
                return null;
            }
        }

        public bool Subscribed
        {
            get { return subscribed; }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while a later reply
        /// rebuilds the list.
        /// </summary>
        public List<JabberService> ChildServices
        {
            get
            {
                lock (childServicesLocker)
                {
                    return new List<JabberService>(childServices);
                }
            }
        }
        
        /// <summary>
        /// The register query goes out before the chained constructor assigns the disco fields, so
        /// its reply may arrive first; that callback only touches subscribed.
        /// </summary>
        public JabberService(JabberManager jabberManager, JID jid)
        {
            this.jid = jid;
            this.jabberManager = jabberManager;
            childServices = new List<JabberService>();
            getRegistrationInfo(this.jid);
        }

        public JabberService(JabberManager jabberManager, DiscoManager discoManager, DiscoNode discoNode)
            : this(jabberManager, discoNode.JID)
        {
            this.discoManager = discoManager;
            this.discoNode = discoNode;
        }

        public void Refresh()
        {
            getRegistrationInfo(jid);
            GetChildServices();
        }

        private void getRegistrationInfo(JID to)
        {
            var iq = new RegisterIQ(jabberManager.JabberClient.Document);
            iq.Type = IQType.get;
            iq.From = jabberManager.JabberClient.JID;
            iq.To = to;
            jabberManager.JabberClient.Tracker.BeginIQ(iq, jabberClient_OnGetRegisterInfo, null);
        }

        /// <summary>
        /// Error replies are dropped and leave subscribed unchanged. A reply without a register
        /// query throws on the tracker's callback. This path can set subscribed to true but never
        /// back to false.
        /// </summary>
        private void jabberClient_OnGetRegisterInfo(object sender, jabber.protocol.client.IQ iq, object data)
        {
            if (iq.Type == IQType.error)
                return;
            var reg = iq.Query as jabber.protocol.iq.Register;
            if (reg == null)
                throw new BadProtocolException(iq, "Expected a register response");
            if (reg.Registered)
                subscribed = true;
        }

        public void GetChildServices()
        {
            discoManager.BeginGetItems(discoNode, childServices_Received, null);
        }

        /// <summary>
        /// Clears the list and wraps each child node in a new JabberService, each of which sends
        /// its own register query. The list is sorted by Name with String.Compare, which puts null
        /// names first. The event goes out asynchronously through SafeBeginInvoke, and the handler
        /// check is repeated inside because handlers may be removed before the queued delegate
        /// runs.
        /// </summary>
        private void childServices_Received(DiscoManager sender, DiscoNode node, object state)
        {
            lock (childServicesLocker)
            {
                childServices.Clear();
                foreach (DiscoNode childNode in node.Children)
                {
                    var service = new JabberService(jabberManager, discoManager, childNode);
                    childServices.Add(service);
                    childServices.Sort((a, b) => String.Compare(a.Name, b.Name));
                }
            }
            if (ChildServicesRetrieved != null)
                jabberManager.JabberController.SafeBeginInvoke(() =>
                {
                    if (ChildServicesRetrieved != null)
                        ChildServicesRetrieved(this, EventArgs.Empty);
                });
        }

        /// <summary>
        /// The JID built from the credential's authentication id and server is passed as tracker
        /// state; jabberClient_OnGetRegister does not read it.
        /// </summary>
        public void Register()
        {
            var iq = new RegisterIQ(jabberManager.JabberClient.Document);
            var inst = iq.Instruction;
            iq.Type = IQType.get;
            iq.To = JID;
            iq.From = jabberManager.JabberClient.JID;
            jabberManager.JabberClient.Tracker.BeginIQ(iq, jabberClient_OnGetRegister,
                new JID(jabberManager.JabberClient.Credential?.AuthenticationId, jabberManager.JabberClient.Server, null));
        }

        public void Unregister()
        {
            var iq = new RegisterIQ(jabberManager.JabberClient.Document);
            // The remove flag inside a 'set' asks the service to cancel the registration;
            // OnSetUnregister clears subscribed when no error comes back.
            iq.Instruction.Remove = true;
            iq.Type = IQType.set;
            iq.To = JID;
            iq.From = jabberManager.JabberClient.JID;
            jabberManager.JabberClient.Tracker.BeginIQ(iq, OnSetUnregister,
                new JID(jabberManager.JabberClient.Credential?.AuthenticationId, jabberManager.JabberClient.Server, null));
        }

        /// <summary>
        /// Reuses the reply object as the outgoing request: it becomes a 'set' addressed back to
        /// the service and is marked handled. It is sent only if the form UI's GetData2 returns
        /// true. Otherwise nothing is sent and RegistrationFinished is not raised.
        /// </summary>
        private void jabberClient_OnGetRegister(object sender, IQ iq, object data)
        {
            if (iq == null)
                return;
            if (iq.Type != IQType.result)
                return;
            iq.Type = IQType.set;
            iq.From = jabberManager.JabberClient.JID;
            iq.To = JID;
            iq.Handled = true;
            var reg = iq.Query as jabber.protocol.iq.Register;
            if (reg == null)
                throw new BadProtocolException(iq, "Expected a register response");

            // Requires the account to be an AccountBase whose Controller implements
            // IJabberInteractionController; otherwise the casts throw InvalidCastException.
            var xdataUI = ((IJabberInteractionController)((AccountBase)jabberManager.Account).Controller).CreateXDataUI(reg);
            if (xdataUI.GetData2())
                jabberManager.JabberClient.Tracker.BeginIQ(iq, OnSetRegister, jabberManager.JabberClient.JID);
        }

        /// <summary>
        /// Maps numeric error codes on a failed reply to results, for example 409 to
        /// UsernameConflict and 406 to SomeRequiredInformationNotProvided. Any code not listed,
        /// such as 403, gives UnknownError.
        /// </summary>
        private RegistrationResult transformErrorCodeToRegistrationResult(int code)
        {
            switch (code)
            {
                case 400:
                    return RegistrationResult.BadRequest;
                case 401:
                    return RegistrationResult.Forbidden;
                case 405:
                    return RegistrationResult.NotAllowed;
                case 406:
                    return RegistrationResult.SomeRequiredInformationNotProvided;
                case 407:
                    return RegistrationResult.RegistrationRequired;
                case 409:
                    return RegistrationResult.UsernameConflict;
                default:
                    return RegistrationResult.UnknownError;
            }
        }

        /// <summary>
        /// Unlike the child-services event, this one is raised with the blocking SafeInvoke. It
        /// reports Success when the reply has no error element, and otherwise the mapped code.
        /// </summary>
        private void OnSetRegister(object sender, IQ iq, object data)
        {
            if (iq.Error == null)
                subscribed = true;

            if (RegistrationFinished != null)
                jabberManager.JabberController.SafeInvoke(() =>
                {
                    if (RegistrationFinished != null)
                        RegistrationFinished(this, new RegistrationResultEventArgs(iq.Error == null ? RegistrationResult.Success : transformErrorCodeToRegistrationResult(iq.Error.Code)));
                });
        }

        /// <summary>
        /// Mirrors OnSetRegister, but clears subscribed on success and raises
        /// UnregistrationFinished.
        /// </summary>
        private void OnSetUnregister(object sender, IQ iq, object data)
        {
            if (iq.Error == null)
                subscribed = false;

            if (UnregistrationFinished != null)
                jabberManager.JabberController.SafeInvoke(() =>
                {
                    if (UnregistrationFinished != null)
                        UnregistrationFinished(this, new RegistrationResultEventArgs(iq.Error == null ? RegistrationResult.Success : transformErrorCodeToRegistrationResult(iq.Error.Code)));
                });
        }
    }

    /// <summary>
    /// Carries the outcome of a register or unregister request to the finish events.
    /// </summary>
    public class RegistrationResultEventArgs : EventArgs
    {
        public RegistrationResultEventArgs(RegistrationResult result)
        {
            Result = result;
        }

        public RegistrationResult Result { get; private set; }
    }
}
