using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IMoniker_Extensions
{
	public static unsafe void GetClassID (this Windows.Win32.System.Com.IMoniker @this, out Guid pClassID)
	{
		fixed (Guid* pClassIDLocal = &pClassID)
			@this.GetClassID (pClassIDLocal);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void BindToObject<T_riid>(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, [Optional] Windows.Win32.System.Com.IMoniker pmkToLeft, out T_riid ppvResult) where T_riid : class
	{
		var riid = typeof (T_riid).GUID;
		object ppvResultLocal;
		@this.BindToObject (pbc, pmkToLeft, &riid, out ppvResultLocal);
		ppvResult = (T_riid)ppvResultLocal;
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void BindToStorage<T_riid>(this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, [Optional] Windows.Win32.System.Com.IMoniker pmkToLeft, out T_riid ppvObj) where T_riid : class
	{
		var riid = typeof (T_riid).GUID;
		object ppvObjLocal;
		@this.BindToStorage (pbc, pmkToLeft, &riid, out ppvObjLocal);
		ppvObj = (T_riid)ppvObjLocal;
	}

	public static unsafe void GetTimeOfLastChange (this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, Windows.Win32.System.Com.IMoniker pmkToLeft, out global::System.Runtime.InteropServices.ComTypes.FILETIME pFileTime)
	{
		fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* pFileTimeLocal = &pFileTime)
			@this.GetTimeOfLastChange (pbc, pmkToLeft, pFileTimeLocal);
	}

	public static unsafe void GetDisplayName (this Windows.Win32.System.Com.IMoniker @this, Windows.Win32.System.Com.IBindCtx pbc, Windows.Win32.System.Com.IMoniker pmkToLeft, out Windows.Win32.Foundation.PWSTR ppszDisplayName)
	{
		fixed (Windows.Win32.Foundation.PWSTR* ppszDisplayNameLocal = &ppszDisplayName)
			@this.GetDisplayName (pbc, pmkToLeft, ppszDisplayNameLocal);
	}
}
