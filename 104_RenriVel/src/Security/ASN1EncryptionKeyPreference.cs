/*
 * Reads and builds the RFC 2634 encryption key preference value that names a certificate by issuer
 * and serial number. One constructor parses encoded bytes into the issuer string and a hex serial
 * string; the other starts from a certificate and produces the encoded bytes, writing the serial
 * through EncodeSerial.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Security;
using Mono.Security.X509;

namespace RenriVel.Security
{
	/// <summary>
	/// Implements the ASN.1 based Encryption Key Preference Attribute - [RFC2634]
	/// </summary>
	public class ASN1EncryptionKeyPreference
	{
		public ASN1EncryptionKeyPreference(byte[] data)
		{
			RawData = data;
			var asn1 = new ASN1(data);
		    // Input whose outer tag is not 160 leaves only RawData set, with IssuerName and
		    // SerialNumber null.
		    if (asn1.Tag != 160)
		        return;

		    var issuerNameAsn1 = asn1.Element(0, 0x30);
		    var serialAsn1 = asn1.Element(1, 2);
            
		    if (issuerNameAsn1 != null)
		    {
		        IssuerName = X501.ToString(issuerNameAsn1);
		    }
		    if (serialAsn1 != null)
		    {
		        // The serial's bytes become an uppercase hex string without separators, so bytes
		        // 0x01, 0xAB give "01AB".
		        SerialNumber = BitConverter.ToString(serialAsn1.Value).Replace("-", "");
		    }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ASN1EncryptionKeyPreference"/> class.
		/// </summary>
		/// <param name="certificate">The certificate.</param>
		public ASN1EncryptionKeyPreference(Certificate certificate)
		{
			// Only the first serial number is used.
			SerialNumber = certificate.SerialNumbers.First();
			IssuerName = certificate.Issuer;

		    var issuerAndSerial = new ASN1(160);
			
		    var issuer = X501.FromString(IssuerName);
			issuerAndSerial.Add(issuer);
		    issuerAndSerial.Add(EncodeSerial(SerialNumber));

            var contextSpecificTag = new ASN1(0);
            contextSpecificTag.Add(issuerAndSerial);

            // Only the wrapper's value is stored, not its own tag, so RawData begins with the
            // tag-160 element that the byte-array constructor checks for.
            RawData = contextSpecificTag.Value;
		}

		/// <summary>
		/// Encodes the given serial.
		/// </summary>
		/// <param name="serial">The serial.</param>
		/// <returns></returns>
		private static ASN1 EncodeSerial(string serial)
		{
		    var values = new List<byte>(serial.Length/2);
            for (var i = 0; i < serial.Length; i += 2)
				values.Add(byte.Parse(serial.Substring(i, 2), NumberStyles.HexNumber));
            return new ASN1(2, values.ToArray());
		}

		public string SerialNumber { get; private set; }
		public string IssuerName { get; private set; }
		public byte[] RawData { get; private set; }
	}
}
