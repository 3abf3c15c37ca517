/*
 * Exception with an optional message that carries an UploadSizeLimit value set through its public
 * setter.
 */
namespace RenriVel.Protocols.Matrix;

public class FileSizeException : Exception
{
    public long UploadSizeLimit { get; set; }

    public FileSizeException()
    {

    }

    public FileSizeException(string message)
        : base(message)
    {
    }
}
