#pragma warning disable

namespace Windows.Win32.System.Com.StructuredStorage
{
    /// <summary>
    /// <para>Represents an unmanaged pointer to a <c>IStorage</c> interface.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("0000000B-0000-0000-C000-000000000046")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public unsafe partial struct IStorage_unmanaged : Windows.Win32.System.Com.IComIID
    {
        /// <summary>
        /// This must stay the only instance field, because a COM interface pointer is a pointer to
        /// a block whose first pointer-sized slot holds the address of the v-table. Adding a field
        /// before it would break every call made through this struct.
        /// </summary>
        private void** lpVtbl;

        /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown_unmanaged.QueryInterface(global::System.Guid*, void**)" />
        public global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T ppvObject)
            where T : class
        {
            // This starts as null so that the finally block can always call Free. If
            // QueryInterface fails or throws before writing the pointer, Free then receives null.
            void* local_ppvObject = default;
            try
            {
                // This IID comes from the Guid attribute on T. An interface type without that
                // attribute yields a GUID that matches no real interface.
                var iid = typeof(T).GUID;
                // A failing HRESULT is returned, not thrown. On failure the out value is whatever
                // ConvertToManaged makes of a null pointer, even though the null-forgiving
                // operator hides this.
                Windows.Win32.Foundation.HRESULT __retVal = QueryInterface(&iid, &local_ppvObject);
                // The managed wrapper takes its own reference here. The raw reference handed back
                // by QueryInterface is therefore still owned by this method.
                ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(local_ppvObject)!;
                return __retVal;
            }
            finally
            {
                // This releases the raw reference from QueryInterface, so that the managed wrapper
                // holds the only remaining one. Removing it would leak one reference per call.
                global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(local_ppvObject);
            }
        }

