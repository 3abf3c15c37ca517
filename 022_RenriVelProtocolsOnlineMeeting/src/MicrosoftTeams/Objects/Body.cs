/*
 * Pairs content text with its content type; the parameterless constructor gives empty content
 * typed "html".
 */
namespace RenriVel.Protocols.OnlineMeeting.MicrosoftTeams.Objects;

class Body(string content, string contentType)
{
    public Body()
        : this(string.Empty, "html") { }

    public string? Content { get; set; } = content;
    public string? ContentType { get; set; } = contentType;
}
