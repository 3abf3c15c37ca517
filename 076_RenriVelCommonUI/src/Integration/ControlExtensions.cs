/*
 * Adds a platform check to any Component, true when the operating system reports macOS or Unix.
 */
using System.ComponentModel;
using System;

namespace RenriVel.Common.UI.Integration
{
	public static class ControlExtensions
	{
		public static bool IsRunningOnMac(this Component self)
		{
			// Linux also reports Unix, so it returns true there too; the Component is never read.
			return Environment.OSVersion.Platform == PlatformID.MacOSX || Environment.OSVersion.Platform == PlatformID.Unix;
		}
	}
}
