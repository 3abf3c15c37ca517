/*
 * Supplies a named image's data as a stream that callers hand back through CloseDataStream.
 */
using System.IO;

namespace RenriVel.UI.Mail.ImageHandlers;

public interface IImageHandler
{
    string GetName();

    Stream GetDataStream();

    void CloseDataStream(Stream stream);
}
