/*
 * Subclasses MessageEvent without adding members, so it reads and writes the same properties.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

public class MessageEventConverter : MessageEvent
{
}
