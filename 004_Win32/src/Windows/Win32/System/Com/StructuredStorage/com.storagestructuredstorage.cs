/*
 * Declares the layouts behind a COM property value. Most of the structs are counted arrays, each
 * pairing a uint element count with a pointer to that many contiguous elements; BSTRBLOB and
 * CLIPDATA hold sized byte buffers. PROPVARIANT's nested unions lay every possible value form over
 * the same bytes. A reader first checks the vt tag in the header struct, then reads only the union
 * member that tag selects; the counted arrays appear as union members for vector-typed values.
 * None of these structs has methods, so none of them allocates, copies or frees the memory it
 * points to; whoever filled a value decides how long its buffers live.
 */
namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct BSTRBLOB
    {
        /// <summary>
        /// Byte count of the buffer at pData; when it is 0 there is nothing to read through the
        /// pointer.
        /// </summary>
        public uint cbSize;
        /// <summary>
        /// Points at cbSize raw bytes, which this struct neither owns nor frees, so the buffer must
        /// outlive every use of this value.
        /// </summary>
        public unsafe byte* pData;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CABOOL
    {
        /// <summary>
        /// Number of elements at pElems, not a byte count; every CA* struct below uses the same
        /// count-then-pointer pair, and a count of 0 is an empty vector.
        /// </summary>
        public uint cElems;
        /// <summary>
        /// Points at the first of cElems contiguous VARIANT_BOOL values; element i is pElems[i] for
        /// 0 &lt;= i &lt; cElems.
        /// </summary>
        public unsafe Windows.Win32.Foundation.VARIANT_BOOL* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CABSTR
    {
        public uint cElems;
        /// <summary>
        /// Each element is itself a BSTR pointer, so the array refers to cElems separate string
        /// allocations in addition to the array buffer.
        /// </summary>
        public unsafe Windows.Win32.Foundation.BSTR* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CABSTRBLOB
    {
        public uint cElems;
        /// <summary>
        /// Elements are BSTRBLOB structs stored inline, each carrying its own byte count and data
        /// pointer.
        /// </summary>
        public unsafe BSTRBLOB* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAC
    {
        public uint cElems;
        /// <summary>
        /// Typed as a single PSTR rather than a pointer to PSTR: it addresses cElems single-byte
        /// chars, so read it by count instead of looking for a terminator.
        /// </summary>
        public Windows.Win32.Foundation.PSTR pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CACLIPDATA
    {
        public uint cElems;
        /// <summary>
        /// Elements are CLIPDATA structs stored inline; each one still points at its own clipboard
        /// bytes.
        /// </summary>
        public unsafe CLIPDATA* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CACLSID
    {
        public uint cElems;
        /// <summary>
        /// Points at cElems Guid values laid out back to back, 16 bytes each, so element 2 starts
        /// 32 bytes past pElems.
        /// </summary>
        public unsafe global::System.Guid* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CACY
    {
        public uint cElems;
        public unsafe CY* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CADATE
    {
        public uint cElems;
        /// <summary>
        /// Same layout as CADBL below, since both hold doubles; only the vt tag of the enclosing
        /// value tells a date vector from a plain double vector.
        /// </summary>
        public unsafe double* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CADBL
    {
        public uint cElems;
        public unsafe double* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAFILETIME
    {
        public uint cElems;
        public unsafe global::System.Runtime.InteropServices.ComTypes.FILETIME* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAFLT
    {
        public uint cElems;
        public unsafe float* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAH
    {
        public uint cElems;
        /// <summary>
        /// 64-bit signed elements; CAUH below is the unsigned twin with the same 8-byte stride.
        /// </summary>
        public unsafe long* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAI
    {
        public uint cElems;
        public unsafe short* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAL
    {
        public uint cElems;
        public unsafe int* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CALPSTR
    {
        public uint cElems;
        public unsafe Windows.Win32.Foundation.PSTR* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CALPWSTR
    {
        public uint cElems;
        public unsafe Windows.Win32.Foundation.PWSTR* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAPROPVARIANT_unmanaged
    {
        public uint cElems;
        /// <summary>
        /// Each element is a full nested PROPVARIANT_unmanaged with its own vt tag, so the elements
        /// of one vector can hold values of different types.
        /// </summary>
        public unsafe PROPVARIANT_unmanaged* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CASCODE
    {
        public uint cElems;
        /// <summary>
        /// Same int layout as CAL; the two differ only in whether the enclosing vt tag marks the
        /// ints as error codes or as plain integers.
        /// </summary>
        public unsafe int* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAUB
    {
        public uint cElems;
        public unsafe byte* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAUH
    {
        public uint cElems;
        public unsafe ulong* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAUI
    {
        public uint cElems;
        public unsafe ushort* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CAUL
    {
        public uint cElems;
        public unsafe uint* pElems;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct CLIPDATA
    {
        /// <summary>
        /// Byte count that includes the 4-byte ulClipFmt field as well as the data, so the buffer
        /// at pClipData holds cbSize - 4 bytes; for example cbSize 104 means 100 data bytes.
        /// </summary>
        public uint cbSize;
        public int ulClipFmt;
        public unsafe byte* pClipData;
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct PROPVARIANT
    {
        /// <summary>
        /// The entire value, tag and payload together, lives in this one field.
        /// </summary>
        public PROPVARIANT_unmanaged._Anonymous_e__Union_unmanaged Anonymous;

        /// <summary>
        /// Explicit layout with both members at offset 0: the tagged header struct and decVal start
        /// on the same bytes, and the stored tag decides which view is live.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Union
        {
            /// <summary>
            /// Normal access path: read Anonymous.vt first, then only the member of
            /// Anonymous.Anonymous that the tag names.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public _Anonymous_e__Struct_unmanaged Anonymous;
            /// <summary>
            /// DECIMAL overlays the header from byte 0, so its first two bytes sit on vt; storing a
            /// decimal through here overwrites the tag, and vt has to be written after decVal, not
            /// before.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public Windows.Win32.Foundation.DECIMAL decVal;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
            public struct _Anonymous_e__Struct_unmanaged
            {
                /// <summary>
                /// Type tag that decides which union member below holds meaning; reading any other
                /// member just reinterprets the same bytes.
                /// </summary>
                public Windows.Win32.System.Variant.VARENUM vt;
                /// <summary>
                /// The three reserved ushorts fill bytes 2 to 7, with vt at 0 and these at 2, 4 and
                /// 6, so the value union starts at byte 8.
                /// </summary>
                public ushort wReserved1;
                public ushort wReserved2;
                public ushort wReserved3;
                /// <summary>
                /// Value payload at offset 8, sized by its largest member.
                /// </summary>
                public _Anonymous_e__Union_unmanaged Anonymous;

                /// <summary>
                /// Every member below sits at offset 0, so all of them alias one block of memory;
                /// writing any one changes what every other member reads.
                /// </summary>
                [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
                [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
                public struct _Anonymous_e__Union_unmanaged
                {
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.CHAR cVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public byte bVal;
                    /// <summary>
                    /// iVal and uiVal share the same two bytes: an iVal of -1 reads back through
                    /// uiVal as 65535.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public short iVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public ushort uiVal;
                    /// <summary>
                    /// lVal and intVal are both int at the same offset and hold identical bits;
                    /// ulVal and uintVal pair the same way as unsigned.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public int lVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public uint ulVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public int intVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public uint uintVal;
                    /// <summary>
                    /// hVal and uhVal take eight bytes, the same width that dblVal and filetime
                    /// use.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public long hVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public ulong uhVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public float fltVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public double dblVal;
                    /// <summary>
                    /// VARIANT_BOOL uses -1 for true and 0 for false, so a true value read through
                    /// uiVal shows 65535, not 1; the member below occupies the very same bytes.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.VARIANT_BOOL boolVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.VARIANT_BOOL __OBSOLETE__VARIANT_BOOL;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public int scode;
                    /// <summary>
                    /// CY stores currency as a 64-bit integer scaled by 10,000, so 12.3456 is held
                    /// as 123456.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CY cyVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public double date;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public global::System.Runtime.InteropServices.ComTypes.FILETIME filetime;
                    /// <summary>
                    /// From here on most members are pointers: the union holds only the address,
                    /// and the pointee is not part of this struct.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe global::System.Guid* puuid;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe CLIPDATA* pclipdata;
                    /// <summary>
                    /// A BSTR is one pointer wide here; the string data it refers to sits outside
                    /// the union.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.BSTR bstrVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public BSTRBLOB bstrblobVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public BLOB blob;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.PSTR pszVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.PWSTR pwszVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IUnknown* punkVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IDispatch_unmanaged* pdispVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IStream_unmanaged* pStream;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IStorage_unmanaged* pStorage;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe VERSIONEDSTREAM_unmanaged* pVersionedStream;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe SAFEARRAY* parray;
                    /// <summary>
                    /// The counted arrays declared earlier in this file start here; each is a uint
                    /// count plus a pointer, and all of them overlay the same first bytes, so
                    /// cac.cElems and cal.cElems read one and the same value.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAC cac;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAUB caub;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAI cai;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAUI caui;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAL cal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAUL caul;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAH cah;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAUH cauh;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAFLT caflt;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CADBL cadbl;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CABOOL cabool;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CASCODE cascode;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CACY cacy;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CADATE cadate;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAFILETIME cafiletime;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CACLSID cauuid;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CACLIPDATA caclipdata;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CABSTR cabstr;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CABSTRBLOB cabstrblob;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CALPSTR calpstr;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CALPWSTR calpwstr;
                    /// <summary>
                    /// Vector of nested values; each element repeats the full tag-plus-union
                    /// layout.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public CAPROPVARIANT_unmanaged capropvar;
                    /// <summary>
                    /// From here the pointer members are by-reference forms: each addresses one
                    /// value stored elsewhere instead of holding it. pcVal has the same type and
                    /// bytes as pszVal, and only vt tells which one is meant.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public Windows.Win32.Foundation.PSTR pcVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe byte* pbVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe short* piVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe ushort* puiVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe int* plVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe uint* pulVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe int* pintVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe uint* puintVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe float* pfltVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe double* pdblVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe Windows.Win32.Foundation.VARIANT_BOOL* pboolVal;
                    /// <summary>
                    /// Unlike decVal, this pointer sits inside the value union at offset 8, so
                    /// storing it leaves vt untouched.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe Windows.Win32.Foundation.DECIMAL* pdecVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe int* pscode;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe CY* pcyVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe double* pdate;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe Windows.Win32.Foundation.BSTR* pbstrVal;
                    /// <summary>
                    /// Pointer to a pointer: one dereference reaches an interface pointer slot, a
                    /// second reaches the object.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IUnknown** ppunkVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe IDispatch_unmanaged** ppdispVal;
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe SAFEARRAY** pparray;
                    /// <summary>
                    /// Points at another PROPVARIANT_unmanaged, whose own vt has to be read before
                    /// its payload.
                    /// </summary>
                    [global::System.Runtime.InteropServices.FieldOffset(0)]
                    public unsafe PROPVARIANT_unmanaged* pvarVal;
                }
            }
        }
    }
}
