/*
 * Describes an encryption algorithm by its OID value, friendly name and key length, built from
 * either an algorithm identifier or a bare OID. A static table supplies key lengths for fixed-size
 * ciphers when the source gives none.
 */
namespace RenriVel.UI.Mail
{
	using global::System.Collections.Generic;
	using global::System.Security.Cryptography;
	using global::System.Security.Cryptography.Pkcs;
	using System = global::System;

	public class AlgorithmInfo
	{
		public AlgorithmInfo(string friendlyName, string value, int keyLength)
		    {
		    	FriendlyName = friendlyName;
		    	Value = value;
		    	KeyLength = keyLength;
		    }

		public string FriendlyName { get; }

		    public string Value { get; }

		    public int KeyLength { get; }

		    private static readonly IDictionary<string, int> knownFixedKeySizeAlgorithms =
				new Dictionary<string, int>
				{
		    		{ "1.2.840.113549.3.7", 168 }, // 3des
					{ "2.16.840.1.101.3.4.1.2", 128 }, // aes128
					{ "2.16.840.1.101.3.4.1.22", 192 }, // aes192
					{ "2.16.840.1.101.3.4.1.42", 256 } // aes256
				};

		    public static AlgorithmInfo FromAlgorithmIdentifier(AlgorithmIdentifier identifier)
		    {
		    	// A nonzero key length from the identifier wins. At 0, the table is consulted, and
		    	// an OID missing from it keeps 0.
		    	if (identifier.KeyLength != 0 || !knownFixedKeySizeAlgorithms.TryGetValue(identifier.Oid.Value, out var knownKeyLength))
				{
					knownKeyLength = identifier.KeyLength;
				}

		    	return new AlgorithmInfo(identifier.Oid.FriendlyName, identifier.Oid.Value, knownKeyLength);
		    }

		    public static AlgorithmInfo FromOid(Oid oid)
			{
				// A bare OID carries no key length, so only the table can supply one; otherwise 0.
				if (!knownFixedKeySizeAlgorithms.TryGetValue(oid.Value, out var knownKeyLength))
				{
					knownKeyLength = 0;
				}

				return new AlgorithmInfo(oid.FriendlyName, oid.Value, knownKeyLength);
			}
	}
}
