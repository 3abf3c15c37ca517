/*
 * Reads the fixed-size header at the current stream position as 2351 native-order uints and
 * exposes two of its words as tree offsets: RootNodePtr for a folder file's message tree and
 * Index2NodePtr for the folder tree of folders.dbx.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace RenriVel.Import.Dbx;

internal class FileHeader
{
    private readonly FileHeaderStruct buffer = new FileHeaderStruct();

    public uint RootNodePtr
    {
        get
        {
            return buffer.Data[57];
        }
    }

    public uint Index2NodePtr
    {
        get
        {
            return buffer.Data[59];
        }
    }

    internal FileHeader(Stream inputStream)
    {
        using BinaryReader binaryReader = new BinaryReader(inputStream, Encoding.UTF8, true);
        // Both callers pass a freshly opened stream, so reading starts at offset 0, and leaveOpen
        // keeps the stream usable afterwards.
        buffer = ImportUtils.ReadStruct<FileHeaderStruct>(binaryReader);
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct FileHeaderStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2351)]
        internal uint[] Data;
    }
}
