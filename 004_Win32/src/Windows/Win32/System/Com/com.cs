/*
 * Declares COM enums and structs used with storage, running-object-table and type-library APIs.
 * The flag enums are combined with bitwise OR and passed as one integer, and several of them have
 * zero-valued members that act as group defaults. The descriptor structs carry tag fields (vt,
 * varkind, typekind) that decide which union member or field holds meaning. None of these types
 * has behavior, so every rule here lives in how callers set and read the values.
 */
namespace Windows.Win32.System.Com {
    /// <summary>
    /// Both bits can be set together with OR, giving 0x3.
    /// </summary>
    [global::System.Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum ROT_FLAGS : uint
    {
        ROTFLAGS_REGISTRATIONKEEPSALIVE = 0x1,
        ROTFLAGS_ALLOWANYCLIENT = 0x2,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct SAFEARRAYBOUND
    {
        /// <summary>
        /// Number of elements in this dimension; with lLbound 1 and cElements 3, the valid indices
        /// are 1, 2 and 3.
        /// </summary>
        public uint cElements;
        public int lLbound;
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum STATFLAG : int
    {
        /// <summary>
        /// Declared without [Flags]; STATFLAG_DEFAULT is 0, so it names the absence of the other
        /// two options.
        /// </summary>
        STATFLAG_DEFAULT = 0,
        STATFLAG_NONAME = 1,
        STATFLAG_NOOPEN = 2,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum STGC : int
    {
        /// <summary>
        /// STGC_DEFAULT is 0, so HasFlag(STGC_DEFAULT) is true for every value; test each of the
        /// other options by its own bit.
        /// </summary>
        STGC_DEFAULT = 0,
        STGC_OVERWRITE = 0x1,
        STGC_ONLYIFCURRENT = 0x2,
        STGC_DANGEROUSLYCOMMITMERELYTODISKCACHE = 0x4,
        STGC_CONSOLIDATE = 0x8,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.Flags]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum STGM : uint
    {
        /// <summary>
        /// STGM_DIRECT, STGM_READ and STGM_FAILIFTHERE are all 0: each is the default of its group
        /// and cannot be detected with a bit test, only by the absence of the other values in that
        /// group.
        /// </summary>
        STGM_DIRECT = 0x0,
        STGM_TRANSACTED = 0x10000,
        STGM_SIMPLE = 0x8000000,
        STGM_READ = 0x0,
        /// <summary>
        /// Access mode occupies the low bits: 0 is read, 1 is write and 2 is read-write.
        /// </summary>
        STGM_WRITE = 0x1,
        STGM_READWRITE = 0x2,
        /// <summary>
        /// Sharing values are not independent bits: 0x30 is 0x10 | 0x20, so mask with 0x70 and
        /// compare for equality; STGM_READWRITE | STGM_SHARE_EXCLUSIVE gives 0x12.
        /// </summary>
        STGM_SHARE_DENY_NONE = 0x40,
        STGM_SHARE_DENY_READ = 0x30,
        STGM_SHARE_DENY_WRITE = 0x20,
        STGM_SHARE_EXCLUSIVE = 0x10,
        STGM_PRIORITY = 0x40000,
        STGM_DELETEONRELEASE = 0x4000000,
        STGM_NOSCRATCH = 0x100000,
        STGM_CREATE = 0x1000,
        STGM_CONVERT = 0x20000,
        STGM_FAILIFTHERE = 0x0,
        STGM_NOSNAPSHOT = 0x200000,
        STGM_DIRECT_SWMR = 0x400000,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum SYSKIND : int
    {
        SYS_WIN16 = 0,
        SYS_WIN32 = 1,
        SYS_MAC = 2,
        SYS_WIN64 = 3,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct TLIBATTR
    {
        public global::System.Guid guid;
        public uint lcid;
        public SYSKIND syskind;
        public ushort wMajorVerNum;
        public ushort wMinorVerNum;
        public ushort wLibFlags;
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct TYPEATTR
    {
        public global::System.Guid guid;
        public uint lcid;
        public uint dwReserved;
        public int memidConstructor;
        public int memidDestructor;
        public Windows.Win32.Foundation.PWSTR lpstrSchema;
        public uint cbSizeInstance;
        public TYPEKIND typekind;
        public ushort cFuncs;
        public ushort cVars;
        public ushort cImplTypes;
        public ushort cbSizeVft;
        public ushort cbAlignment;
        public ushort wTypeFlags;
        public ushort wMajorVerNum;
        public ushort wMinorVerNum;
        /// <summary>
        /// Meaningful only when typekind is TKIND_ALIAS, where it describes the aliased type.
        /// </summary>
        public TYPEDESC tdescAlias;
        public IDLDESC idldescType;
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct TYPEDESC
    {
        public _Anonymous_e__Union Anonymous;
        /// <summary>
        /// Tag that selects the union member: lptdesc for pointer and safe-array element types,
        /// lpadesc for fixed C arrays, and hreftype for user-defined types.
        /// </summary>
        public Windows.Win32.System.Variant.VARENUM vt;

        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Union
        {
            /// <summary>
            /// Points at another TYPEDESC, so nested types form a chain that is followed until a
            /// tag needs no union member.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public unsafe TYPEDESC* lptdesc;
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public unsafe Windows.Win32.System.Ole.ARRAYDESC* lpadesc;
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public uint hreftype;
        }
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum TYPEKIND : int
    {
        TKIND_ENUM = 0,
        TKIND_RECORD = 1,
        TKIND_MODULE = 2,
        TKIND_INTERFACE = 3,
        TKIND_DISPATCH = 4,
        TKIND_COCLASS = 5,
        TKIND_ALIAS = 6,
        TKIND_UNION = 7,
        /// <summary>
        /// One past the last real kind, usable as a count or upper bound rather than as a kind.
        /// </summary>
        TKIND_MAX = 8,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public struct VARDESC_unmanaged
    {
        public int memid;
        public Windows.Win32.Foundation.PWSTR lpstrSchema;
        /// <summary>
        /// varkind picks the member: for VAR_PERINSTANCE, oInst is the variable's offset within an
        /// instance; for VAR_CONST, lpvarValue points at the value.
        /// </summary>
        public _Anonymous_e__Union_unmanaged Anonymous;
        public global::System.Runtime.InteropServices.ComTypes.ELEMDESC elemdescVar;
        public VARFLAGS wVarFlags;
        public VARKIND varkind;

        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
        public struct _Anonymous_e__Union_unmanaged
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public uint oInst;
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            public unsafe void* lpvarValue;
        }
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum VARFLAGS : ushort
    {
        /// <summary>
        /// Each value is a distinct single bit, so several can be stored together in wVarFlags by
        /// OR.
        /// </summary>
        VARFLAG_FREADONLY = 0x1,
        VARFLAG_FSOURCE = 0x2,
        VARFLAG_FBINDABLE = 0x4,
        VARFLAG_FREQUESTEDIT = 0x8,
        VARFLAG_FDISPLAYBIND = 0x10,
        VARFLAG_FDEFAULTBIND = 0x20,
        VARFLAG_FHIDDEN = 0x40,
        VARFLAG_FRESTRICTED = 0x80,
        VARFLAG_FDEFAULTCOLLELEM = 0x100,
        VARFLAG_FUIDEFAULT = 0x200,
        VARFLAG_FNONBROWSABLE = 0x400,
        VARFLAG_FREPLACEABLE = 0x800,
        VARFLAG_FIMMEDIATEBIND = 0x1000,
    }
}

namespace Windows.Win32.System.Com {
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public enum VARKIND : int
    {
        VAR_PERINSTANCE = 0,
        VAR_STATIC = 1,
        VAR_CONST = 2,
        VAR_DISPATCH = 3,
    }
}
