/*
 * Contract for a file-backed cache that creates an AES instance and maps file names to full paths.
 */
using System.Security.Cryptography;

namespace RenriVel.UI;

internal interface IFileBasedCache
{
    Aes CreateAes();
    
    string GetFullPath(string filename);
}
