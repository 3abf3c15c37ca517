using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The m.direct account data: for each user, the ids of the direct chat rooms with that user.
/// </summary>
[JsonConverter(typeof(UserDirectChannelsResponseJsonConverter))]
public class UserDirectChannelsResponse : MatrixResponse, IMatrixContent
{
   public Dictionary<string, List<string>> DirectChannels { get; set; } = [];
}
