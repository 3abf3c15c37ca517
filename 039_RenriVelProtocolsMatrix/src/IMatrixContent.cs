namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The typed form of a Matrix event's content (m.room.message, m.room.member, ...).
/// </summary>
public interface IMatrixContent
{
}
