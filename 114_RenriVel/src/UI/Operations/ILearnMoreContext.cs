namespace RenriVel.UI.Operations;

/// <summary>
/// Marks an error context for which the user can be pointed to further help ("learn more").
/// </summary>
public interface ILearnMoreContext
{
}
