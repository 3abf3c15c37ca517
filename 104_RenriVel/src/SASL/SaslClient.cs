/*
 * Base class for mechanism clients: keeps the credential given at construction for subclasses,
 * declares the challenge/response contract and by default returns the stream from WrapStream
 * unchanged.
 */
using System.IO;

namespace Sasl {
	public abstract class SaslClient {
		private IClientCredential credential;

		protected SaslClient(IClientCredential credential) {
			this.credential = credential;
		}

		public abstract bool HasInitialResponse { get; }
		public abstract byte[] EvaluateChallenge(byte[] challenge);
		public abstract bool IsComplete { get; }

		protected IClientCredential Credential {
			get {
				return credential;
			}
		}

		public virtual Stream WrapStream(Stream stream) {
			return stream;
		}
	}
}
