namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct PROPVARIANT_unmanaged
    {
        public PROPVARIANT_unmanaged._Anonymous_e__Union_unmanaged Anonymous;
        [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Union_unmanaged
        {
            [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
            public PROPVARIANT_unmanaged._Anonymous_e__Union_unmanaged._Anonymous_e__Struct_unmanaged Anonymous;
            [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
            public Windows.Win32.Foundation.DECIMAL decVal;
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
            public struct _Anonymous_e__Struct_unmanaged
            {
                public Windows.Win32.System.Variant.VARENUM vt;
                public ushort wReserved1;
                public ushort wReserved2;
                public ushort wReserved3;
                public PROPVARIANT_unmanaged._Anonymous_e__Union_unmanaged._Anonymous_e__Struct_unmanaged._Anonymous_e__Union_unmanaged Anonymous;
                [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
                [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
                public struct _Anonymous_e__Union_unmanaged
                {
                    // Byte.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.CHAR cVal;
                    // Unsigned character.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public byte bVal;
                    // 2-byte signed integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public short iVal;
                    // 2-byte unsigned integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public ushort uiVal;
                    // 4-byte signed integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public int lVal;
                    // 4-byte unsigned integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public uint ulVal;
                    // Integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public int intVal;
                    // Unsigned integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public uint uintVal;
                    // 8-byte signed integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public long hVal;
                    // 8-byte unsigned integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public ulong uhVal;
                    // 4-byte real.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public float fltVal;
                    // 8-byte real.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public double dblVal;
                    // OLE Automation Boolean: True = -1, False = 0.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.VARIANT_BOOL boolVal;
                    // Obsolete.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.VARIANT_BOOL __OBSOLETE__VARIANT_BOOL;
                    // Status code.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public int scode;
                    // Currency.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CY cyVal;
                    // Date.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public double date;
                    // FILETIME.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public global::System.Runtime.InteropServices.ComTypes.FILETIME filetime;
                    // GUID.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe global::System.Guid* puuid;
                    // Clipboard format.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe CLIPDATA* pclipdata;
                    // Pointer to a null-terminated BSTR (OLE Automation string type).
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.BSTR bstrVal;
                    // Length-prefixed bstr.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public BSTRBLOB bstrblobVal;
                    // A psuedo BLOB containing a 32-bit length and pointer to a counted array of bytes.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public BLOB blob;
                    // Null-terminated string.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.PSTR pszVal;
                    // UNICODE null-terminated string.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.PWSTR pwszVal;
                    // Pointer to IUnknown.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IUnknown* punkVal;
                    // Pointer to IDispatch.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IDispatch_unmanaged* pdispVal;
                    // Pointer to IStream.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IStream_unmanaged* pStream;
                    // Pointer to IStorage.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IStorage_unmanaged* pStorage;
                    // Pointer to a VERSIONEDSTREAM struct.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe VERSIONEDSTREAM_unmanaged* pVersionedStream;
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe SAFEARRAY* parray;
                    // Vector of CHARs.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAC cac;
                    // Vector of unsigned characters.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAUB caub;
                    // Vector of shorts.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAI cai;
                    // Vector of unsigned shorts.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAUI caui;
                    // Vector of longs.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAL cal;
                    // Vector of unsigned longs.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAUL caul;
                    // Vector of 8-byte signed integers.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAH cah;
                    // Vector of unsigned 8-byte integers.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAUH cauh;
                    // Vector of floats.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAFLT caflt;
                    // Vector of doubles.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CADBL cadbl;
                    // Vector of Boolean (shorts).
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CABOOL cabool;
                    // Vector of status codes.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CASCODE cascode;
                    // Vector of Currencies.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CACY cacy;
                    // Vector of Dates.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CADATE cadate;
                    // Vector of FILETIME.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAFILETIME cafiletime;
                    // Vector of CLSIDs.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CACLSID cauuid;
                    // Vector of ClipboardData structures.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CACLIPDATA caclipdata;
                    // Vector of BSTR.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CABSTR cabstr;
                    // Vector of BSTRBLOB.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CABSTRBLOB cabstrblob;
                    // Vector of null-terminated strings.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CALPSTR calpstr;
                    // Vector of UNICODE null-terminated strings.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CALPWSTR calpwstr;
                    // Vector of PROPVARIANTs.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public CAPROPVARIANT_unmanaged capropvar;
                    // Pointer to a null-terminated string.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public Windows.Win32.Foundation.PSTR pcVal;
                    // Pointer to a byte.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe byte* pbVal;
                    // Pointer to a short.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe short* piVal;
                    // Pointer to an unsigned short.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe ushort* puiVal;
                    // Pointer to a long.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe int* plVal;
                    // Pointer to an unsigned long.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe uint* pulVal;
                    // Pointer to an integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe int* pintVal;
                    // Pointer to an unsigned integer.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe uint* puintVal;
                    // Pointer to a float.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe float* pfltVal;
                    // Pointer to a double.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe double* pdblVal;
                    // Pointer to a Boolean.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe Windows.Win32.Foundation.VARIANT_BOOL* pboolVal;
                    // Pointer to a DECIMAL.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe Windows.Win32.Foundation.DECIMAL* pdecVal;
                    // Pointer to a status code.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe int* pscode;
                    // Pointer to a Currency.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe CY* pcyVal;
                    // Pointer to a Date.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe double* pdate;
                    // Pointer to a pointer to a null-terminated BSTR.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe Windows.Win32.Foundation.BSTR* pbstrVal;
                    // Pointer to a pointer to an IUnknown.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IUnknown** ppunkVal;
                    // Pointer to a pointer to an IDispatch.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe IDispatch_unmanaged** ppdispVal;
                    // Pointer to a safe array.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe SAFEARRAY** pparray;
                    // Pointer to a PROPVARIANT structure.
                    [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
                    public unsafe PROPVARIANT_unmanaged* pvarVal;
                }
            }
        }
    }
}
namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct VERSIONEDSTREAM_unmanaged
    {
        // Version guid.
        public global::System.Guid guidVersion;
        // Stream for particular version.
        public unsafe IStream_unmanaged* pStream;
    }
}
namespace Windows.Win32.System.Ole
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct PARAMDESCEX_unmanaged
    {
        public uint cBytes;
        public global::System.Runtime.InteropServices.Marshalling.ComVariant varDefaultValue;
    }
}
namespace Windows.Win32.System.Ole
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct PARAMDESC_unmanaged
    {
        public unsafe PARAMDESCEX_unmanaged* pparamdescex;
        public PARAMFLAGS wParamFlags;
    }
}
