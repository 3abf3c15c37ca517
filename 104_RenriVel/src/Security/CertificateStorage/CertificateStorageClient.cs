/*
 * Wraps a remote key directory reached over HTTP through one injected HttpClient, whose headers
 * and base address the constructor sets so every call uses a path relative to that base. Lookup by
 * email address reads a JSON array of armored key strings and parses each into certificates,
 * turning any failure into an empty list. Upload posts the armored public key as JSON and maps the
 * status code to a result value. The verify, delete and confirm-delete calls return true only on
 * one expected status code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Security.CertificateStorage
{
	public class CertificateStorageClient : ICertificateStorageClient
	{
		private readonly HttpClient httpClient;
		private string certificateStorageEndpoint = "https://keybook.vendor.example/api/Keybook/";

		public CertificateStorageClient(HttpClient httpClient)
		{
			// Headers and base address are set on the injected client itself, so they also apply
			// to any other code sending through the same instance.
			this.httpClient = httpClient;

			string version = $"{System.Windows.Forms.Application.ProductName}/8.2.1717.0";

			this.httpClient.DefaultRequestHeaders.Add("User-Agent", version);
			this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			// The base address ends with a slash, so relative paths such as an email address or
			// "verify/..." are appended after it rather than replacing its last segment.
			this.httpClient.BaseAddress = new System.Uri(certificateStorageEndpoint);
		}

		[Conditional("DEBUG")]
		private void SetDebugCertificateStoreEndpoint()
		{
			certificateStorageEndpoint = "https://keybook.vendor.example/api/Keybook/";
		}

		public async Task<List<Certificate>> DownloadCertificateToCertificateStoreInternalAsync(string emailAddress, CancellationToken cancellationToken)
		{
			try
			{
				var urlRequest = $"{emailAddress}";

				HttpResponseMessage responseMessage = await httpClient.GetAsync(urlRequest, cancellationToken);

				// Any status other than 200 returns an empty list, the same result as finding no
				// key.
				if(responseMessage.StatusCode != HttpStatusCode.OK)
				{
					return new List<Certificate>();
				}

				var contentStream =  await responseMessage.Content.ReadAsStreamAsync();
				// The body must be a JSON array of strings, each holding ASCII-armored key text.
				var result = await JsonSerializer.DeserializeAsync<string[]>(contentStream, cancellationToken: cancellationToken);

				// SelectMany flattens the results, so two strings each holding one key give a
				// two-item list.
				return result.SelectMany(ac =>
				{
					using var ms = new MemoryStream(Encoding.ASCII.GetBytes(ac));
					return Certificate.ManyFromPGP(ms, cancellationToken);
				}).ToList();
			}
			catch
			{
				return new List<Certificate>();
			}
		}

		public async Task<VerifyPublicKeyResult> UploadCertificateToCertificateStoreAsync(Certificate certificate, CultureInfo culture, CancellationToken cancellationToken)
		{
			if (!certificate.TryGetPublicKeyArmoredStream(out _, out var publicKeyStream))
			{
				return VerifyPublicKeyResult.Failed;
			}

			using var sr = new StreamReader(publicKeyStream);
			var keybookRequest = new KeybookRequest { ArmoredASCIICertificate = sr.ReadToEnd()};

			using var ms = new MemoryStream();
			await JsonSerializer.SerializeAsync(ms, keybookRequest);
			// The stream is rewound so StreamContent sends the serialized JSON from its start.
			ms.Position = 0;

			var hrm = new HttpRequestMessage(HttpMethod.Post, "");
			// This header is set on this request only, for example "de" for a German culture.
			hrm.Headers.Add("Accept-Language", culture.TwoLetterISOLanguageName);
			hrm.Content = new StreamContent(ms);
			hrm.Content.Headers.Add("Content-Type", "application/json");

			var responseMessage = await httpClient.SendAsync(hrm, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

			// Status 200 maps to AlreadyVerified and 201 to SentVerificationMail. Any other status
			// gives Failed, while exceptions from sending propagate to the caller.
			if (responseMessage.StatusCode == HttpStatusCode.OK)
			{
				return VerifyPublicKeyResult.AlreadyVerified;
			}

			if (responseMessage.StatusCode == HttpStatusCode.Created)
			{
				return VerifyPublicKeyResult.SentVerificationMail;
			}

			return VerifyPublicKeyResult.Failed;
		}

		public async Task<bool> VerifyCertificateWithVerificationIdAsync(Guid certificateId, Guid verificationId, CancellationToken cancellationToken)
		{
			// The PUT has no body, and only status 200 counts as success.
			var uploadResult = await httpClient.PutAsync($"verify/{certificateId}/{verificationId}", null, cancellationToken);
			return uploadResult.StatusCode == HttpStatusCode.OK;
		}

		public async Task<bool> DeleteCertificateFromCertificateStoreAsync(string emailAddress, long fingerprint, CultureInfo culture, CancellationToken cancellationToken)
		{
			var deleteResult = await httpClient.DeleteAsync($"{emailAddress}/{fingerprint}", cancellationToken);
			// Only 202 Accepted counts as success here, unlike the 200 expected by the other
			// calls.
			return deleteResult.StatusCode == HttpStatusCode.Accepted;
		}

		public async Task<bool> VerifyCertificateDeleteWithVerificationIdAsync(Guid certificateId, Guid verificationId, CancellationToken cancellationToken)
		{
			var deleteResult = await httpClient.PutAsync($"confirmDelete/{certificateId}/{verificationId}", null, cancellationToken);
			return deleteResult.StatusCode == HttpStatusCode.OK;
		}
	}
}
