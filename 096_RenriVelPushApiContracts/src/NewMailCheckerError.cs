/*
 * Error categories for new-mail checking, grouped by protocol step such as EWS, IMAP, OAuth and
 * Graph, serialized as names.
 */
using System.Text.Json.Serialization;

namespace RenriVel.Push.Api.Contracts;

[JsonConverter(typeof(JsonStringEnumConverter<NewMailCheckerError>))]
public enum NewMailCheckerError {
	Unknown, Unhandled, OAuth, EwsPost, EwsServerInfo, EwsSubscribe, EwsPoll, EwsGetItem, EwsConvertId, EwsUnsubscribe, ImapConnect, ImapAuthenticate, InvalidParams, GraphAttach
}
