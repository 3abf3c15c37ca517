// The body of the vendor AI service's reply request, which the first commit names (in the JSON context) but
// does not declare: the parameters of IChatAIService.ComposeEmailReplyAsync, shaped like TransformRequest.
using System.Text.Json.Serialization;
using RenriVel.Protocols.AI;

namespace RenriVel.Protocols.AI.zaltaVikService;

internal class EmailReplyRequest
{
    [JsonConverter(typeof(JsonStringEnumConverter<ReplyWithAI>))]
    public ReplyWithAI ReplyType { get; set; }

    public string OriginalEmailText { get; set; } = string.Empty;

    public string CodeLanguage { get; set; } = string.Empty;

    public string AdditionalData { get; set; } = string.Empty;

    public string SendingAddress { get; set; } = string.Empty;

    public AIPersonalization Personalization { get; set; }
}
