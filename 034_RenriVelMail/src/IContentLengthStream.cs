/*
 * Lets a stream expose a content length as a long value.
 */
namespace RenriVel.Mail;

public interface IContentLengthStream
{
    long ContentLength { get; }
}
