using System;

namespace RenriVel.Licensing.MicrosoftStore;

/// <summary>
/// Raised by a Microsoft Store licence source when its licence has changed.
/// </summary>
public class LicenseChangesEventArgs : EventArgs
{
	public LicenseChangesEventArgs(MicrosoftStoreLicenseSource source)
	{
		Source = source;
	}

	/// <summary>
	/// The licence source whose licence changed.
	/// </summary>
	public MicrosoftStoreLicenseSource Source { get; }
}
