/*
 * Declares the platform media operations: picking photos or documents, taking photos, opening and
 * sharing files, and managing temporary folders. Picking and capture return FileResult collections
 * asynchronously. The picking, capture and open methods take the Page to present from.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace RenriVel.Mobile.Services
{
    public interface IMediaService
    {
        Task<IEnumerable<FileResult>> PickPhotosAsync(Page page, int selectionLimit = 0, bool onlyImages = false, bool allowResize = false);

        Task<IEnumerable<FileResult>> PickDocumentsAsync(Page page);

        Task<IEnumerable<FileResult>> TakePhotosAsync(Page page);

        Task OpenDocumentAsync(Page page, string path);

        Task ShareFile(string fileName, Stream stream, string contentType = "");

        Task ShareFile(List<ShareFile> shareFile);

        Task ClearPickDocumentsTmpFolder();

        string GetUniqueTempDir();
    }
}
