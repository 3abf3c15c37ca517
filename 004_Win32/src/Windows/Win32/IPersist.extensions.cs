using System;
using Windows.Win32.System.Com;

namespace Windows.Win32;

/// <summary>
/// This helper wraps IPersist.GetClassID.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IPersist_Extensions
{
	/// <summary>
	/// Returns the class identifier (CLSID) of an object.
	/// </summary>
	/// <param name="pClassID">Pointer to the CLSID of the object.</param>
	/// <returns>S_OK on success; otherwise, returns an HRESULT error code.</returns>
	// HRESULT GetClassID([out] CLSID *pClassID);
	public static unsafe void GetClassID(this IPersist @this, out Guid pClassID)
	{
		// The out Guid is pinned so the class ID is written directly into the caller's variable.
		fixed (Guid* pPClassID = &pClassID)
		{
			@this.GetClassID(pPClassID);
		}
	}
}
