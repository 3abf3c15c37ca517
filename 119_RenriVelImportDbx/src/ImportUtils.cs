/*
 * Fills a packed struct by reading exactly its marshalled size in bytes and marshalling those
 * bytes into a T.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;


namespace RenriVel.Import.Dbx;

internal static class ImportUtils
{
    public static T ReadStruct<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.NonPublicConstructors | DynamicallyAccessedMemberTypes.PublicConstructors)] T>(BinaryReader reader)
    {
        int size = Marshal.SizeOf<T>();
        byte[] bytes = reader.ReadBytes(size);
        // ReadBytes returns fewer bytes at the end of the stream, so a short read throws instead
        // of marshalling a partial struct.
        if (bytes.Length < size)
        {
            throw new EndOfStreamException();
        }

        GCHandle gCHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            return Marshal.PtrToStructure<T>(gCHandle.AddrOfPinnedObject());
        }
        finally
        {
            gCHandle.Free();
        }
    }
}
