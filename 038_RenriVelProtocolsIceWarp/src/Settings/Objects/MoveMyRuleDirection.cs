/*
 * Direction, up or down, in which a rule is moved.
 */
namespace RenriVel.Protocols.IceWarp.Settings.Objects
{
    public enum MoveMyRuleDirection
    {
        Up,
        Down
    }
}
