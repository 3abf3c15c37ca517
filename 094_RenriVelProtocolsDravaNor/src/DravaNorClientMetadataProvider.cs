/*
 * Builds a ClientActivityLog stamped with the current local time. It fills in a coarse platform
 * and OS name from runtime checks, the machine name, and the device identifiers, app version and
 * user agent taken from the interaction controller.
 */
using RenriVel.Accounts;
using RenriVel.Sync.Client.Generated.Models;
using System;

namespace RenriVel.Protocols.DravaNor;

internal static class DravaNorClientMetadataProvider
{
	public static ClientActivityLog CreateActivityLog(IInteractionController controller)
	{
		return new ClientActivityLog
		{
			ClientTimestamp = DateTimeOffset.Now,
			Platform = GetPlatform(),
			DeviceName = GetMachineName(),
			DeviceGuid = Normalize(controller.ApplicationGUID),
			DeviceHwGuid = Normalize(controller.HwGuid),
			DeviceOs = GetDeviceOS(),
			AppVersion = Normalize(controller.ApplicationVersion),
			UserAgent = controller.UserAgentHeader.ToString()
		};
	}

	private static string? Normalize(string? value)
	{
		// Empty or whitespace-only values become null, so they are not stored as blank text.
		return string.IsNullOrWhiteSpace(value) ? null : value;
	}

	private static string? GetMachineName()
	{
		try
		{
			return Normalize(Environment.MachineName);
		}
		catch
		{
			return null;
		}
	}

	private static string GetDeviceOS()
	{
		return GetNormalizedOSName();
	}

	private static string GetPlatform()
	{
		// Only Android and iOS count as mobile; every other platform reports desktop.
		return OperatingSystem.IsAndroid() || OperatingSystem.IsIOS()
			? "mobile"
			: "desktop";
	}
	private static string GetNormalizedOSName()
	{
		// The checks run in this order and the first match wins; an unrecognised OS gives Unknown.
		if (OperatingSystem.IsWindows())
			return "Windows";
	
		if (OperatingSystem.IsMacOS())
			return "macOS";
	
		if (OperatingSystem.IsAndroid())
			return "Android";
	
		if (OperatingSystem.IsIOS())
			return "iOS";
	
		if (OperatingSystem.IsLinux())
			return "Linux";
	
		return "Unknown";
	}
}
