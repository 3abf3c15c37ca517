/*
 * Plain data shapes for key upload and address verification exchanges, serialized as JSON; strings
 * and arrays start empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Serialization;
using RenriVel.Accounts;

namespace RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg
{
    public class KeyVerifyRequest
    {
        public string Token { get; set; } = string.Empty;

        public string[] Addresses { get; set; } = Array.Empty<string>();

        public string[] Locale { get; set; } = Array.Empty<string>();
    }

    public class KeyUploadResponse
    {
        /// <summary>
        /// The attribute renames only this field and KeyText on the wire; the other properties
        /// follow the serializer's naming settings.
        /// </summary>
        [JsonPropertyName("key_fpr")]
        public string KeyFingerprint { get; set; } = string.Empty;

        public string Token { get; set; } = string.Empty;

        public Dictionary<string, KeyUploadStatus> Status { get; set; } = new Dictionary<string, KeyUploadStatus>();
    }

    public class KeyUploadRequest
    {
        [JsonPropertyName("keytext")]
        public string KeyText { get; set; } = string.Empty;
    }
}
