// Operations the WebDAV cloud storage providers (ownCloud, NextCloud, IceWarp) share, which the first commit names
// but does not hold.
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.CloudStorage.Common;

internal static class CommonOperations
{
    /// <summary>
    /// The address in the WebDAV folder to upload the file to, and its name there: the file's own name when the
    /// folder does not hold it yet, else the first free "name (n).ext". Both are null when the server answers the
    /// check with an error.
    /// </summary>
    public static async Task<(Uri? TargetUri, string? FileName)> GetWebDavUploadUriAndFilename(HttpClient httpClient, Uri folderUri, string fileName,
        CancellationToken cancellationToken)
    {
        string name = Path.GetFileNameWithoutExtension(fileName);
        string extension = Path.GetExtension(fileName);
        string candidate = fileName;
        for (int n = 1; ; n++)
        {
            Uri targetUri = new(folderUri, Uri.EscapeDataString(candidate));
            using HttpRequestMessage request = new(HttpMethod.Head, targetUri);
            using HttpResponseMessage response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.NotFound)
                return (targetUri, candidate);
            if (!response.IsSuccessStatusCode)
                return (null, null);
            candidate = $"{name} ({n}){extension}";
        }
    }
}
