/*
 * Holds one blocked email address as a serializable data object.
 */
namespace RenriVel.Protocols.RalroVan.Objects
{
    internal class BlackListEntry
    {
        public string Email { get; set; } = string.Empty;
    }
}
