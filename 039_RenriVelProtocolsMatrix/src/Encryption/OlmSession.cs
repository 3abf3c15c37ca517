/*
 * Runs an Olm double ratchet over Curve25519. A pre-key exchange builds a shared root key from
 * three ECDH results, and each direction then uses an HMAC chain that yields one message key per
 * index. Receiving a new remote ratchet key moves the root key forward and drops the sender chain,
 * so the next EncryptMessage starts a fresh chain with a new local ratchet key. Message keys for
 * indices that were jumped over are kept in memory, so out-of-order messages can still decrypt
 * once. ToBinary and FromBinary persist the keys, chains and indices, but not those skipped keys.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using RenriVel.Collections;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace RenriVel.Protocols.Matrix.Encryption;

// https://matrix.org/docs/spec/olm_and_megolm
public class OlmSession
{
	/// <summary>
	/// Each key given to the constructor, and each remote identity or base key in a pre-key
	/// message, must be exactly this many bytes.
	/// </summary>
	private const int Curve25519KeyLength = 32;
	/// <summary>
	/// These single-byte HMAC inputs split one chain key into the message key (0x01) and the next
	/// chain key (0x02); both sides must use the same bytes.
	/// </summary>
	private static readonly byte[] MessageKeySeed = [0x01];
	private static readonly byte[] NextChainKeySeed = [0x02];
	/// <summary>
	/// HKDF yields 64 bytes: the first 32 become the root key and the next 32 the chain key.
	/// </summary>
	private const int HkdfOutputLength = RootOrChainKeyLength * 2;
	private const int RootOrChainKeyLength = 32;
	/// <summary>
	/// Only the first 8 bytes of the HMAC-SHA256 are appended to each message and checked on it.
	/// </summary>
	private const int TruncatedMacLength = 8;
	/// <summary>
	/// This is the largest forward jump in chain index accepted in one step, so it caps how many
	/// skipped keys one message can make the session store.
	/// </summary>
	private const uint MaxMessageGap = 2000;
	/// <summary>
	/// Prepended as the first byte of every serialized message built here.
	/// </summary>
	private const byte MessageType = 3;
	/// <summary>
	/// These HKDF info labels keep the three derivations apart: per-message keys, the initial root,
	/// and ratchet steps.
	/// </summary>
	private const string OlmKeysInfo = "OLM_KEYS";
	private const string OlmRootInfo = "OLM_ROOT";
	private const string OlmRatchetInfo = "OLM_RATCHET";
	private readonly byte[] myIdentityPrivateKey;
	private readonly byte[] myIdentityPublicKey;
	/// <summary>
	/// Holds our one-time private key, which is used only in the inbound triple DH.
	/// </summary>
	private readonly byte[] myEphemeralPrivateKey;
	/// <summary>
	/// Null until a pre-key exchange or FromBinary sets it; each ratchet step replaces it through
	/// HKDF salted with the old value.
	/// </summary>
	private byte[]? _rootKey;
	/// <summary>
	/// Null means the next EncryptMessage must run StartNewSenderChain first; _senderChainIndex is
	/// the number of the next message to send.
	/// </summary>
	private byte[]? _senderChainKey;
	private uint _senderChainIndex;
	/// <summary>
	/// Receiving chain for the key in _currentRemoteRatchetPublicKey; _receiverChainIndex is the
	/// next chain index expected.
	/// </summary>
	private byte[]? _receiverChainKey;
	private uint _receiverChainIndex;
	/// <summary>
	/// The public half goes into every outgoing message, and the private half meets the peer's next
	/// ratchet key in EnsureReceiverChain.
	/// </summary>
	private byte[]? _currentLocalRatchetPrivateKey;
	private byte[]? _currentLocalRatchetPublicKey;
	private byte[]? _currentRemoteRatchetPublicKey;
	/// <summary>
	/// Keys derived while jumping ahead, keyed by GetSkippedMessageKeyId; each is removed when
	/// used.
	/// </summary>
	private readonly Dictionary<string, byte[]> skippedMessageKeys = [];

	/// <summary>
	/// Only lengths are checked, and the chain state stays empty until a pre-key method or Init
	/// fills it.
	/// </summary>
	public OlmSession(
		byte[] myIdentityPrivateKey, byte[] myIdentityPublicKey,
		byte[] myOneTimePrivateKey)
	{
		if (myIdentityPrivateKey.Length != Curve25519KeyLength)
			throw new ArgumentException(
				"Identity private key must be 32 bytes",
				nameof(myIdentityPrivateKey)
			);
		if (myIdentityPublicKey.Length != Curve25519KeyLength)
			throw new ArgumentException(
				"Identity public key must be 32 bytes",
				nameof(myIdentityPublicKey)
			);
		if (myOneTimePrivateKey.Length != Curve25519KeyLength)
			throw new ArgumentException(
				"One-time private key must be 32 bytes",
				nameof(myOneTimePrivateKey)
			);

		this.myIdentityPrivateKey = myIdentityPrivateKey;
		this.myIdentityPublicKey = myIdentityPublicKey;
		this.myEphemeralPrivateKey = myOneTimePrivateKey;
	}

	/// <summary>
	/// Starts the session as the receiver: it derives the initial root and receiver chain from the
	/// triple DH, adopts the sender's ratchet key, then decrypts the first inner message.
	/// Afterwards the sender chain is null, so a reply through EncryptMessage performs a ratchet
	/// step against that key.
	/// </summary>
	public byte[] DecryptPreKeyMessage(OlmPreKeyMessage preKeyMessage)
	{
		byte[] senderIdentityPublicKey = preKeyMessage.IdentityKey;
		byte[] senderBaseKey = preKeyMessage.BaseKey;

		if (senderIdentityPublicKey.Length != Curve25519KeyLength)
			throw new InvalidOperationException(
				"Invalid sender identity public key."
			);

		if (senderBaseKey.Length != Curve25519KeyLength)
			throw new InvalidOperationException(
				"Invalid sender base public key."
			);

		// Parsed before the state reset, because its ratchet key becomes the current remote
		// ratchet key.
		OlmMessage message = OlmMessage.Create(preKeyMessage.Message);

		(byte[] rootKey, byte[] receiverChainKey) = 
			this.CreateInboundInitialRootAndChain(
				senderIdentityPublicKey, senderBaseKey
			);

		// Every prior chain, ratchet key and skipped key is discarded; the local ratchet stays
		// null until a reply starts a sender chain.
		this._rootKey = rootKey;
		this._receiverChainKey = receiverChainKey;
		this._receiverChainIndex = 0;
		this._senderChainKey = null;
		this._senderChainIndex = 0;
		this._currentLocalRatchetPrivateKey = null;
		this._currentLocalRatchetPublicKey = null;
		this._currentRemoteRatchetPublicKey = message.RatchetKey;
		this.skippedMessageKeys.Clear();

		// The first message may carry an index above 0; for example, index 3 stores keys for 0, 1
		// and 2 as skipped and leaves the chain at index 3.
		this.AdvanceReceiveChainTo(message.ChainIndex);
		(byte[] currentMessageKey, byte[] nextChainKey) = 
			DeriveMessageAndNextChainKey(this._receiverChainKey);

		byte[] plaintext = this.DecryptWithMessageKey(
			message,
			currentMessageKey
		);

		// The chain key and index move past the message only after decryption returns, so a MAC
		// failure leaves the chain at the message's own index.
		this._receiverChainKey = nextChainKey;
		this._receiverChainIndex = message.ChainIndex + 1;
		return plaintext;
	}

	/// <summary>
	/// Starts the session as the sender: a fresh base key and the peer's identity and one-time keys
	/// feed the triple DH, and the first message goes out at sender index 0. The result wraps that
	/// message with the keys the receiver needs to repeat the DH.
	/// </summary>
	public byte[] EncryptPreKeyMessage(byte[] recipientIdentityKey,
		byte[] recipientOneTimeKey, byte[] plaintext)
	{
		SecureRandom random = new();
		X25519PrivateKeyParameters baseKeyPrivate = new(random);
		byte[] baseKeyPublic = baseKeyPrivate.GeneratePublicKey().GetEncoded();
		byte[] baseKeyPrivateEncoded = baseKeyPrivate.GetEncoded();

		// Local ratchet is separate from the identity-espoused key.
		X25519PrivateKeyParameters localRatchetKeyPrivate = new(random);
		byte[] localRatchetKeyPublic =
			localRatchetKeyPrivate.GeneratePublicKey().GetEncoded();
		byte[] localRatchetKeyPrivateEncoded =
			localRatchetKeyPrivate.GetEncoded();

		(byte[] rootKey, byte[] senderChainKey) =
			this.CreateOutboundInitialRootAndChain(
				recipientIdentityKey, recipientOneTimeKey,
				baseKeyPrivateEncoded
			);

		// No receiver chain exists yet; the first reply with a new ratchet key creates one in
		// EnsureReceiverChain, using the local ratchet private key stored here.
		this._rootKey = rootKey;
		this._senderChainKey = senderChainKey;
		this._senderChainIndex = 0;
		this._receiverChainKey = null;
		this._receiverChainIndex = 0;
		this._currentLocalRatchetPrivateKey = localRatchetKeyPrivateEncoded;
		this._currentLocalRatchetPublicKey = localRatchetKeyPublic;
		this._currentRemoteRatchetPublicKey = null;
		this.skippedMessageKeys.Clear();

		byte[] ciphertext = this.EncryptWithCurrentSenderChain(plaintext);

		// The envelope fields are 1 for the one-time key, 2 for the base public key, 3 for our
		// identity public key, and 4 for the whole inner message including its MAC.
		byte[] message = CreateProtobufPreKeyMessage(
			recipientOneTimeKey,
			baseKeyPublic,
			this.myIdentityPublicKey,
			ciphertext
		);

		return [MessageType, .. message];
	}

	/// <summary>
	/// Reuses the current sender chain when one exists; after any received ratchet step it is null,
	/// so a new local ratchet key and chain are made first.
	/// </summary>
	public byte[] EncryptMessage(byte[] plaintext)
	{
		if (this._senderChainKey is null)
			this.StartNewSenderChain();

		return this.EncryptWithCurrentSenderChain(plaintext);
	}

	public byte[] DecryptOlmMessage(OlmMessage message)
	{
		// A stored skipped key is tried first, because such a message has an index below the
		// current chain and would otherwise be rejected as a replay.
		if (this.TryGetSkippedMessageKey(message, out var skippedMessageKey))
			return this.DecryptWithMessageKey(message, skippedMessageKey);

		// Switches to a new receiver chain when the message carries an unfamiliar ratchet key, and
		// otherwise keeps the current one.
		this.EnsureReceiverChain(message);

		if (this._receiverChainKey is null ||
			this._currentRemoteRatchetPublicKey is null)
			throw new InvalidOperationException(
				"Olm receiver chain is not initialized."
			);

		// Keys below the current index are reachable only through skippedMessageKeys, so a lower
		// index here means its key was already used or never stored.
		if (message.ChainIndex < this._receiverChainIndex)
			throw new InvalidOperationException(
				$"Olm message replay or missing skipped key for chain index " +
				$"{message.ChainIndex}."
			);

		// For example, with the chain at 4 and a message index of 7, keys for 4, 5 and 6 are
		// stored as skipped and the chain moves to 7.
		this.AdvanceReceiveChainTo(message.ChainIndex);

		(byte[] messageKey, byte[] nextChainKey) =
			DeriveMessageAndNextChainKey(this._receiverChainKey);

		byte[] plaintext = this.DecryptWithMessageKey(message, messageKey);

		// Incrementing equals setting ChainIndex + 1, because AdvanceReceiveChainTo left the index
		// equal to ChainIndex.
		this._receiverChainKey = nextChainKey;
		this._receiverChainIndex++;

		return plaintext;
	}

	/// <summary>
	/// Tags are written as (field, wire type), where wire 2 is length-prefixed bytes and wire 0 is
	/// a varint. The MAC is not in this output; the caller computes it over these bytes, type byte
	/// included.
	/// </summary>
	private static byte[] CreateProtobufOlmMessage(byte[] ratchetKey,
		uint chainIndex, byte[] cipherText)
	{
		ProtobufWriter writer = new();

		writer.WriteTag(1, 2);
		writer.WriteLengthPrefixedBytes(ratchetKey);
		writer.WriteTag(2, 0);
		writer.WriteVarInt(chainIndex);
		writer.WriteTag(4, 2);
		writer.WriteLengthPrefixedBytes(cipherText);

		return [MessageType, ..writer.ToArray()];
	}

	private static byte[] CreateProtobufPreKeyMessage(
		byte[] oneTimeKey, byte[] baseKey, byte[] identityKey, byte[] message)
	{
		ProtobufWriter writer = new();

		writer.WriteTag(1, 2);
		writer.WriteLengthPrefixedBytes(oneTimeKey);
		writer.WriteTag(2, 2);
		writer.WriteLengthPrefixedBytes(baseKey);
		writer.WriteTag(3, 2);
		writer.WriteLengthPrefixedBytes(identityKey);
		writer.WriteTag(4, 2);
		writer.WriteLengthPrefixedBytes(message);

		return writer.ToArray();
	}

	/// <summary>
	/// Recomputes the HMAC over the bytes before the MAC and compares the first 8 bytes; an
	/// expected MAC of any other length never matches.
	/// </summary>
	private static bool VerifyMac(byte[] rawMessage,
		byte[] macKey, byte[] expectedMac)
	{
		byte[] computedMac = CryptoUtility.HmacSha256(macKey, rawMessage).Take(..TruncatedMacLength).ToArray();

		return computedMac.AsSpan().SequenceEqual(expectedMac);
	}

	/// <summary>
	/// Null chain and ratchet fields are written as zero-length byte strings, which Init turns back
	/// into null; skipped message keys are not written, so they are lost across a save and load.
	/// </summary>
	public byte[] ToBinary()
	{
		ProtobufWriter writer = new();

		writer.WriteTag(1, 2);
		writer.WriteLengthPrefixedBytes(this.myIdentityPrivateKey);
		writer.WriteTag(2, 2);
		writer.WriteLengthPrefixedBytes(this.myIdentityPublicKey);
		writer.WriteTag(3, 2);
		writer.WriteLengthPrefixedBytes(this.myEphemeralPrivateKey);
		writer.WriteTag(4, 2);
		writer.WriteLengthPrefixedBytes(this._rootKey ?? []);
		writer.WriteTag(5, 2);
		writer.WriteLengthPrefixedBytes(this._senderChainKey ?? []);
		writer.WriteTag(6, 0);
		writer.WriteVarInt(this._senderChainIndex);
		writer.WriteTag(7, 2);
		writer.WriteLengthPrefixedBytes(this._currentLocalRatchetPublicKey ?? []);
		writer.WriteTag(8, 2);
		writer.WriteLengthPrefixedBytes(this._currentLocalRatchetPrivateKey ?? []);
		writer.WriteTag(9, 2);
		writer.WriteLengthPrefixedBytes(this._receiverChainKey ?? []);
		writer.WriteTag(10, 0);
		writer.WriteVarInt(this._receiverChainIndex);
		writer.WriteTag(11, 2);
		writer.WriteLengthPrefixedBytes(this._currentRemoteRatchetPublicKey ?? []);
		
		return writer.ToArray();
	}

	/// <summary>
	/// Fields may arrive in any order, a later duplicate overwrites an earlier one, and unknown
	/// field and wire pairs are skipped. Only the three identity and one-time keys are required.
	/// </summary>
	public static OlmSession FromBinary(byte[] data)
	{
		ProtobufReader reader = new(data);

		byte[]? myIdentityPrivateKey = null;
		byte[]? myIdentityPublicKey = null;
		byte[]? myEphemeralPrivateKey = null;

		byte[] rootKey = [];
		byte[] senderChainKey = [];
		uint senderChainIndex = 0;
		byte[] currentLocalRatchetPublicKey = [];
		byte[] currentLocalRatchetPrivateKey = [];
		byte[] receiverChainKey = [];
		uint receiverChainIndex = 0;
		byte[] currentRemoteRatchetPublicKey = [];

		while (!reader.End)
		{
			// A tag is field << 3 | wire type; for example, 0x22 (34) gives field 4, wire 2, which
			// is the root key.
			uint tag = reader.ReadVarInt();
			uint field = tag >> 3;
			int wire = (int)(tag & 7);

			if (field == 1 && wire == 2)
				myIdentityPrivateKey = reader.ReadLengthPrefixedBytes();
			else if (field == 2 && wire == 2)
				myIdentityPublicKey = reader.ReadLengthPrefixedBytes();
			else if (field == 3 && wire == 2)
				myEphemeralPrivateKey = reader.ReadLengthPrefixedBytes();
			else if (field == 4 && wire == 2)
				rootKey = reader.ReadLengthPrefixedBytes();
			else if (field == 5 && wire == 2)
				senderChainKey = reader.ReadLengthPrefixedBytes();
			else if (field == 6 && wire == 0)
				senderChainIndex = reader.ReadVarInt();
			else if (field == 7 && wire == 2)
				currentLocalRatchetPublicKey = reader.ReadLengthPrefixedBytes();
			else if (field == 8 && wire == 2)
				currentLocalRatchetPrivateKey = reader.ReadLengthPrefixedBytes();
			else if (field == 9 && wire == 2)
				receiverChainKey = reader.ReadLengthPrefixedBytes();
			else if (field == 10 && wire == 0)
				receiverChainIndex = reader.ReadVarInt();
			else if (field == 11 && wire == 2)
				currentRemoteRatchetPublicKey = reader.ReadLengthPrefixedBytes();
			else
				reader.SkipField(wire);
		}

		if (myIdentityPrivateKey is null)
			throw new InvalidOperationException(
				"Missing Olm session identity private key."
			);

		if (myIdentityPublicKey is null)
			throw new InvalidOperationException(
				"Missing Olm session identity public key."
			);

		if (myEphemeralPrivateKey is null)
			throw new InvalidOperationException(
				"Missing Olm session one-time private key."
			);

		// The constructor checks the 32-byte length of the three required keys, so a record with a
		// wrong-length key throws ArgumentException here.
		OlmSession session = new(
			myIdentityPrivateKey,
			myIdentityPublicKey,
			myEphemeralPrivateKey
		);

		session.Init(
			rootKey,
			senderChainKey,
			senderChainIndex,
			currentLocalRatchetPublicKey,
			currentLocalRatchetPrivateKey,
			receiverChainKey,
			receiverChainIndex,
			currentRemoteRatchetPublicKey
		);

		return session;
	}

	/// <summary>
	/// Maps each zero-length chain or ratchet field back to null, so null tests such as
	/// EncryptMessage's treat that chain as missing; the root key is stored as read, even when
	/// empty.
	/// </summary>
	private void Init(byte[] rootKey, byte[] senderChainKey,
		uint senderChainIndex, byte[] currentLocalRatchetPublicKey,
		byte[] currentLocalRatchetPrivateKey, byte[] receiverChainKey,
		uint receiverChainIndex, byte[] currentRemoteRatchetPublicKey)
	{
		this._rootKey = rootKey;
		this._senderChainKey = 
			senderChainKey.Length is 0 ? null : senderChainKey;
		this._senderChainIndex = senderChainIndex;
		this._currentLocalRatchetPublicKey = 
			currentLocalRatchetPublicKey.Length is 0 ? null : currentLocalRatchetPublicKey;
		this._currentLocalRatchetPrivateKey = 
			currentLocalRatchetPrivateKey.Length is 0 ? null : currentLocalRatchetPrivateKey;
		this._receiverChainKey = 
			receiverChainKey.Length is 0 ? null : receiverChainKey;
		this._receiverChainIndex = receiverChainIndex;
		this._currentRemoteRatchetPublicKey = 
			currentRemoteRatchetPublicKey.Length is 0 ? null : currentRemoteRatchetPublicKey;
		this.skippedMessageKeys.Clear();
	}

	/// <summary>
	/// Walks the receiver chain forward to targetChainIndex, storing each message key it passes
	/// under the current remote ratchet key; a target at or below the current index does nothing.
	/// </summary>
	private void AdvanceReceiveChainTo(uint targetChainIndex)
	{
		// For example, from index 5 a target of 2005 (gap 2000) is allowed and stores 2000 keys,
		// while 2006 throws. The first test keeps the uint subtraction from wrapping when the
		// target is behind.
		if (targetChainIndex > this._receiverChainIndex &&
			targetChainIndex - this._receiverChainIndex > MaxMessageGap)
			throw new InvalidOperationException(
				$"Olm message chain index {targetChainIndex} is too far ahead " +
				$"of the receiver chain."
			);

		while (this._receiverChainIndex < targetChainIndex)
		{
			(byte[] messageKey, byte[] nextChainKey) =
				DeriveMessageAndNextChainKey(this._receiverChainKey!);

			string skippedKeyId = GetSkippedMessageKeyId(
					this._currentRemoteRatchetPublicKey!,
					this._receiverChainIndex
				);

			this.skippedMessageKeys[skippedKeyId] = messageKey;
			this._receiverChainKey = nextChainKey;
			this._receiverChainIndex++;
		}
	}

	/// <summary>
	/// Expands the message key into an AES key, a MAC key and an IV, and checks the MAC before
	/// touching the ciphertext, so altered bytes are never decrypted.
	/// </summary>
	private byte[] DecryptWithMessageKey(OlmMessage message, byte[] messageKey)
	{
		(byte[] aesKey, byte[] macKey, byte[] aesInitialisationVector) =
			KeyBackupRestorer.DeriveKeys(messageKey, OlmKeysInfo);

		if (!VerifyMac(message.RawMessageWithoutMac, macKey, message.Mac))
			throw new InvalidOperationException("Olm MAC validation failed.");

		// The ciphertext must be whole 16-byte blocks; for example, 48 bytes passes and 50 throws.
		if (message.CipherText.Length % 16 is not 0)
			throw new InvalidOperationException("Ciphertext length invalid.");

		return CryptoUtility.AesCbc(
			aesKey,
			aesInitialisationVector,
			message.CipherText,
			forEncryption: false
		);
	}

	/// <summary>
	/// The three ECDH results are joined in the same order as in CreateOutboundInitialRootAndChain,
	/// and each equals its counterpart there (our one-time key with their identity key matches
	/// their identity key with our one-time key), so both sides reach the same secret.
	/// </summary>
	private (byte[] RootKey, byte[] ReceiverChainKey) 
		CreateInboundInitialRootAndChain(
		byte[] senderIdentityPublicKey, byte[] senderBaseKey)
	{
		// DH1 = ECDH(our ephemeral/OTK private, their identity key)
		// DH2 = ECDH(our identity private, their base key)
		// DH3 = ECDH(our ephemeral/OTK private, their base key)
		byte[] dh1 = CryptoUtility.ECDH(
			this.myEphemeralPrivateKey, senderIdentityPublicKey);
		byte[] dh2 = CryptoUtility.ECDH(
			this.myIdentityPrivateKey, senderBaseKey);
		byte[] dh3 = CryptoUtility.ECDH(
			this.myEphemeralPrivateKey, senderBaseKey);

		byte[] sharedSecret = [.. dh1, .. dh2, .. dh3];
		return DeriveRootAndChainKey(
			salt: null,
			sharedSecret,
			OlmRootInfo
		);
	}

	/// <summary>
	/// Mirrors the inbound derivation, because swapping which side holds each private key leaves
	/// every ECDH value unchanged. The second returned key is used as the sender chain.
	/// </summary>
	private (byte[] RootKey, byte[] ReceiverChainKey) 
		CreateOutboundInitialRootAndChain(
		byte[] recipientIdentityKey, byte[] recipientOneTimeKey,
		byte[] baseKeyPrivate)
	{
		// DH1 = ECDH(our identity private, their one-time key)
		// DH2 = ECDH(our base key private, their identity key)
		// DH3 = ECDH(our base key private, their one-time key)
		byte[] dh1 = CryptoUtility.ECDH(
			this.myIdentityPrivateKey, recipientOneTimeKey);
		byte[] dh2 = CryptoUtility.ECDH(
			baseKeyPrivate, recipientIdentityKey);
		byte[] dh3 = CryptoUtility.ECDH(
			baseKeyPrivate, recipientOneTimeKey);

		byte[] sharedSecret = [.. dh1, .. dh2, .. dh3];
		return DeriveRootAndChainKey(
			salt: null,
			sharedSecret,
			OlmRootInfo
		);
	}

	/// <summary>
	/// Derives this index's message key, encrypts, frames the ciphertext with the local ratchet
	/// public key and index, then appends the truncated MAC computed over that frame.
	/// </summary>
	private byte[] EncryptWithCurrentSenderChain(byte[] plaintext)
	{
		if (this._senderChainKey is null)
			throw new InvalidOperationException(
				"Olm sender chain is not initialized."
			);

		if (this._currentLocalRatchetPublicKey is null)
			throw new InvalidOperationException(
				"Olm local ratchet key is not initialized."
			);

		(byte[] messageKey, byte[] nextChainKey) =
			DeriveMessageAndNextChainKey(this._senderChainKey);

		(byte[] aesKey, byte[] macKey, byte[] aesInitialisationVector) =
			KeyBackupRestorer.DeriveKeys(
				messageKey, OlmKeysInfo
			);

		byte[] ciphertext = CryptoUtility.AesCbc(
			aesKey, aesInitialisationVector, plaintext, forEncryption: true
		);

		byte[] message = CreateProtobufOlmMessage(
			this._currentLocalRatchetPublicKey,
			this._senderChainIndex,
			ciphertext
		);

		byte[] mac = CryptoUtility.HmacSha256(macKey, message).Take(..TruncatedMacLength).ToArray();

		// The chain advances only after the message is fully built; for example, sending at index
		// 0 leaves the index at 1.
		this._senderChainKey = nextChainKey;
		this._senderChainIndex++;

		return [.. message, .. mac];
	}

	/// <summary>
	/// Sending-side ratchet step: a fresh local ratchet key is DH'd with the peer's current ratchet
	/// key and mixed into the root key. The peer repeats this in EnsureReceiverChain when it sees
	/// the new public key.
	/// </summary>
	private void StartNewSenderChain()
	{
		if (this._rootKey is null)
			throw new InvalidOperationException(
				"Olm root key is not initialized."
			);

		if (this._currentRemoteRatchetPublicKey is null)
			throw new InvalidOperationException(
				"Olm remote ratchet key is not initialized."
			);

		X25519PrivateKeyParameters newLocalRatchetPrivate = new(new SecureRandom());

		byte[] privateKey = newLocalRatchetPrivate.GetEncoded();
		byte[] publicKey = newLocalRatchetPrivate.GeneratePublicKey().GetEncoded();

		byte[] sharedSecret = CryptoUtility.ECDH(
			privateKey, this._currentRemoteRatchetPublicKey
		);

		(byte[] rootKey, byte[] senderChainKey) = DeriveRootAndChainKey(
			this._rootKey, sharedSecret, OlmRatchetInfo
		);

		this._rootKey = rootKey;
		this._senderChainKey = senderChainKey;
		this._senderChainIndex = 0;
		this._currentLocalRatchetPrivateKey = privateKey;
		this._currentLocalRatchetPublicKey = publicKey;
	}

	/// <summary>
	/// Receiving-side ratchet step: a new remote ratchet key is DH'd with our current local ratchet
	/// private key, giving a new root and a receiver chain at index 0.
	/// </summary>
	private void EnsureReceiverChain(OlmMessage message)
	{
		if (this._currentRemoteRatchetPublicKey is not null &&
			this._currentRemoteRatchetPublicKey.AsSpan()
				.SequenceEqual(message.RatchetKey))
			return;

		if (this._rootKey is null)
			throw new InvalidOperationException(
				"Olm root key is not initialized."
			);

		if (this._currentLocalRatchetPrivateKey is null)
			throw new InvalidOperationException(
				"Olm local ratchet private key is not initialized."
			);

		byte[] sharedSecret = CryptoUtility.ECDH(
				this._currentLocalRatchetPrivateKey,
				message.RatchetKey
			);

		(byte[] rootKey, byte[] receiverChainKey) =
			DeriveRootAndChainKey(this._rootKey, sharedSecret, OlmRatchetInfo);

		this._rootKey = rootKey;
		this._receiverChainKey = receiverChainKey;
		this._receiverChainIndex = 0;
		this._currentRemoteRatchetPublicKey = message.RatchetKey;
		// Clearing the sender chain forces the next EncryptMessage to make a new local ratchet
		// key, so our ratchet key changes after every received ratchet step.
		this._senderChainKey = null;
		this._senderChainIndex = 0;
	}

	/// <summary>
	/// Each stored key serves one message, because it is removed on lookup; decrypting the same
	/// message again cannot use it.
	/// </summary>
	private bool TryGetSkippedMessageKey(OlmMessage message,
		out byte[] messageKey)
	{
		string keyId = GetSkippedMessageKeyId(message.RatchetKey, message.ChainIndex);

		if (this.skippedMessageKeys.TryGetValue(keyId, out messageKey))
		{
			this.skippedMessageKeys.Remove(keyId);
			return true;
		}

		messageKey = [];
		return false;
	}

	/// <summary>
	/// The id is the base64 ratchet key, a bar and the decimal index, for example
	/// "&lt;base64&gt;|7"; the invariant culture keeps the digits identical whatever the current
	/// culture is.
	/// </summary>
	private static string GetSkippedMessageKeyId(byte[] ratchetKey,
		uint chainIndex) =>
		$"{Convert.ToBase64String(ratchetKey)}|" +
		$"{chainIndex.ToString(CultureInfo.InvariantCulture)}";

	/// <summary>
	/// Both outputs come from the same chain key with different one-byte inputs, and callers then
	/// replace the old chain key with the second output.
	/// </summary>
	private static (byte[] MessageKey, byte[] NextChainKey)
		DeriveMessageAndNextChainKey(byte[] chainKey) =>
		(CryptoUtility.HmacSha256(chainKey, MessageKeySeed),
			CryptoUtility.HmacSha256(chainKey, NextChainKeySeed));

	/// <summary>
	/// The salt is null for the initial pre-key derivation and the old root key for ratchet steps;
	/// the 64-byte output splits into the root key (bytes 0–31) and the chain key (32–63).
	/// </summary>
	private static (byte[] RootKey, byte[] ReceiverChainKey) 
		DeriveRootAndChainKey(byte[]? salt,
		byte[] sharedSecret, string info)
	{
		byte[] derived = CryptoUtility.HKDF(
			salt, sharedSecret, Encoding.UTF8.GetBytes(info),
			length: HkdfOutputLength
		);

		return (
			derived.Take(..RootOrChainKeyLength).ToArray(),
			derived.Take(RootOrChainKeyLength..HkdfOutputLength).ToArray()
		);
	}
}
