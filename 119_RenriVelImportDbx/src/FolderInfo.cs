/*
 * Reads one folder record from folders.dbx at an absolute offset and exposes its fields by index
 * through IndexedInfo, which decodes the whole record once in the constructor. Numeric fields that
 * the record omits come back as uint.MaxValue and string fields as empty. Importer reads
 * uint.MaxValue in Parent as a top-level folder, and MailItemCollection reads it in the counts as
 * zero.
 */
using System.IO;


namespace RenriVel.Import.Dbx;

internal class FolderInfo
{
    private readonly IndexedInfo indexedInfo;

    public uint Id
    {
        get
        {
            return this.indexedInfo.ToUint(0x00);
        }
    }

    public uint Parent
    {
        get
        {
            return this.indexedInfo.ToUint(0x01);
        }
    }

    public string Name
    {
        get
        {
            return this.indexedInfo.ToString(0x02);
        }
    }

    public string FileName
    {
        get
        {
            return this.indexedInfo.ToString(0x03);
        }
    }

    public string DataStore
    {
        get
        {
            return this.indexedInfo.ToString(0x05);
        }
    }

    public uint Count
    {
        get
        {
            return this.indexedInfo.ToUint(0x07);
        }
    }

    public uint CountUnseen
    {
        get
        {
            return this.indexedInfo.ToUint(0x08);
        }
    }

    public uint SpecialType
    {
        get
        {
            return this.indexedInfo.ToUint(0x09);
        }
    }

    internal FolderInfo(Stream inputStream, long offset)
    {
        this.indexedInfo = new IndexedInfo(inputStream, offset);
    }
}
