using System.CodeDom.Compiler;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IRunningObjectTable_Extensions
{
	public static unsafe void NoteChangeTime (this Windows.Win32.System.Com.IRunningObjectTable @this, uint dwRegister, in global::System.Runtime.InteropServices.ComTypes.FILETIME pfiletime)
	{
		fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* pfiletimeLocal = &pfiletime)
			@this.NoteChangeTime (dwRegister, pfiletimeLocal);
	}

	public static unsafe void GetTimeOfLastChange (this Windows.Win32.System.Com.IRunningObjectTable @this, Windows.Win32.System.Com.IMoniker pmkObjectName, out global::System.Runtime.InteropServices.ComTypes.FILETIME pfiletime)
	{
		fixed (global::System.Runtime.InteropServices.ComTypes.FILETIME* pfiletimeLocal = &pfiletime)
			@this.GetTimeOfLastChange (pmkObjectName, pfiletimeLocal);
	}
}
