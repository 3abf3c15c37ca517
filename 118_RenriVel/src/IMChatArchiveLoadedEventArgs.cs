/*
 * Event data for a chat archive load on a ContactIM channel, carrying the request id, the loaded
 * messages and an error that defaults to None.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel;

public class IMChatArchiveLoadedEventArgs : System.EventArgs
{
    public IMChatArchiveLoadedEventArgs(ContactIM channel, IEnumerable<IIMMessage> messages, 
        string requestId, IMChatArchiveLoadError error = IMChatArchiveLoadError.None)
    {
        this.Channel = channel;
        this.RequestId = requestId;
        // ToList takes a snapshot, and the read-only wrapper keeps handlers from changing it.
        this.Messages = new ReadOnlyCollection<IIMMessage>(messages.ToList());
        this.Error = error;
    }
    public ContactIM Channel { get; }
    public string RequestId { get; }

    public IReadOnlyCollection<IIMMessage> Messages { get; }

    public IMChatArchiveLoadError Error { get; }
}
