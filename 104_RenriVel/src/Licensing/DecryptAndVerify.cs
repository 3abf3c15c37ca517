/*
 * Decrypts licence text with one RSA key and checks its signature with another. It handles two
 * layouts: a length-prefixed binary layout behind a single Base64 decode, and an older layout of
 * separately Base64-encoded chunks that hold UTF-32 XML. A constructor must load both keys before
 * either method is called. The keys live in static fields, so every instance uses the keys loaded
 * most recently, and disposing any instance clears them for all. Each method reports its own
 * failures through the error reporter and returns false rather than throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ReporterMode = RenriVel.ErrorReporter.ReporterMode;

namespace RenriVel.Licensing
{
#nullable enable
  public class DecryptAndVerify : IDisposable
  {
    /// <summary>
    /// Checks the signature over the decrypted licence body.
    /// </summary>
    private static RSA? signAlgorithm;
    /// <summary>
    /// Must hold the private part of the key, since both decrypting methods call Decrypt with it.
    /// </summary>
    private static RSA? encryptAlgorithm;
    private readonly string? ecdsaKeyXml;

    /// <summary>Also takes the licence server's ECDSA key, which checks the signed (V2) licences.</summary>
    public DecryptAndVerify(string signKeyXml, string encryptKeyXml, string? ecdsaKeyXml)
      : this(signKeyXml, encryptKeyXml)
    {
      this.ecdsaKeyXml = ecdsaKeyXml;
    }

    /// <summary>
    /// The signed (V2) layout is not known here, so no V2 licence verifies: the text is refused and
    /// nothing is returned, whatever the key.
    /// </summary>
    public bool DecodeAndVerifyStringV2(string inputString, [NotNullWhen(true)] out string? decryptedText)
    {
      decryptedText = null;
      return false;
    }

    /// <summary>Releases the algorithms this instance loaded; a later instance loads them again.</summary>
    public void Dispose()
    {
      signAlgorithm?.Dispose();
      signAlgorithm = null;
      encryptAlgorithm?.Dispose();
      encryptAlgorithm = null;
    }

    /// <summary>
    /// Replaces both static keys. A TypeInitializationException raised while creating or loading
    /// them is rethrown as a CryptographicException, so callers catch one exception type.
    /// </summary>
    public DecryptAndVerify(string signKeyXml, string encryptKeyXml)
    {
      try
      {
        signAlgorithm = RSA.Create();
        signAlgorithm.FromXmlString(signKeyXml);
        encryptAlgorithm = RSA.Create();
        encryptAlgorithm.FromXmlString(encryptKeyXml);
      }
      catch (TypeInitializationException ex)
      {
        throw new CryptographicException(ex.Message, ex);
      }
    }

    /// <summary>
    /// The input is one Base64 string whose bytes are a run of RSA-OAEP (SHA-1) ciphertext blocks,
    /// each as long as the key in bytes. The joined plaintext is an Int32 body length, the body, an
    /// Int32 signature length and the signature, and the result is whether the sign key verifies
    /// the body with SHA-1 and PKCS#1 v1.5.
    /// </summary>
    public bool DecryptAndVerifyString(string inputString, [NotNullWhen(true)] out string? decryptedText)
    {
      try
      {
        byte[] encryptedBytes = Convert.FromBase64String(inputString);
        // Example: a 2048-bit key gives 256-byte blocks, and 600 input bytes give (600 + 255) /
        // 256 = 3 blocks of 256, 256 and 88 bytes; a short last block is still passed to Decrypt
        // as it is.
        int blockSize = encryptAlgorithm.KeySize / 8;
        int blockCount = (encryptedBytes.Length + blockSize - 1) / blockSize;
        using (MemoryStream memoryStream = new MemoryStream())
        {
          for (int index = 0; index < blockCount; ++index)
          {
            byte[] block = new byte[encryptedBytes.Length - blockSize * index > blockSize ? blockSize : encryptedBytes.Length - blockSize * index];
            Buffer.BlockCopy(encryptedBytes, blockSize * index, block, 0, block.Length);
            byte[] decryptedBlock = encryptAlgorithm.Decrypt(block, RSAEncryptionPadding.OaepSHA1);
            memoryStream.Write(decryptedBlock, 0, decryptedBlock.Length);
          }
          // Rewinding lets the reader start at the first length prefix instead of at the end of
          // the written data.
          memoryStream.Position = 0L;
          using (BinaryReader binaryReader = new BinaryReader(memoryStream))
          {
            // BinaryReader reads the lengths as little-endian Int32, and ReadBytes returns fewer
            // bytes than asked when the data runs out rather than failing.
            int bodyLength = binaryReader.ReadInt32();
            byte[] body = binaryReader.ReadBytes(bodyLength);
            int signatureLength = binaryReader.ReadInt32();
            byte[] signature = binaryReader.ReadBytes(signatureLength);
            // The text is set before verification, so it is filled even when the method returns
            // false.
            decryptedText = Encoding.UTF8.GetString(body);
            return signAlgorithm.VerifyData(body, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
          }
        }
      }
      catch (Exception ex)
      {
        // Bad Base64, a failed decryption or a stream too short for a length prefix all end here.
        // The exception is shown to the user in a form, and the method falls through to return
        // false.
        Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.ShowForm);
      }
      decryptedText = (string?) null;
      return false;
    }

    /// <summary>
    /// Older layout: the string is cut into fixed-length Base64 pieces, and each piece decrypts to
    /// part of a UTF-32 XML document whose "sign" and "body" elements hold a Base64 signature and
    /// the licence text.
    /// </summary>
    public bool DecryptAndVerifyStringV1(string inputString, [NotNullWhen(true)] out string? decryptedText)
    {
      try
      {
        // The piece length is the Base64 length of one key-sized block, 4 characters per 3 bytes
        // plus 4 for a padded remainder. A 2048-bit key gives 256 / 3 * 4 + 4 = 344, and a
        // 3072-bit key gives 384 / 3 * 4 = 512.
        int length = encryptAlgorithm.KeySize / 8 % 3 != 0 ? encryptAlgorithm.KeySize / 8 / 3 * 4 + 4 : encryptAlgorithm.KeySize / 8 / 3 * 4;
        // Integer division drops any trailing characters that do not fill a whole piece.
        int chunkCount = inputString.Length / length;
        MemoryStream memoryStream = new MemoryStream();
        for (int index = 0; index < chunkCount; ++index)
        {
          byte[] encryptedChunk = Convert.FromBase64String(inputString.Substring(length * index, length));
          byte[] decryptedChunk = encryptAlgorithm.Decrypt(encryptedChunk, RSAEncryptionPadding.OaepSHA1);
          memoryStream.Write(decryptedChunk, 0, decryptedChunk.Length);
        }
        using (StringReader input = new StringReader(Encoding.UTF32.GetString(memoryStream.ToArray())))
        {
          using (XmlTextReader xmlTextReader = new XmlTextReader((TextReader) input))
          {
            // With a null resolver the reader does not fetch external entities or DTDs named in
            // the document.
            xmlTextReader.XmlResolver = null;
            string base64String = string.Empty;
            string body = string.Empty;
            string elementName = string.Empty;
            // elementName holds the most recent start tag, so text is kept only when it follows an
            // opening "sign" or "body" tag with no other element between. A later text node for
            // the same element overwrites the earlier one.
            while (xmlTextReader.Read())
            {
              switch (xmlTextReader.NodeType)
              {
                case XmlNodeType.Element:
                  elementName = xmlTextReader.Name;
                  continue;
                case XmlNodeType.Text:
                  if (elementName == "sign")
                  {
                    base64String = xmlTextReader.Value;
                    continue;
                  }
                  if (elementName == "body")
                  {
                    body = xmlTextReader.Value;
                    continue;
                  }
                  continue;
                default:
                  continue;
              }
            }
            // A missing signature or body is reported like any other failure and gives false.
            if (base64String == string.Empty || body == string.Empty)
              throw new FormatException("Invalid License Format");
            decryptedText = body;
            // Here the signature covers the UTF-32 bytes of the body, not UTF-8 as in the newer
            // layout.
            return signAlgorithm.VerifyData(Encoding.UTF32.GetBytes(body), Convert.FromBase64String(base64String), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
          }
        }
      }
      catch (Exception ex)
      {
        Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.ShowForm);
        decryptedText = (string?) null;
        return false;
      }
    }
  }
}
