/*
 * Exposes one read-write flag telling whether offline mode is forced.
 */
namespace RenriVel.Licensing {
    public interface IForcedOfflineController {
        bool ForcedOffline { get; set; }
    }
}
