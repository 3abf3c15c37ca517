/*
 * Pairs a platform id with a version; only Android and iOS count as mobile, and ToString gives
 * "Id/Version".
 */
namespace RenriVel.Push.Api.Contracts;

public class Platform(PlatformId id, Version version)
{
    public PlatformId Id { get; } = id;
    public Version Version { get; } = version;

    public bool IsMobile() => Id is PlatformId.Android or PlatformId.Ios;

    public override string ToString() =>
        $"{Id}/{Version}";
}
