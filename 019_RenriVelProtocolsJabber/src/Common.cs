/*
 * Converts presence and chat-state values between the program's own IM types and the Sharp.Xmpp
 * types, in both directions, using four stateless static switch methods. Outgoing presence maps
 * both Offline and Invisible to the XMPP Offline value, so an Invisible status read back through
 * the reverse method comes out as Offline. The presence mappings throw on values they do not
 * cover, while the chat-state mappings fall back to null or None. No state is shared, so the
 * methods can be called in any order.
 */
using System;
using Sharp.Xmpp;
using Im = Sharp.Xmpp.Im;
using XeptExtensions = Sharp.Xmpp.Extensions;

namespace RenriVel.Protocols.Jabber
{
    static class Common
    {
        /// <summary>
        /// Covers seven statuses. OfflineUnknown, Connecting and any other value throw
        /// NotImplementedException, so callers must not pass these.
        /// </summary>
        public static Im.Availability OnlineStatusToJabberStatus(IM.OnlineStatus onlineStatus)
        {
            switch (onlineStatus)
            {
                case IM.OnlineStatus.Online:
                    return Im.Availability.Online;
                case IM.OnlineStatus.FreeForChat:
                    return Im.Availability.Chat;
                case IM.OnlineStatus.Away:
                    return Im.Availability.Away;
                case IM.OnlineStatus.DoNotDisturb:
                    return Im.Availability.Dnd;
                case IM.OnlineStatus.NotAvailable:
                    return Im.Availability.Xa;
                case IM.OnlineStatus.Offline:
                    return Im.Availability.Offline;
                // Invisible shares Offline with the case above, so the reverse mapping cannot tell
                // them apart.
                case IM.OnlineStatus.Invisible:
                    return Im.Availability.Offline;
                case IM.OnlineStatus.OfflineUnknown:
                    throw new NotImplementedException();
                case IM.OnlineStatus.Connecting:
                    throw new NotImplementedException();
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps each of the six handled XMPP availability values back to one IM status; any other
        /// value throws instead of falling back.
        /// </summary>
        public static IM.OnlineStatus JabberStatusToOnlineStatus(Im.Availability availability)
        {
            switch (availability)
            {
                case Im.Availability.Offline:
                    return IM.OnlineStatus.Offline;
                case Im.Availability.Online:
                    return IM.OnlineStatus.Online;
                case Im.Availability.Away:
                    return IM.OnlineStatus.Away;
                case Im.Availability.Chat:
                    return IM.OnlineStatus.FreeForChat;
                case Im.Availability.Dnd:
                    return IM.OnlineStatus.DoNotDisturb;
                case Im.Availability.Xa:
                    return IM.OnlineStatus.NotAvailable;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The result is nullable, so an unlisted value yields null instead of an exception.
        /// Callers have to handle that null.
        /// </summary>
        public static XeptExtensions.ChatState? ChatStateToChatStateType(IM.ChatStateType chatStateType)
        {
            switch (chatStateType)
            {
                case IM.ChatStateType.Active:
                    return XeptExtensions.ChatState.Active;
                case IM.ChatStateType.Composing:
                    return XeptExtensions.ChatState.Composing;
                case IM.ChatStateType.Gone:
                    return XeptExtensions.ChatState.Gone;
                case IM.ChatStateType.Inactive:
                    return XeptExtensions.ChatState.Inactive;
                case IM.ChatStateType.Paused:
                    return XeptExtensions.ChatState.Paused;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unlisted values become None instead of throwing, so converting an incoming chat state
        /// never fails.
        /// </summary>
        public static IM.ChatStateType ChatStateTypeToChatState(XeptExtensions.ChatState chatState)
        {
            switch (chatState)
            {
                case XeptExtensions.ChatState.Active:
                    return IM.ChatStateType.Active;
                case XeptExtensions.ChatState.Composing:
                    return IM.ChatStateType.Composing;
                case XeptExtensions.ChatState.Gone:
                    return IM.ChatStateType.Gone;
                case XeptExtensions.ChatState.Inactive:
                    return IM.ChatStateType.Inactive;
                case XeptExtensions.ChatState.Paused:
                    return IM.ChatStateType.Paused;
                default:
                    return IM.ChatStateType.None;
            }
        }
    }
}
