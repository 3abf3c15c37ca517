/*
 * Holds an IM file transfer together with a TaskCompletionSource<bool>, whose Task can be awaited
 * until a result is set on it.
 */
using System.Threading.Tasks;
using Sharp.Xmpp;
using Sharp.Xmpp.Core;
using Sharp.Xmpp.Extensions;
using Sharp.Xmpp.Im;

namespace RenriVel.Protocols.Jabber
{
    internal class XmppImFileTransfer
    {
        internal XmppImFileTransfer(RenriVel.IM.IMFileTransfer imfiletransfer, System.Threading.Tasks.TaskCompletionSource<bool> tcs)
        {
            IMFileTransfer = imfiletransfer;
            TaskCompletionSource = tcs;
        }

        /// <summary>
        /// Init-only, so neither property can be reassigned after construction or its object
        /// initializer.
        /// </summary>
        public RenriVel.IM.IMFileTransfer IMFileTransfer { get; init; }
        public System.Threading.Tasks.TaskCompletionSource<bool> TaskCompletionSource { get; init; }
    }
}
