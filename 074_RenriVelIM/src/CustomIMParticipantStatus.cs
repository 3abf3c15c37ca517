namespace RenriVel.IM;

/// <summary>
/// A participant status the server defines beyond the standard ones, shown with its own picture.
/// </summary>
public class CustomIMParticipantStatus
{
    /// <summary>
    /// Address of the status picture; the images manager keeps the picture under it.
    /// </summary>
    public string ImageURI { get; set; } = string.Empty;
}
