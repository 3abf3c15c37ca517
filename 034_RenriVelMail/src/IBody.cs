namespace RenriVel.Mail;

/// <summary>
/// A readable body of a message: one part (<see cref="SimpleBody"/>), a choice between
/// representations (<see cref="AlternativeBody"/>) or bodies shown one after another
/// (<see cref="SequentialBody"/>).
/// </summary>
public interface IBody
{
    /// <summary>
    /// The part to show, the first media type of the list that is there winning.
    /// </summary>
    IMimePart GetBestRepresentation(string[] preferredMediaTypes);

    /// <summary>
    /// All parts to show, in order.
    /// </summary>
    IReadOnlyList<IMimePart> GetDisplayParts(string[] preferredMediaTypes);
}

/// <summary>
/// A body made of one leaf part.
/// </summary>
public class SimpleBody : IBody
{
    public SimpleBody(IMimePart part)
    {
        Part = part;
    }

    public IMimePart Part { get; }

    public IMimePart GetBestRepresentation(string[] preferredMediaTypes) => Part;

    public IReadOnlyList<IMimePart> GetDisplayParts(string[] preferredMediaTypes) => new[] { Part };
}

/// <summary>
/// The bodies of a multipart/alternative, plainest first (RFC 2046, 5.1.4).
/// </summary>
public class AlternativeBody : IBody
{
    public AlternativeBody(IBody[] bodies)
    {
        if (bodies.Length == 0)
            throw new ArgumentOutOfRangeException(nameof(bodies));

        Bodies = bodies;
    }

    public IBody[] Bodies { get; set; }

    /// <summary>
    /// The first alternative whose media type comes first in the list; without a match, the last
    /// (richest) alternative.
    /// </summary>
    public IBody GetBestBody(string[] preferredMediaTypes)
    {
        foreach (var mediaType in preferredMediaTypes)
        {
            foreach (var body in Bodies)
            {
                if (body.GetBestRepresentation(preferredMediaTypes).ContentType.MediaType.Equals(mediaType, StringComparison.OrdinalIgnoreCase))
                    return body;
            }
        }

        return Bodies[Bodies.Length - 1];
    }

    public IMimePart GetBestRepresentation(string[] preferredMediaTypes) => GetBestBody(preferredMediaTypes).GetBestRepresentation(preferredMediaTypes);

    public IReadOnlyList<IMimePart> GetDisplayParts(string[] preferredMediaTypes) => GetBestBody(preferredMediaTypes).GetDisplayParts(preferredMediaTypes);
}