        /// <summary>
        /// Priority 1 makes the compiler choose this string overload over the PCWSTR overload
        /// whenever a call could bind to both.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void CreateStream(string pwcsName, global::Windows.Win32.System.Com.StructuredStorage.STGM grfMode, uint reserved1, uint reserved2, out global::Windows.Win32.System.Com.StructuredStorage.IStream_unmanaged* ppstm)
        {
            // Pinning a string yields a pointer to its first character. .NET strings end in a null
            // character, so the pointer is a valid PCWSTR for the length of this block only. A
            // null string gives a null pointer.
            fixed (char* pwcsName_localPtr = pwcsName)
            {
                // The native call must finish before the fixed block ends. The name pointer is not
                // valid after that point.
                this.CreateStream((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, grfMode, reserved1, reserved2, out ppstm);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this overload carries no priority attribute.
        /// </summary>
        public void OpenStream(string pwcsName, global::Windows.Win32.System.Com.StructuredStorage.STGM grfMode, uint reserved2, out global::Windows.Win32.System.Com.StructuredStorage.IStream_unmanaged* ppstm)
        {
            fixed (char* pwcsName_localPtr = pwcsName)
            {
                // The native reserved1 argument is a pointer and is always passed as null here.
                // Only reserved2 is exposed to callers.
                this.OpenStream((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, null, grfMode, reserved2, out ppstm);
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void CreateStorage(string pwcsName, global::Windows.Win32.System.Com.StructuredStorage.STGM grfMode, uint reserved1, uint reserved2, out global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged* ppstg)
        {
            fixed (char* pwcsName_localPtr = pwcsName)
            {
                this.CreateStorage((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, grfMode, reserved1, reserved2, out ppstg);
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void OpenStorage(string pwcsName, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged* pstgPriority, global::Windows.Win32.System.Com.StructuredStorage.STGM grfMode, in ushort* snbExclude, uint reserved, out global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged* ppstg)
        {
            // This pins the caller's own ushort* variable, which is passed by in, and hands the
            // native side the address of that variable. Any change the callee made would be to the
            // caller's storage, not to a copy.
            fixed (ushort** pSnbExclude_localPtr = &snbExclude)
            {
                // Both pins must stay nested around the call so that neither pointer moves while
                // the native side reads it.
                fixed (char* pwcsName_localPtr = pwcsName)
                {
                    this.OpenStorage((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, pstgPriority, grfMode, pSnbExclude_localPtr, reserved, out ppstg);
                }
            }
        }

        /// <param name="rgiidExclude">
        /// <para>Type: <c>const <b>IID</b>*</c></para>
        /// <para>Pointer to an array of IIDs (read-only) to exclude. This parameter can be <c>NULL</c>.</para>
        /// </param>
        public void CopyTo
        (
            [global::System.Runtime.InteropServices.Optional] global::System.ReadOnlySpan<global::System.Guid> rgiidExclude,
            in ushort* snbExclude,
            global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged* pstgDest
        )
        {
            // As in OpenStorage, the native side receives the address of the caller's variable,
            // not its value.
            fixed (ushort** pSnbExclude_localPtr = &snbExclude)
            {
                // For an empty or default span, GetPinnableReference returns a null reference.
                // That gives a null pointer here together with a count of 0, which matches the
                // optional "may be NULL" contract.
                fixed (global::System.Guid* rgiidExclude_localPtr = &rgiidExclude.GetPinnableReference())
                {
                    // The count is taken from the same span that is pinned, so the length and the
                    // pointer cannot disagree.
                    this.CopyTo
                    (
                        (uint)rgiidExclude.Length,
                        rgiidExclude_localPtr,
                        pSnbExclude_localPtr,
                        pstgDest
                    );
                }
            }
        }

        /// <summary>
        /// The two names are pinned separately, and both pointers must stay valid for the whole
        /// native call, hence the nesting.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void MoveElementTo(string pwcsName, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged* pstgDest, string pwcsNewName, uint grfFlags)
        {
            // A null string for either name becomes a null PCWSTR.
            fixed (char* pwcsNewName_localPtr = pwcsNewName)
            {
                fixed (char* pwcsName_localPtr = pwcsName)
                {
                    this.MoveElementTo((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, pstgDest, (global::Windows.Win32.Foundation.PCWSTR)pwcsNewName_localPtr, grfFlags);
                }
            }
        }

        /// <summary>
        /// This convenience form fills every reserved argument with 0 or null. Only the enumerator
        /// comes back to the caller.
        /// </summary>
        public void EnumElements(out global::Windows.Win32.System.Com.StructuredStorage.IEnumSTATSTG_unmanaged* ppenum)
        {
            this.EnumElements(0, null, 0, out ppenum);
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void DestroyElement(string pwcsName)
        {
            // The pointer is only valid inside this block, and the native call must not keep it.
            fixed (char* pwcsName_localPtr = pwcsName)
            {
                this.DestroyElement((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr);
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void RenameElement(string pwcsOldName, string pwcsNewName)
        {
            // The new name is pinned in the outer block and the old name in the inner one. The
            // order does not matter, but both must enclose the call.
            fixed (char* pwcsNewName_localPtr = pwcsNewName)
            {
                fixed (char* pwcsOldName_localPtr = pwcsOldName)
                {
                    this.RenameElement((global::Windows.Win32.Foundation.PCWSTR)pwcsOldName_localPtr, (global::Windows.Win32.Foundation.PCWSTR)pwcsNewName_localPtr);
                }
            }
        }

        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void SetElementTimes(string pwcsName, in global::System.Runtime.InteropServices.ComTypes.FILETIME pctime, in global::System.Runtime.InteropServices.ComTypes.FILETIME patime, in global::System.Runtime.InteropServices.ComTypes.FILETIME pmtime)
        {
            // Each FILETIME is passed by in, so the native side reads the caller's variable
            // through its address. All three must be pinned for the duration of the call.
            fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* pmtime_localPtr = &pmtime)
            {
                fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* patime_localPtr = &patime)
                {
                    fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* pctime_localPtr = &pctime)
                    {
                        // The name is pinned innermost, so all four pointers are live at the call.
                        fixed (char* pwcsName_localPtr = pwcsName)
                        {
                            this.SetElementTimes((global::Windows.Win32.Foundation.PCWSTR)pwcsName_localPtr, pctime_localPtr, patime_localPtr, pmtime_localPtr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The GUID is read through its address. The caller's value is pinned, not copied, for the
        /// call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void SetClass(in global::System.Guid clsid)
        {
            fixed (global::System.Guid* clsid_localPtr = &clsid)
            {
                this.SetClass(clsid_localPtr);
            }
        }

        /// <summary>
        /// The out struct is pinned so that the native side can write STATSTG straight into the
        /// caller's variable.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void Stat(out global::Windows.Win32.System.Com.StructuredStorage.STATSTG pstatstg, uint grfStatFlag)
        {
            // No managed code assigns pstatstg. Its contents are exactly what the native Stat call
            // writes.
            fixed (global::Windows.Win32.System.Com.StructuredStorage.STATSTG* pstatstg_localPtr = &pstatstg)
            {
                this.Stat(pstatstg_localPtr, grfStatFlag);
            }
        }

        /// <summary>The IID Guid of the <see cref="IStorage_unmanaged"/> COM interface.</summary>
        public static readonly global::System.Guid IID_Guid = new global::System.Guid(0xB, unchecked((short)0x0000), unchecked((short)0x0000), 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

        /// <summary>
        /// Represents the COM v-table for <see cref="global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged"/>.
        /// </summary>
        public struct Vtbl
        {
            /// <summary>
            /// Slot order is fixed by the COM binary layout. The first three slots are the IUnknown
            /// methods, and the rest follow the interface's declaration order. Reordering or
            /// inserting a field would send every call to the wrong native function. Every entry
            /// uses the stdcall convention and takes the interface pointer as its first argument.
            /// </summary>
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::System.Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint> AddRef_2;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint> Release_3;
            /// <summary>
            /// The numeric suffix on each field is its one-based position in the v-table. It must
            /// keep matching that position.
            /// </summary>
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.System.Com.StructuredStorage.STGM, uint, uint, global::Windows.Win32.System.Com.StructuredStorage.IStream_unmanaged**, Windows.Win32.Foundation.HRESULT> CreateStream_4;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, void*, global::Windows.Win32.System.Com.StructuredStorage.STGM, uint, global::Windows.Win32.System.Com.StructuredStorage.IStream_unmanaged**, Windows.Win32.Foundation.HRESULT> OpenStream_5;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.System.Com.StructuredStorage.STGM, uint, uint, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged**, Windows.Win32.Foundation.HRESULT> CreateStorage_6;
            /// <summary>
            /// Argument order here must match the native signature exactly. The caller's SNB
            /// address is passed as ushort**.
            /// </summary>
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.System.Com.StructuredStorage.STGM, ushort**, uint, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged**, Windows.Win32.Foundation.HRESULT> OpenStorage_7;
            /// <summary>
            /// The count comes first and the IID array second, matching the native argument order
            /// that CopyTo fills.
            /// </summary>
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint, global::System.Guid*, ushort**, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, Windows.Win32.Foundation.HRESULT> CopyTo_8;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, uint, Windows.Win32.Foundation.HRESULT> MoveElementTo_9;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint, Windows.Win32.Foundation.HRESULT> Commit_10;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, Windows.Win32.Foundation.HRESULT> Revert_11;
            /// <summary>
            /// The two reserved arguments sit on either side of the void* argument, so the
            /// positions matter.
            /// </summary>
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint, void*, uint, global::Windows.Win32.System.Com.StructuredStorage.IEnumSTATSTG_unmanaged**, Windows.Win32.Foundation.HRESULT> EnumElements_12;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, Windows.Win32.Foundation.HRESULT> DestroyElement_13;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::Windows.Win32.Foundation.PCWSTR, Windows.Win32.Foundation.HRESULT> RenameElement_14;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.Foundation.PCWSTR, global::System.Runtime.InteropServices.ComTypes.FILETIME*, global::System.Runtime.InteropServices.ComTypes.FILETIME*, global::System.Runtime.InteropServices.ComTypes.FILETIME*, Windows.Win32.Foundation.HRESULT> SetElementTimes_15;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::System.Guid*, Windows.Win32.Foundation.HRESULT> SetClass_16;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, uint, uint, Windows.Win32.Foundation.HRESULT> SetStateBits_17;
            internal delegate* unmanaged[Stdcall]<Windows.Win32.System.Com.StructuredStorage.IStorage_unmanaged*, global::Windows.Win32.System.Com.StructuredStorage.STATSTG*, uint, Windows.Win32.Foundation.HRESULT> Stat_18;
        }
    }
}
namespace Windows.Win32.UI.Controls
{
    /// <summary>Handle to an image list</summary>
    [global::System.Diagnostics.DebuggerDisplay("{Value}")]
    [global::System.Runtime.InteropServices.Marshalling.NativeMarshalling(typeof(global::Windows.Win32.UI.Controls.InteropServices.HIMAGELISTMarshaller))]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public readonly struct HIMAGELIST
        : global::System.IEquatable<HIMAGELIST>
    {
        /// <summary>Initializes a new instance of the <see cref="HIMAGELIST" /> struct.</summary>
        /// <param name="value">The value that holds the pointer.</param>
        public HIMAGELIST(nint value) => Value = value;

        /// <summary>Represents the Win32 constant, NULL.</summary>
        public static global::Windows.Win32.UI.Controls.HIMAGELIST Null => default;

        /// <summary>Gets a value indicating whether this instance is a null handle.</summary>
        public bool IsNull => Value == 0;
        /// <summary>
        /// This raw handle is the whole identity of the struct. Equality, hashing and null checks
        /// all read only this field.
        /// </summary>
        public readonly nint Value;

        /// <summary>Returns the value of the <see cref="HIMAGELIST" /> struct as an <see cref="nint" />.</summary>
        /// <param name="value">The handle.</param>
        public static implicit operator nint(global::Windows.Win32.UI.Controls.HIMAGELIST value) => value.Value;

        /// <summary>Returns a new <see cref="HIMAGELIST" /> struct wrapping the <see cref="nint" />.</summary>
        /// <param name="value">The pointer to wrap.</param>
        public static explicit operator global::Windows.Win32.UI.Controls.HIMAGELIST(nint value) => new global::Windows.Win32.UI.Controls.HIMAGELIST(value);

        /// <summary>Gets a value indicating whether two instances are equal.</summary>
        /// <param name="left">The instance on the left-hand side of the operator.</param>
        /// <param name="right">The instance on the right-hand side of the operator.</param>
        /// <returns><see langword="true" /> if the instances are equal; otherwise, <see langword="false" />.</returns>
        public static bool operator ==(global::Windows.Win32.UI.Controls.HIMAGELIST left, global::Windows.Win32.UI.Controls.HIMAGELIST right) => left.Value == right.Value;

        /// <summary>Gets a value indicating whether two instances are not equal.</summary>
        /// <param name="left">The instance on the left-hand side of the operator.</param>
        /// <param name="right">The instance on the right-hand side of the operator.</param>
        /// <returns><see langword="true" /> if the instances are not equal; otherwise, <see langword="false" />.</returns>
        public static bool operator !=(global::Windows.Win32.UI.Controls.HIMAGELIST left, global::Windows.Win32.UI.Controls.HIMAGELIST right) => !(left == right);

        /// <inheritdoc cref="global::System.IEquatable{T}.Equals(T)" />
        public bool Equals(global::Windows.Win32.UI.Controls.HIMAGELIST other) => Value == other.Value;

        /// <inheritdoc cref="object.Equals(object?)" />
        public override bool Equals(object obj) => obj is global::Windows.Win32.UI.Controls.HIMAGELIST other && Equals(other);

        /// <inheritdoc cref="object.GetHashCode" />
        public override int GetHashCode() => Value.GetHashCode();

        /// <inheritdoc cref="object.ToString" />
        public override string ToString() => $"0x{Value:x}";
    }
}
namespace Windows.Win32.UI.Controls.InteropServices
{
    /// <summary>
    /// The marshaller passes the handle value across unchanged. No ownership moves, and nothing is
    /// freed on either side.
    /// </summary>
    [global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.UI.Controls.HIMAGELIST), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.UI.Controls.InteropServices.HIMAGELISTMarshaller))]
    public static class HIMAGELISTMarshaller
    {
        /// <summary>
        /// This is the identity conversion from HIMAGELIST to nint, so the default (Null) handle
        /// becomes 0.
        /// </summary>
        public static nint ConvertToUnmanaged(global::Windows.Win32.UI.Controls.HIMAGELIST managed) => managed.Value;
        /// <summary>
        /// The handle is wrapped without being checked. A 0 from native code becomes a handle whose
        /// IsNull is true.
        /// </summary>
        public static global::Windows.Win32.UI.Controls.HIMAGELIST ConvertToManaged(nint unmanaged) => new global::Windows.Win32.UI.Controls.HIMAGELIST(unmanaged);
    }
}
namespace Windows.Win32.UI.WindowsAndMessaging.InteropServices
{
    /// <summary>
    /// Like the image-list marshaller, this passes the pointer straight through. The caller still
    /// owns the icon, and the marshaller never destroys it.
    /// </summary>
    [global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.UI.WindowsAndMessaging.HICON), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.UI.WindowsAndMessaging.InteropServices.HICONMarshaller))]
    public static unsafe class HICONMarshaller
    {
        /// <summary>
        /// This copies the handle's pointer value with no validation.
        /// </summary>
        public static unsafe void* ConvertToUnmanaged(global::Windows.Win32.UI.WindowsAndMessaging.HICON managed) => managed.Value;
        public static unsafe global::Windows.Win32.UI.WindowsAndMessaging.HICON ConvertToManaged(void* unmanaged) => new global::Windows.Win32.UI.WindowsAndMessaging.HICON(unmanaged);
    }
    /// <summary>
    /// The menu handle crosses as a raw pointer, with no ownership transfer in either direction.
    /// </summary>
    [global::System.Runtime.InteropServices.Marshalling.CustomMarshaller(typeof(global::Windows.Win32.UI.WindowsAndMessaging.HMENU), global::System.Runtime.InteropServices.Marshalling.MarshalMode.Default, typeof(global::Windows.Win32.UI.WindowsAndMessaging.InteropServices.HMENUMarshaller))]
    public static unsafe class HMENUMarshaller
    {
        /// <summary>
        /// A default HMENU crosses as a null pointer.
        /// </summary>
        public static unsafe void* ConvertToUnmanaged(global::Windows.Win32.UI.WindowsAndMessaging.HMENU managed) => managed.Value;
        public static unsafe global::Windows.Win32.UI.WindowsAndMessaging.HMENU ConvertToManaged(void* unmanaged) => new global::Windows.Win32.UI.WindowsAndMessaging.HMENU(unmanaged);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>Provides methods for getting and setting properties on a Taskbar thumbnail, and for managing tabs. This interface supersedes <see cref="ITaskbarList"/>.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("602D4995-B13A-429B-A66E-1935E44F4317")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    [global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<ITaskbarList2ComCallableMarshaller, ITaskbarList2ComCallable>]
    public partial interface ITaskbarList2 : Windows.Win32.UI.Shell.ITaskbarList
    {
        /// <summary>
        /// <para>Marks or unmarks a specified window as full-screen. The main use of this method is to use fast window activation.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>Window handle to the fullscreen window.</para></param>
        /// <param name="fFullscreen"><para>Type: <c>BOOL</c></para><para>If <c>TRUE</c>, the window is being marked for full-screen presentation. If <c>FALSE</c>, the full-screen marking is removed.</para></param>
        void MarkFullscreenWindow(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.Foundation.BOOL fFullscreen);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.HrInit" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void HrInit() => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).HrInit();

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.AddTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void AddTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).AddTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.DeleteTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void DeleteTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).DeleteTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.ActivateTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void ActivateTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).ActivateTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.SetActiveAlt(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void SetActiveAlt(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).SetActiveAlt(hwnd);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>Provides methods for getting and setting properties on Taskbar thumbnails, and for managing tabs.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("EA1AFB91-9E28-4B86-90E9-9E9F8A5EEFAF")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    [global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<ITaskbarList3ComCallableMarshaller, ITaskbarList3ComCallable>]
    public partial interface ITaskbarList3 : Windows.Win32.UI.Shell.ITaskbarList2, Windows.Win32.UI.Shell.ITaskbarList
    {
        /// <summary>
        /// <para>Sets the progress value of a Taskbar thumbnail.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window in which the calling application is displaying progress information.</para></param>
        /// <param name="ullCompleted"><para>Type: <c>ULONGLONG</c></para><para>An application-defined value that indicates the proportion of the operation that has been completed at the time the method is called.</para></param>
        /// <param name="ullTotal"><para>Type: <c>ULONGLONG</c></para><para>An application-defined value that specifies the value <i>ullCompleted</i> will have when the operation is complete.</para></param>
        void SetProgressValue(global::Windows.Win32.Foundation.HWND hwnd, ulong ullCompleted, ulong ullTotal);

        /// <summary>
        /// <para>Sets the type and state of the progress indicator displayed on a Taskbar thumbnail.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window in which the calling application is displaying progress information.</para></param>
        /// <param name="tbpFlags"><para>Type: <b>TBPFLAG</b></para><para>The type and state of the progress indicator displayed on the button.</para></param>
        void SetProgressState(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.UI.Shell.TBPFLAG tbpFlags);

        /// <summary>
        /// <para>Informs the taskbar that a new tab has been created or added to a tabbed-document interface (TDI) or multiple-document interface (MDI) application.</para>
        /// </summary>
        /// <param name="hwndTab"><para>Type: <c>HWND</c></para><para>The handle of the new tab.</para></param>
        /// <param name="hwndMDI"><para>Type: <c>HWND</c></para><para>The handle of the application in which the tab resides.</para></param>
        void RegisterTab(global::Windows.Win32.Foundation.HWND hwndTab, global::Windows.Win32.Foundation.HWND hwndMDI);

        /// <summary>
        /// <para>Informs the taskbar that a new tab has been removed from a tabbed-document interface (TDI) or multiple-document interface (MDI) application.</para>
        /// </summary>
        /// <param name="hwndTab"><para>Type: <c>HWND</c></para><para>The handle of the tab that was removed from the MDI or TDI application.</para></param>
        void UnregisterTab(global::Windows.Win32.Foundation.HWND hwndTab);

        /// <summary>
        /// <para>Inserts a tab or group of tabs at a specified location in the taskbar.</para>
        /// </summary>
        /// <param name="hwndTab"><para>Type: <c>HWND</c></para><para>The handle of the tab to be inserted. If this parameter is <c>NULL</c>, <i>hwndInsertBefore</i> must also be <c>NULL</c>, in which case, all tabs are sorted into the order in which their owner windows were created.</para><para>This tab must have been previously added by an application or the <c>RegisterTab</c> method; otherwise, the call to <c>SetTabOrder</c> will fail.</para></param>
        /// <param name="hwndInsertBefore"><para>Type: <c>HWND</c></para><para>The handle of the tab before which the window in <i>hwndTab</i> will be placed, that this method will insert. If this parameter is <c>NULL</c>, all tabs are placed at the end of the taskbar in the order they were created. If <i>hwndInsertBefore</i> is not <c>NULL</c>, it must have been previously added by an application or the <c>RegisterTab</c> method: otherwise, the call to <c>SetTabOrder</c> will fail.</para></param>
        void SetTabOrder(global::Windows.Win32.Foundation.HWND hwndTab, global::Windows.Win32.Foundation.HWND hwndInsertBefore);

        /// <summary>
        /// <para>Sets a tab as active (its thumbnail is displayed when the tab group is docked) without that tab having first been clicked by the user. Use this method when the active tab is changed in the tab's MDI or TDI application, but the change was not caused by clicking the tab in the taskbar.</para>
        /// </summary>
        /// <param name="hwndTab">
        /// <para>Type: <c>HWND</c></para>
        /// <para>The handle of the window whose tab will be marked as active, that will be in the focused tab group. If <i>hwndMDI</i> is <c>NULL</c>, this parameter must be <c>NULL</c>.</para>
        /// <para>If this parameter is <c>NULL</c>, the method activates all the tabs with a common <i>hwndMDI</i> parameter.</para>
        /// <para>This tab must have been previously added by an application or the RegisterTab method; otherwise, the call to <c>SetTabActive</c> will fail and the taskbar will return an error. The window specified by <i>hwndTab</i> must be owned by the window specified by <i>hwndMDI</i>.</para>
        /// </param>
        /// <param name="hwndMDI">
        /// <para>Type: <c>HWND</c></para>
        /// <para>The handle of the window to activate. If this parameter and <i>hwndTab</i> are <c>NULL</c>, this method will deactivate all tabs. This parameter must be <c>NULL</c> if <i>hwndTab</i> is <c>NULL</c>.</para>
        /// </param>
        /// <param name="dwReserved">
        /// <para>Type: <c>DWORD</c></para>
        /// <para>Reserved. Must be <c>0</c>.</para>
        /// </param>
        void SetTabActive(global::Windows.Win32.Foundation.HWND hwndTab, global::Windows.Win32.Foundation.HWND hwndMDI, uint dwReserved);

        /// <summary>
        /// <para>Adds one or more buttons to a Taskbar thumbnail toolbar.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window that holds the toolbar to add a button to.</para></param>
        /// <param name="cButtons"><para>Type: <c>UINT</c></para><para>The count of buttons to be added.</para></param>
        /// <param name="pButton">
        /// <para>Type: <c>LPTHUMBBUTTON</c></para>
        /// <para>An array of <c>THUMBBUTTON</c> structures that describes the buttons to be added to the Taskbar thumbnail toolbar. This array must contain <i>cButtons</i> elements.</para>
        /// <para>By default, when you add a button, the taskbar supplies a default button image. As an alternative, instead of supplying a default button image and calling <c>AddButtons</c>, you can supply a toolbar with button images and positions, and call <c>ThumbBarSetImageList</c> before calling this method. This results in having custom buttons appear when this method is called.</para>
        /// </param>
        unsafe void ThumbBarAddButtons(global::Windows.Win32.Foundation.HWND hwnd, uint cButtons, global::Windows.Win32.UI.Shell.THUMBBUTTON* pButton);

        /// <summary>
        /// <para>Updates the toolbar button images, tooltips, or state.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window that holds the toolbar.</para></param>
        /// <param name="cButtons"><para>Type: <c>UINT</c></para><para>The number of buttons in the <i>pButton</i> array.</para></param>
        /// <param name="pButton">
        /// <para>Type: <c>LPTHUMBBUTTON</c></para>
        /// <para>An array of <c>THUMBBUTTON</c> structures defining the buttons to update. The structures identify which button to update and specify new information for the button. For more information, see <c>THUMBBUTTON</c>.</para>
        /// </param>
        unsafe void ThumbBarUpdateButtons(global::Windows.Win32.Foundation.HWND hwnd, uint cButtons, global::Windows.Win32.UI.Shell.THUMBBUTTON* pButton);

        /// <summary>
        /// <para>Sets an image list that contains resources for the taskbar thumbnail toolbar.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window whose thumbnail toolbar receives the image list.</para></param>
        /// <param name="himl"><para>Type: <c>HIMAGELIST</c></para><para>The image list that contains the resources for the thumbnail toolbar.</para></param>
        void ThumbBarSetImageList(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.UI.Controls.HIMAGELIST himl);

        /// <summary>
        /// <para>Applies an overlay to a Taskbar button to indicate application status or a notification to the user.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window that will have the overlay icon.</para></param>
        /// <param name="hIcon"><para>Type: <c>HICON</c></para><para>A handle to an overlay icon that will be applied to the specified window's taskbar button. If this parameter is <c>NULL</c>, any previous overlay icon is removed from the button, as part of the window clean-up operation.</para></param>
        /// <param name="pszDescription"><para>Type: <c>LPCWSTR</c></para><para>A pointer to a null-terminated string that is used by accessibility clients as a description of the icon. This string must provide an adequate description for accessibility clients in the event that the calling application chooses not to overlay the status or notification icon set by <i>hIcon</i>.</para></param>
        void SetOverlayIcon(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.UI.WindowsAndMessaging.HICON hIcon, global::Windows.Win32.Foundation.PCWSTR pszDescription);

        /// <summary>
        /// <para>Sets a new value for the thumbnail tooltip's text.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window that creates the thumbnail.</para></param>
        /// <param name="pszTip">
        /// <para>Type: <c>LPCWSTR</c></para>
        /// <para>A pointer to a <c>null</c>-terminated string containing the thumbnail tooltip's new value.</para>
        /// <para>This string must be the same length or shorter than the original string; otherwise, the method might appear unsuccessful.</para>
        /// </param>
        void SetThumbnailTooltip(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.Foundation.PCWSTR pszTip);

        /// <summary>
        /// <para>Selects a portion of a window's client area to display as that window's thumbnail in the taskbar.</para>
        /// </summary>
        /// <param name="hwnd"><para>Type: <c>HWND</c></para><para>The handle of the window that will be represented by the specified thumbnail, if the call is successful.</para></param>
        /// <param name="prcClip">
        /// <para>Type: <c>RECT</c></para>
        /// <para>The coordinates, in pixels, of the clipping rectangle that selects a portion of a window's client area (<i>hWnd</i>) to display as that window's thumbnail in the taskbar. In this case, the coordinates are relative to the window's client area, where the upper-left corner of the client area is (0,0).</para>
        /// <para>If this parameter is <c>NULL</c>, the entire client area is selected.</para>
        /// </param>
        unsafe void SetThumbnailClip(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.Foundation.RECT* prcClip);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.HrInit" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void HrInit() => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).HrInit();

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.AddTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void AddTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).AddTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.DeleteTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void DeleteTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).DeleteTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.ActivateTab(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void ActivateTab(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).ActivateTab(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList.SetActiveAlt(Windows.Win32.Foundation.HWND)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void SetActiveAlt(global::Windows.Win32.Foundation.HWND hwnd) => ((global::Windows.Win32.UI.Shell.ITaskbarList)this).SetActiveAlt(hwnd);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.ITaskbarList2.MarkFullscreenWindow(Windows.Win32.Foundation.HWND, Windows.Win32.Foundation.BOOL)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void MarkFullscreenWindow(global::Windows.Win32.Foundation.HWND hwnd, global::Windows.Win32.Foundation.BOOL fFullscreen) => ((global::Windows.Win32.UI.Shell.ITaskbarList2)this).MarkFullscreenWindow(hwnd, fFullscreen);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>Provides methods for managing jump lists.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("77F10CF0-3DB5-4966-B520-B7C54FD35ED6")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public class DestinationList
    {
        /// <summary>
        /// Calling this constructor always throws. The attribute turns such calls into compile-time
        /// warnings so that callers are steered to CreateInstance.
        /// </summary>
        [global::System.Obsolete("COM source generators do not support direct instantiation of co-creatable classes. Use DestinationList.CreateInstance<T> instead.")]
        public DestinationList() { throw new global::System.NotSupportedException("COM source generators do not support direct instantiation of co-creatable classes. Use DestinationList.CreateInstance<T> instead."); }

        /// <summary>
        /// T must be an interface that the class object supports. The IID sent to CoCreateInstance
        /// is derived from T.
        /// </summary>
        public static T CreateInstance<T>()
            where T : class
        {
            // CLSCTX_SERVER allows an in-process, local or remote server. Any failing HRESULT is
            // turned into an exception, so the method returns only when creation succeeded.
            PInvoke.CoCreateInstance<T>(CLSID_DestinationList, null, global::Windows.Win32.System.Com.CLSCTX.CLSCTX_SERVER, out T obj).ThrowOnFailure();

            return obj;
        }

        /// <summary>
        /// This value must equal the Guid attribute on the class. The attribute is for reflection,
        /// while this field is what CoCreateInstance actually receives.
        /// </summary>
        private static readonly global::System.Guid CLSID_DestinationList = new global::System.Guid(0x77F10CF0, unchecked((short)0x3DB5), unchecked((short)0x4966), 0xB5, 0x20, 0xB7, 0xC5, 0x4F, 0xD3, 0x5E, 0xD6);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>The COM interface also supports creating instances of the <c>IEnumObjects</c> interface and adding the resulting collection to another object that the user can open.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("2D3468C1-36A7-43B6-AC24-D3F02FD9607A")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public class EnumerableObjectCollection
    {
        /// <summary>
        /// This constructor always throws, the same as the one on DestinationList. Use
        /// CreateInstance instead.
        /// </summary>
        [global::System.Obsolete("COM source generators do not support direct instantiation of co-creatable classes. Use EnumerableObjectCollection.CreateInstance<T> instead.")]
        public EnumerableObjectCollection() { throw new global::System.NotSupportedException("COM source generators do not support direct instantiation of co-creatable classes. Use EnumerableObjectCollection.CreateInstance<T> instead."); }

        /// <summary>
        /// This creates the COM object and queries it for T. A failure surfaces as an exception,
        /// not as a null return.
        /// </summary>
        public static T CreateInstance<T>()
            where T : class
        {
            // Failure HRESULTs are thrown here, so obj is never returned on the failure path.
            PInvoke.CoCreateInstance<T>(CLSID_EnumerableObjectCollection, null, global::Windows.Win32.System.Com.CLSCTX.CLSCTX_SERVER, out T obj).ThrowOnFailure();

            return obj;
        }

        /// <summary>
        /// This must match the Guid attribute on EnumerableObjectCollection. The unchecked casts
        /// keep the high-bit 16-bit fields as their raw bit patterns.
        /// </summary>
        private static readonly global::System.Guid CLSID_EnumerableObjectCollection = new global::System.Guid(0x2D3468C1, unchecked((short)0x36A7), unchecked((short)0x43B6), 0xAC, 0x24, 0xD3, 0xF0, 0x2F, 0xD9, 0x60, 0x7A);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>Provides access to information about a Shell link, such as the path and the description.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("00021401-0000-0000-C000-000000000046")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public class ShellLink
    {
        /// <summary>
        /// This always throws. The COM object can only be obtained through CreateInstance.
        /// </summary>
        [global::System.Obsolete("COM source generators do not support direct instantiation of co-creatable classes. Use ShellLink.CreateInstance<T> instead.")]
        public ShellLink() { throw new global::System.NotSupportedException("COM source generators do not support direct instantiation of co-creatable classes. Use ShellLink.CreateInstance<T> instead."); }

        /// <summary>
        /// The caller chooses which interface of the shell link object to receive by choosing T.
        /// </summary>
        public static T CreateInstance<T>()
            where T : class
        {
            // CLSCTX_SERVER lets COM pick any server kind that is registered for this class.
            // Errors are thrown, not returned.
            PInvoke.CoCreateInstance<T>(CLSID_ShellLink, null, global::Windows.Win32.System.Com.CLSCTX.CLSCTX_SERVER, out T obj).ThrowOnFailure();

            return obj;
        }

        /// <summary>
        /// This must equal the Guid attribute on ShellLink, which is the identifier that is
        /// actually sent to CoCreateInstance.
        /// </summary>
        private static readonly global::System.Guid CLSID_ShellLink = new global::System.Guid(0x00021401, unchecked((short)0x0000), unchecked((short)0x0000), 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);
    }
}
namespace Windows.Win32.UI.Shell
{
    /// <summary>
    /// <para>Provides methods for adding and deleting items from the taskbar.</para>
    /// </summary>
    /// <example>
    /// <code lang="csharp">
    /// <![CDATA[
    /// var instance = TaskbarList.CreateInstance<ITaskbarList3>();
    /// ]]>
    /// </code>
    /// </example>
    [global::System.Runtime.InteropServices.Guid("56FDF344-FD6D-11D0-958A-006097C9A090")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    public class TaskbarList
    {
        /// <summary>
        /// This always throws. Use CreateInstance, as the example on the class shows with
        /// ITaskbarList3.
        /// </summary>
        [global::System.Obsolete("COM source generators do not support direct instantiation of co-creatable classes. Use TaskbarList.CreateInstance<T> instead.")]
        public TaskbarList() { throw new global::System.NotSupportedException("COM source generators do not support direct instantiation of co-creatable classes. Use TaskbarList.CreateInstance<T> instead."); }

        /// <summary>
        /// The created object is queried for T. Asking for ITaskbarList3 works only where the
        /// platform supports that interface, which the attribute on it marks as Windows 6.1 or
        /// later.
        /// </summary>
        public static T CreateInstance<T>()
            where T : class
        {
            // Any failing HRESULT from creation or from the interface query throws here.
            PInvoke.CoCreateInstance<T>(CLSID_TaskbarList, null, global::Windows.Win32.System.Com.CLSCTX.CLSCTX_SERVER, out T obj).ThrowOnFailure();

            return obj;
        }

        /// <summary>
        /// These fields use ushort casts where the other classes use short casts. Both keep the
        /// same 16-bit pattern, so 0xFD6D stays 0xFD6D whichever overload is chosen.
        /// </summary>
        private static readonly global::System.Guid CLSID_TaskbarList = new global::System.Guid(0x56FDF344, unchecked((ushort)0xFD6D), unchecked((ushort)0x11D0), 0x95, 0x8A, 0x00, 0x60, 0x97, 0xC9, 0xA0, 0x90);
    }
}
namespace Windows.Win32.UI.Shell.Common
{
    /// <summary>
    /// <para>Exposes methods that add objects to an object collection. This interface inherits methods and properties from the <c>IObjectArray</c> interface, which it implements.</para>
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("5632B1A4-E38A-400A-928A-D4CD63230295")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.Marshalling.GeneratedComInterface]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
    [global::System.Runtime.InteropServices.Marshalling.IUnknownDerivedAttribute<IObjectCollectionManaged, IObjectCollectionImpl>]
    public partial interface IObjectCollection : Windows.Win32.UI.Shell.Common.IObjectArray
    {
        /// <summary>
        /// <para>Adds a single object to the collection.</para>
        /// </summary>
        /// <param name="punk">
        /// <para>Type: <b>IUnknown*</b></para>
        /// <para>Pointer to the <i>IUnknown</i> interface of the object to add. If the object implements other interfaces in the Shell object architecture, the method calls <c>QueryInterface</c> on the object to retrieve pointers to those interfaces.</para>
        /// </param>
        void AddObject([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] object punk);

        /// <summary>
        /// <para>Adds all objects in an existing object collection to the current collection.</para>
        /// </summary>
        /// <param name="poaSource">
        /// <para>Type: <i>IObjectArray*</i></para>
        /// <para>Pointer to the <c>IObjectArray</c> interface of another object collection.</para>
        /// </param>
        void AddFromArray(Windows.Win32.UI.Shell.Common.IObjectArray poaSource);

        /// <summary>
        /// <para>Removes a specified object from the collection.</para>
        /// </summary>
        /// <param name="uiIndex">
        /// <para>Type: <b>UINT</b></para>
        /// <para>Zero-based index of the object to remove. Specify <c>0</c> to indicate the first object in the collection, <c>1</c> for the second, and so on.</para>
        /// </param>
        void RemoveObjectAt(uint uiIndex);

        /// <summary>
        /// <para>Removes all objects from the collection.</para>
        /// </summary>
        void Clear();

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.Common.IObjectArray.GetCount(out uint)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new void GetCount(out uint pcObjects) => ((global::Windows.Win32.UI.Shell.Common.IObjectArray)this).GetCount(out pcObjects);

        /// <inheritdoc cref="global::Windows.Win32.UI.Shell.Common.IObjectArray.GetAt(uint, global::System.Guid*, out object)" />
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Interop.ComInterfaceGenerator", "10.0.15.2326"), global::System.Runtime.CompilerServices.SkipLocalsInit]
        public new unsafe void GetAt(uint uiIndex, global::System.Guid* riid, out object ppv) => ((global::Windows.Win32.UI.Shell.Common.IObjectArray)this).GetAt(uiIndex, riid, out ppv);
    }
}
