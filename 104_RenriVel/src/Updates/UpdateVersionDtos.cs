/*
 * Records holding a head release version with its URL, plus request identifiers.
 */
using System;

namespace RenriVel.Updates;

public record HeadReleaseVersionDto(System.Version Version, string Url);

public record GetHeadReleaseVersionDto(string Guid, string HwGuid, string Version, string OperatingSystem);
