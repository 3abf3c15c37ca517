/*
 * Parses and produces exported session keys in one binary layout: a version byte, a big-endian
 * 32-bit key index, four 32-byte ratchet parts, a 32-byte public key and, for version 2, a 64-byte
 * signature. Create reads that layout from base64 text and pairs it with a private key supplied by
 * the caller. CreateNew makes fresh ratchet material and an Ed25519 key pair and signs the layout.
 * ToBytes and ToBase64 write the layout back.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace RenriVel.Protocols.Matrix.Encryption;

public class SessionKey
{
    public byte Version { get; }

    public Ratchet Ratchet { get; }

    public byte[] PublicKey { get; }

    public byte[] PrivateKey { get; }

    public string PublicKeyBase64 => Convert.ToBase64String(PublicKey).TrimEnd('=');
    
    public byte[]? Signature { get; }

    private SessionKey(byte version, Ratchet ratchet, byte[] publicKey, byte[] privateKey, byte[] signature)
    {
        Version = version;
        Ratchet = ratchet;
        PublicKey = publicKey;
        PrivateKey = privateKey;
        Signature = signature;
    }

    /// <summary>
    /// Offsets traced: version at 0, index at 1–4, ratchet parts at 5, 37, 69 and 101, public key
    /// at 133 and signature at 165, so a version 2 export is 229 bytes and a version 1 export is
    /// 165. Any version byte other than 1 or 2 throws before further parsing.
    /// </summary>
    public static SessionKey Create(string sessionKey, byte[] privateKey)
    {
        var sessionKeyBase64 = Base64.AsArray(sessionKey);
        var version = sessionKeyBase64[0];
        if (version != 1 && version != 2)
            throw new InvalidOperationException($"Unexpected session export format version {version}");
        
        var keyIndex = BinaryPrimitives.ReadUInt32BigEndian(sessionKeyBase64.AsSpan(1, 4));
        var offset = 5;
        var ratchets = new byte[4][];

        for (var i = 0; i < 4; i++)
        {
            ratchets[i] = sessionKeyBase64.Take(offset..(offset + 32)).ToArray();
            offset += 32;
        }
        
        var publicKey = sessionKeyBase64.Take(offset..(offset + 32)).ToArray();
        offset += 32;
        
        // Stays null for version 1, which the nullable Signature property and ToBytes both allow
        // for.
        byte[] signature = null;
        if (version == 2)
            signature = sessionKeyBase64.Take(offset..(offset + 64)).ToArray();

        var ratchet = new Ratchet(keyIndex, ratchets);

        return new SessionKey(version, ratchet, publicKey, privateKey, signature);
    }
    
    public static SessionKey CreateNew()
    {
        var secureRandom = CryptoUtility.GetSecureRandom(32);
        
        var ratchets = new byte[4][];
        
        for (byte i = 0; i < 4; i++)
        {
            // Each of the four parts is the 32-byte HMAC-SHA256 of the random secret and the
            // single byte i, so the parts differ while coming from one secret.
            var part = CryptoUtility.HmacSha256(secureRandom, [i]);
            
            ratchets[i] = part;
        }
        
        var keyPair = KeysGenerator.GenerateEd25519KeyPair();
        var privateKey = keyPair.GetPrivateKeyBytes();
        var publicKey = keyPair.GetPublicKeyBytes();

        const byte version = 2;
        var ratchet = new Ratchet(0, ratchets);
        var keyIndexBytes = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(keyIndexBytes, ratchet.CurrentIndex);

        // These are the same bytes ToBytes writes ahead of the signature, so the signature covers
        // the version, index 0, the ratchet data and the public key.
        var dataList = new List<byte>([version]);
        dataList.AddRange(keyIndexBytes);
        dataList.AddRange(ratchet.Ratchets);
        dataList.AddRange(publicKey);
        
        var data = dataList.ToArray();
        
        // SignKeyByEd25519 returns unpadded base64 text, which is decoded back to raw bytes for
        // storage.
        var signature = Base64.AsArray(VerificationKeysGenerator.SignKeyByEd25519(privateKey, data));

        return new SessionKey(version, ratchet, publicKey, privateKey, signature);
    }
    
    public byte[] ToBytes(byte? version = null)
    {
        //    version: UInt8 = 1
        //    key_index: UInt32
        //    group_key: Uint8[128]
        //    public_key: Uint8[32]
        //    signatures: Uint8[64]
        
        version ??= Version;

        using var stream = new MemoryStream();
        stream.WriteByte(version.Value);

        var keyIndexBytes = new byte[4];
        BinaryPrimitives.WriteUInt32BigEndian(keyIndexBytes, Ratchet.CurrentIndex);

        stream.Write(keyIndexBytes);
        stream.Write(Ratchet.Ratchets);
        stream.Write(PublicKey);

        // Asking for version 1 drops the signature even when one is held, and version 2 without a
        // signature yields an unsigned body.
        if (Signature != null && version is 2)
            stream.Write(Signature);

        return stream.ToArray();
    }

    public string ToBase64(byte? version = null)
    {
        return Convert.ToBase64String(ToBytes(version)).TrimEnd('=');
    }
}
