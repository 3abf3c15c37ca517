/*
 * Certificate lookup state flags, where zero means not found and other bits combine.
 */
using System;

namespace RenriVel.Security.CertificateStorage
{
	[Flags]
	public enum CertificatePresenceStatus
	{
		NotFound = 0,
		Found = 1,
		Searched = 2,
		Downloaded = 4,
		SMIME = 8,
		PGP = 16
	}

}
