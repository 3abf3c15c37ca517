/*
 * Defines the JSON bodies for uploading a key and for requesting verification of its addresses,
 * and the upload response that carries the fingerprint, a status per address and a token.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg
{
	public class KeyUploadRequest
	{
		/// <summary>
		/// Only KeyText and KeyFingerprint carry explicit JSON names; the other properties use
		/// their own names unless serializer options change them.
		/// </summary>
		[JsonPropertyName("keytext")]
		public string KeyText { get; set; } = string.Empty;
	}

	public class KeyUploadResponse
	{
		[JsonPropertyName("key_fpr")]
		public string KeyFingerprint { get; set; } = string.Empty;

		public Dictionary<string, KeyUploadStatus> Status { get; set; } = new Dictionary<string, KeyUploadStatus>();
		public string Token { get; set; } = string.Empty;
	}

	public class KeyVerifyRequest
	{
		public string Token { get; set; } = string.Empty;
		public string[] Addresses { get; set; } = Array.Empty<string>();
		public string[] Locale { get; set; } = Array.Empty<string>();
	}

}
