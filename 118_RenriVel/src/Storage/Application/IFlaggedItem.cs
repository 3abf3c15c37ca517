/*
 * Item whose flagged state can be read and set.
 */
namespace RenriVel.Storage.Application
{
    public interface IFlaggedItem
    {
        bool Flagged { get; set; }
    }
}
