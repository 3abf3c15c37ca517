namespace RenriVel.Protocols.IceWarp.Classes;

/// <summary>
/// Houses parameters sent to IceWarp.
/// </summary>
public abstract class CommandParams
{
}
