using System.CodeDom.Compiler;
using System;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IPersistStream_Extensions
{
	public static unsafe void GetClassID (this Windows.Win32.System.Com.IPersistStream @this, out Guid pClassID)
	{
		fixed (Guid* pClassIDLocal = &pClassID)
			@this.GetClassID (pClassIDLocal);
	}
}
