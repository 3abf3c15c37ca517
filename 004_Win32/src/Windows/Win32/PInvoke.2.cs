/*
 * Declares native entry points from the OLE Automation, kernel, window manager, GDI, COM,
 * Direct2D, Media Foundation, DWM and DPI libraries, each loaded only from the System32 directory.
 * Many imports are paired with managed overloads that adapt their arguments. Those overloads pin
 * strings, spans and in or out values with fixed, so the native function reads or writes the
 * caller's own storage. Each SafeHandle argument is held with DangerousAddRef for the length of
 * the call and released in finally. Functions that create native resources get wrappers that build
 * an empty SafeHandle first and then store the returned raw value into it with Marshal.InitHandle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32 {
  public static partial class PInvoke {
    /// <summary>
    /// The [Optional] marker lets C# callers omit the argument, in which case a default (zero) BSTR
    /// is passed.
    /// </summary>
    [DllImport("OLEAUT32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern void SysFreeString([Optional] BSTR bstrString);

    /// <summary>
    /// OverloadResolutionPriority ranks this overload above the PCWSTR one when a call could bind
    /// to either. It returns the new BSTR already held by a SafeHandle wrapper rather than as a raw
    /// BSTR.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public static unsafe SysFreeStringSafeHandle SysAllocString([Optional] string psz) {
      // A null string pins to a null pointer, so null reaches the native call unchanged. The pin
      // is released as soon as the block exits.
      fixed (char* __psz_native = psz) {
        // The wrapper is created holding zero before the native call, so no managed allocation can
        // fail between obtaining the BSTR and handing it to the wrapper.
        var __result_safeHandle = new SysFreeStringSafeHandle((nint)(0), true);
        var __retVal = SysAllocString((PCWSTR)__psz_native);
        // InitHandle stores the raw result into the wrapper. A zero result leaves the wrapper
        // holding zero, so callers check the wrapper rather than expect an exception.
        Marshal.InitHandle(__result_safeHandle, (nint)(__retVal));
        return __result_safeHandle;
      }
    }

    [DllImport("OLEAUT32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    public static extern BSTR SysAllocString([Optional] PCWSTR psz);

    /// <summary>
    /// SetLastError makes the runtime keep the thread's last error after the call, so
    /// Marshal.GetLastWin32Error can read it when the result is false.
    /// </summary>
    [DllImport("KERNEL32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL CloseHandle(HANDLE hObject);

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL DestroyIcon(HICON hIcon);

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL DestroyMenu(HMENU hMenu);

    /// <summary>
    /// The _SafeHandle suffix is needed because this method and CreatePopupMenu are both
    /// parameterless and differ only by return type, which C# cannot overload on.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static DestroyMenuSafeHandle CreatePopupMenu_SafeHandle() {
      // The empty wrapper exists before the native call for the same reason as in SysAllocString:
      // nothing can fail between getting the menu and storing it.
      var __result_safeHandle = new DestroyMenuSafeHandle((nint)(0), true);
      var hMenu = CreatePopupMenu();
      Marshal.InitHandle(__result_safeHandle, (nint)(hMenu));
      return __result_safeHandle;
    }

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern HMENU CreatePopupMenu();

    /// <summary>
    /// Borrows the menu handle from a SafeHandle. DangerousAddRef raises its reference count so the
    /// handle cannot be closed by another thread mid-call, and finally releases it only if the
    /// add-ref succeeded.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static uint GetMenuDefaultItem(SafeHandle hMenu, uint fByPos, GET_MENU_DEFAULT_ITEM_FLAGS gmdiFlags) {
      bool __hMenu_isLocked = default;
      try {
        HMENU __hMenu_local;
        // A null SafeHandle throws before any add-ref, so the flag stays false and finally
        // releases nothing.
        if (hMenu is not null) {
          hMenu.DangerousAddRef(ref __hMenu_isLocked);
          __hMenu_local = (HMENU)(hMenu.DangerousGetHandle());
        } else {
          throw new ArgumentNullException("hMenu");
        }
        return GetMenuDefaultItem(__hMenu_local, fByPos, gmdiFlags);
      } finally {
        if (__hMenu_isLocked) {
          hMenu.DangerousRelease();
        }
      }
    }

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern uint GetMenuDefaultItem(HMENU hMenu, uint fByPos, GET_MENU_DEFAULT_ITEM_FLAGS gmdiFlags);

    /// <summary>
    /// System.Drawing.Point is passed by value; its two int fields give it the same layout as the
    /// native point structure.
    /// </summary>
    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.HMONITOR MonitorFromPoint(global::System.Drawing.Point pt, Graphics.Gdi.MONITOR_FROM_FLAGS dwFlags);

    /// <summary>
    /// Same borrow-and-release pattern as GetMenuDefaultItem, with the region as the SafeHandle.
    /// The window handle stays a plain HWND because nothing here owns it.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static Graphics.Gdi.GDI_REGION_TYPE GetUpdateRgn(HWND hWnd, SafeHandle hRgn, BOOL bErase) {
      bool __hRgn_isLocked = default;
      try {
        Graphics.Gdi.HRGN __hRgn_local;
        if (hRgn is not null) {
          hRgn.DangerousAddRef(ref __hRgn_isLocked);
          __hRgn_local = (Graphics.Gdi.HRGN)(hRgn.DangerousGetHandle());
        } else {
          throw new ArgumentNullException("hRgn");
        }
        return GetUpdateRgn(hWnd, __hRgn_local, bErase);
      } finally {
        if (__hRgn_isLocked) {
          hRgn.DangerousRelease();
        }
      }
    }

    /// <summary>
    /// Declared without SetLastError, so the thread's last error is not kept for this call.
    /// </summary>
    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.GDI_REGION_TYPE GetUpdateRgn(HWND hWnd, Graphics.Gdi.HRGN hRgn, BOOL bErase);

    /// <summary>
    /// Returns a raw HDC with no SafeHandle around it; ReleaseDC below takes the same window handle
    /// together with that DC.
    /// </summary>
    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.HDC GetDC([Optional] HWND hWnd);

    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern int ReleaseDC([Optional] HWND hWnd, Graphics.Gdi.HDC hDC);

    /// <summary>
    /// The out RECT is pinned and its address passed, so the native function fills the caller's
    /// variable directly. Pinning matters when that variable is a field of a heap object.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe BOOL GetWindowRect(HWND hWnd, out RECT lpRect) {
      fixed (RECT* __lpRect_native = &lpRect) {
        return GetWindowRect(hWnd, __lpRect_native);
      }
    }

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern BOOL GetWindowRect(HWND hWnd, RECT* lpRect);

    /// <summary>
    /// Same out-pinning as GetWindowRect, so the result lands directly in the caller's variable.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe BOOL GetClientRect(HWND hWnd, out RECT lpRect) {
      fixed (RECT* __lpRect_native = &lpRect) {
        return GetClientRect(hWnd, __lpRect_native);
      }
    }

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern BOOL GetClientRect(HWND hWnd, RECT* lpRect);

    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL IsWindowVisible(HWND hWnd);

    /// <summary>
    /// Passes the span's length as the capacity in characters; for example, a 256-char span sends
    /// nMaxCount 256. An empty span pins to a null pointer with capacity zero, and the native int
    /// result is returned unchanged.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    public static unsafe int GetClassName(HWND hWnd, global::System.Span<char> lpClassName) {
      fixed (char* __lpClassName_native = &lpClassName.GetPinnableReference()) {
        return GetClassName(hWnd, (PWSTR)__lpClassName_native, lpClassName.Length);
      }
    }

    /// <summary>
    /// EntryPoint binds to the wide-character export, matching the PWSTR buffer.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetClassNameW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern int GetClassName(HWND hWnd, PWSTR lpClassName, int nMaxCount);

    /// <summary>
    /// Also bound to the wide export; the value comes back as a 32-bit int whatever index is asked
    /// for.
    /// </summary>
    [DllImport("USER32.dll", EntryPoint = "GetWindowLongW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern int GetWindowLong(HWND hWnd, WINDOW_LONG_PTR_INDEX nIndex);

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern HWND GetParent(HWND hWnd);

    /// <summary>
    /// Takes the update area as a raw RECT pointer with no managed overload. Null pointers and
    /// default handles are passed through as given.
    /// </summary>
    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern BOOL RedrawWindow([Optional] HWND hWnd, [Optional] RECT* lprcUpdate, [Optional] Graphics.Gdi.HRGN hrgnUpdate, Graphics.Gdi.REDRAW_WINDOW_FLAGS flags);

    /// <summary>
    /// The string is pinned only for the duration of the call, and a null string is sent as a null
    /// pointer.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe uint RegisterWindowMessage(string lpString) {
      fixed (char* __lpString_native = lpString) {
        return RegisterWindowMessage((PCWSTR)__lpString_native);
      }
    }

    [DllImport("USER32.dll", EntryPoint = "RegisterWindowMessageW", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern uint RegisterWindowMessage(PCWSTR lpString);

    /// <summary>
    /// Pins the out rectangle so the native call writes the update bounds into the caller's
    /// variable.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe BOOL GetUpdateRect(HWND hWnd, out RECT lpRect, BOOL bErase) {
      fixed (RECT* lpRect_native = &lpRect) {
        return GetUpdateRect(hWnd, lpRect_native, bErase);
      }
    }

    /// <summary>
    /// For callers who want only the BOOL result. A null rectangle pointer is passed, so nothing is
    /// written back.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    public static unsafe BOOL GetUpdateRect(HWND hWnd, BOOL bErase) {
      return GetUpdateRect(hWnd, (RECT*)null, bErase);
    }

    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern BOOL GetUpdateRect(HWND hWnd, [Optional] RECT* lpRect, BOOL bErase);

    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern HWND GetAncestor(HWND hwnd, GET_ANCESTOR_FLAGS gaFlags);

    [DllImport("USER32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL IsIconic(HWND hWnd);

    /// <summary>
    /// Marked for Windows 8.0, later than most imports here, so platform analyzers flag calls that
    /// are reachable on earlier versions.
    /// </summary>
    [SupportedOSPlatform("windows8.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe BOOL GetCurrentInputMessageSource(out INPUT_MESSAGE_SOURCE inputMessageSource) {
      fixed (INPUT_MESSAGE_SOURCE* inputMessageSource_native = &inputMessageSource) {
        return GetCurrentInputMessageSource(inputMessageSource_native);
      }
    }

    [DllImport("USER32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows8.0")]
    public static unsafe extern BOOL GetCurrentInputMessageSource(INPUT_MESSAGE_SOURCE* inputMessageSource);

    [DllImport("COMCTL32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static extern BOOL ImageList_Destroy([Optional] Windows.Win32.UI.Controls.HIMAGELIST himl);

    /// <summary>
    /// The interface ID sent is typeof(T).GUID, which is taken from T's Guid attribute when it has
    /// one, so T selects the interface requested from the new object.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    public static unsafe HRESULT CoCreateInstance<T>(in Guid rclsid, [Optional] object pUnkOuter, System.Com.CLSCTX dwClsContext, out T ppv) where T : class {
      // rclsid is an in parameter, so taking its address pins the caller's Guid and the native
      // call reads it without a copy.
      fixed (Guid* rclsid_native = &rclsid) {
        Guid __riid_native = typeof(T).GUID;
        object __ppv_local;
        var __retVal = CoCreateInstance(rclsid_native, pUnkOuter, dwClsContext, &__riid_native, out __ppv_local);
        // If the native call leaves the object null, the cast yields null without throwing, so
        // check the HRESULT before using ppv. A non-null object that does not support T throws
        // InvalidCastException here.
        ppv = (T)__ppv_local;
        return __retVal;
      }
    }

    /// <summary>
    /// MarshalAs Interface makes the runtime pass pUnkOuter as a COM interface pointer and return
    /// ppv as a runtime-callable wrapper object.
    /// </summary>
    [DllImport("OLE32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern HRESULT CoCreateInstance(Guid* rclsid, [Optional][MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] object pUnkOuter, System.Com.CLSCTX dwClsContext, Guid* riid, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out object ppv);

    /// <summary>
    /// Takes the PROPVARIANT by ref so the native call clears the caller's structure in place.
    /// </summary>
    [DllImport("OLE32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern HRESULT PropVariantClear(ref System.Com.StructuredStorage.PROPVARIANT pvar);

    /// <summary>
    /// Unlike CoCreateInstance, there is no generic overload: callers supply the IID pointer and
    /// cast the returned object themselves.
    /// </summary>
    [DllImport("d2d1.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.1")]
    public static unsafe extern HRESULT D2D1CreateFactory(Graphics.Direct2D.D2D1_FACTORY_TYPE factoryType, Guid* riid, [Optional] Graphics.Direct2D.D2D1_FACTORY_OPTIONS* pFactoryOptions, [MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] out object ppIFactory);

    [DllImport("MFPlat.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static extern HRESULT MFStartup(uint Version, uint dwFlags);

    [DllImport("MFPlat.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static extern HRESULT MFShutdown();

    /// <summary>
    /// The out interface parameter makes the runtime wrap the returned native pointer in an
    /// IMFAttributes object.
    /// </summary>
    [DllImport("MFPlat.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static extern HRESULT MFCreateAttributes(out Media.MediaFoundation.IMFAttributes ppMFAttributes, uint cInitialSize);

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL DeleteObject(Graphics.Gdi.HGDIOBJ ho);

    /// <summary>
    /// Combines the SafeHandle borrow with span pinning. An empty span sends a null buffer and a
    /// count of zero; otherwise the span's byte length becomes nCount, so a 64-byte span sends 64.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    public static unsafe uint GetRegionData(SafeHandle hrgn, [Optional] global::System.Span<byte> lpRgnData) {
      bool __hrgn_isLocked = default;
      try {
        // The fixed block sits inside try, so if the null check throws, finally still runs and
        // releases nothing because the flag is false.
        fixed (byte* __lpRgnData_native = &lpRgnData.GetPinnableReference()) {
          Graphics.Gdi.HRGN __hrgn_local;
          if (hrgn is not null) {
            hrgn.DangerousAddRef(ref __hrgn_isLocked);
            __hrgn_local = (Graphics.Gdi.HRGN)(hrgn.DangerousGetHandle());
          } else {
            throw new ArgumentNullException("hrgn");
          }
          return GetRegionData(__hrgn_local, (uint)lpRgnData.Length, (Graphics.Gdi.RGNDATA*)__lpRgnData_native);
        }
      } finally {
        if (__hrgn_isLocked) {
          hrgn.DangerousRelease();
        }
      }
    }

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern uint GetRegionData(Graphics.Gdi.HRGN hrgn, uint nCount, [Optional] Graphics.Gdi.RGNDATA* lpRgnData);

    /// <summary>
    /// The suffix is needed because the raw CreateRectRgn has the same parameters. The region comes
    /// back inside a DeleteObjectSafeHandle rather than as a raw HRGN.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static DeleteObjectSafeHandle CreateRectRgn_SafeHandle(int x1, int y1, int x2, int y2) {
      var __result_safeHandle = new DeleteObjectSafeHandle((nint)(0), true);
      var __retVal = CreateRectRgn(x1, y1, x2, y2);
      Marshal.InitHandle(__result_safeHandle, (nint)(__retVal));
      return __result_safeHandle;
    }

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.HRGN CreateRectRgn(int x1, int y1, int x2, int y2);

    /// <summary>
    /// Pins the out rectangle for the native call. The return value reports the region type, not
    /// success.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe Graphics.Gdi.GDI_REGION_TYPE GetClipBox(Graphics.Gdi.HDC hdc, out RECT lprect) {
      fixed (RECT* __lprect_native = &lprect) {
        return GetClipBox(hdc, __lprect_native);
      }
    }

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern Graphics.Gdi.GDI_REGION_TYPE GetClipBox(Graphics.Gdi.HDC hdc, RECT* lprect);

    /// <summary>
    /// Returns a raw HDC that nothing here wraps; DeleteDC below takes it back.
    /// </summary>
    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.HDC CreateCompatibleDC([Optional] Graphics.Gdi.HDC hdc);

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL DeleteDC(Graphics.Gdi.HDC hdc);

    /// <summary>
    /// Borrows h for the call and wraps whatever HGDIOBJ the native call returns in a new
    /// DeleteObjectSafeHandle. The ownership of the borrowed h is unchanged.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static DeleteObjectSafeHandle SelectObject(Graphics.Gdi.HDC hdc, SafeHandle h) {
      bool __h_isLocked = default;
      try {
        Graphics.Gdi.HGDIOBJ __h_local;
        if (h is not null) {
          h.DangerousAddRef(ref __h_isLocked);
          __h_local = (Graphics.Gdi.HGDIOBJ)(h.DangerousGetHandle());
        } else {
          throw new ArgumentNullException("h");
        }
        // The result wrapper is allocated after the add-ref but still before the native call, so
        // nothing can fail between the native result and InitHandle.
        var __result_safeHandle = new DeleteObjectSafeHandle((nint)(0), true);
        var __retVal = SelectObject(hdc, __h_local);
        Marshal.InitHandle(__result_safeHandle, (nint)(__retVal));
        return __result_safeHandle;
      } finally {
        if (__h_isLocked) {
          h.DangerousRelease();
        }
      }
    }

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern Graphics.Gdi.HGDIOBJ SelectObject(Graphics.Gdi.HDC hdc, Graphics.Gdi.HGDIOBJ h);

    /// <summary>
    /// Unlike the other SafeHandle overloads here, hSection may be null. In that case a zero
    /// section handle is passed instead of throwing.
    /// </summary>
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    public static unsafe DeleteObjectSafeHandle CreateDIBSection([Optional] Graphics.Gdi.HDC hdc, Graphics.Gdi.BITMAPINFO* pbmi, Graphics.Gdi.DIB_USAGE usage, out void* ppvBits, [Optional] SafeHandle? hSection, uint offset) {
      bool __hSection_isLocked = default;
      try {
        // ppvBits is pinned so the native call writes the bitmap's bits pointer straight into the
        // caller's out variable.
        fixed (void** ppvBits_native = &ppvBits) {
          HANDLE __hSection_local;
          if (hSection is not null) {
            hSection.DangerousAddRef(ref __hSection_isLocked);
            __hSection_local = (HANDLE)(hSection.DangerousGetHandle());
          } else {
            __hSection_local = (HANDLE)(new global::System.IntPtr(0));
          }
          var __result_safeHandle = new DeleteObjectSafeHandle((nint)(0), true);
          var __retVal = CreateDIBSection(hdc, pbmi, usage, ppvBits_native, __hSection_local, offset);
          Marshal.InitHandle(__result_safeHandle, (nint)(__retVal));
          return __result_safeHandle;
        }
      } finally {
        if (__hSection_isLocked) {
          hSection.DangerousRelease();
        }
      }
    }

    [DllImport("GDI32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static unsafe extern Graphics.Gdi.HBITMAP CreateDIBSection([Optional] Graphics.Gdi.HDC hdc, Graphics.Gdi.BITMAPINFO* pbmi, Graphics.Gdi.DIB_USAGE usage, void** ppvBits, [Optional] HANDLE hSection, uint offset);

    /// <summary>
    /// BitBlt keeps the last error through SetLastError; StretchBlt below does not.
    /// </summary>
    [DllImport("GDI32.dll", SetLastError = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL BitBlt(Graphics.Gdi.HDC hdc, int x, int y, int cx, int cy, [Optional] Graphics.Gdi.HDC hdcSrc, int x1, int y1, Graphics.Gdi.ROP_CODE rop);

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL StretchBlt(Graphics.Gdi.HDC hdcDest, int xDest, int yDest, int wDest, int hDest, [Optional] Graphics.Gdi.HDC hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, Graphics.Gdi.ROP_CODE rop);

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern int SetStretchBltMode(Graphics.Gdi.HDC hdc, Graphics.Gdi.STRETCH_BLT_MODE mode);

    [DllImport("GDI32.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    public static extern BOOL GdiFlush();

    /// <summary>
    /// Takes the margins as an in parameter and pins it, so the native call reads the caller's
    /// struct without a copy.
    /// </summary>
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    public static unsafe HRESULT DwmExtendFrameIntoClientArea(HWND hWnd, in UI.Controls.MARGINS pMarInset) {
      fixed (UI.Controls.MARGINS* pMarInset_native = &pMarInset) {
        return DwmExtendFrameIntoClientArea(hWnd, pMarInset_native);
      }
    }

    [DllImport("dwmapi.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe extern HRESULT DwmExtendFrameIntoClientArea(HWND hWnd, UI.Controls.MARGINS* pMarInset);

    /// <summary>
    /// Sends the span's length as cbAttribute; for example, a 4-byte span for an int-valued
    /// attribute gives cbAttribute 4. An empty span sends a null pointer with size zero.
    /// </summary>
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe HRESULT DwmGetWindowAttribute(HWND hwnd, Graphics.Dwm.DWMWINDOWATTRIBUTE dwAttribute, global::System.Span<byte> pvAttribute) {
      fixed (byte* pvAttribute_native = &pvAttribute.GetPinnableReference()) {
        return DwmGetWindowAttribute(hwnd, dwAttribute, pvAttribute_native, (uint)pvAttribute.Length);
      }
    }

    [DllImport("dwmapi.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe extern HRESULT DwmGetWindowAttribute(HWND hwnd, Graphics.Dwm.DWMWINDOWATTRIBUTE dwAttribute, void* pvAttribute, uint cbAttribute);

    /// <summary>
    /// Uses a ReadOnlySpan because the value only flows into the native call. Pinning and length
    /// work as in DwmGetWindowAttribute.
    /// </summary>
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe HRESULT DwmSetWindowAttribute(HWND hwnd, Graphics.Dwm.DWMWINDOWATTRIBUTE dwAttribute, global::System.ReadOnlySpan<byte> pvAttribute) {
      fixed (byte* pvAttribute_native = &pvAttribute.GetPinnableReference()) {
        return DwmSetWindowAttribute(hwnd, dwAttribute, pvAttribute_native, (uint)pvAttribute.Length);
      }
    }

    [DllImport("dwmapi.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe extern HRESULT DwmSetWindowAttribute(HWND hwnd, Graphics.Dwm.DWMWINDOWATTRIBUTE dwAttribute, void* pvAttribute, uint cbAttribute);

    [DllImport("dwmapi.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static extern HRESULT DwmFlush();

    /// <summary>
    /// Pins the out timing structure so the native call fills the caller's variable in place.
    /// </summary>
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    public static unsafe HRESULT DwmGetCompositionTimingInfo(HWND hwnd, out Graphics.Dwm.DWM_TIMING_INFO pTimingInfo) {
      fixed (Graphics.Dwm.DWM_TIMING_INFO* pTimingInfo_native = &pTimingInfo) {
        return DwmGetCompositionTimingInfo(hwnd, pTimingInfo_native);
      }
    }

    [DllImport("dwmapi.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    public static unsafe extern HRESULT DwmGetCompositionTimingInfo(HWND hwnd, Graphics.Dwm.DWM_TIMING_INFO* pTimingInfo);

    /// <summary>
    /// Nesting the two fixed statements keeps both out addresses pinned for the whole call.
    /// </summary>
    [SupportedOSPlatform("windows8.1")]
    [OverloadResolutionPriority(1)]
    public static unsafe HRESULT GetDpiForMonitor(Graphics.Gdi.HMONITOR hmonitor, UI.HiDpi.MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY) {
      fixed (uint* dpiY_native = &dpiY) {
        fixed (uint* dpiX_native = &dpiX) {
          return GetDpiForMonitor(hmonitor, dpiType, dpiX_native, dpiY_native);
        }
      }
    }

    /// <summary>
    /// Imported through an API-set name rather than a plain library file, so loading depends on the
    /// OS mapping that name, which ties in with the Windows 8.1 attribute.
    /// </summary>
    [DllImport("api-ms-win-shcore-scaling-l1-1-1.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows8.1")]
    public static unsafe extern HRESULT GetDpiForMonitor(Graphics.Gdi.HMONITOR hmonitor, UI.HiDpi.MONITOR_DPI_TYPE dpiType, uint* dpiX, uint* dpiY);
  }
}
