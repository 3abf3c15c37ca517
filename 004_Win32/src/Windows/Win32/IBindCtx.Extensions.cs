using System.CodeDom.Compiler;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IBindCtx_Extensions
{
	public static unsafe void SetBindOptions (this Windows.Win32.System.Com.IBindCtx @this, in Windows.Win32.System.Com.BIND_OPTS pbindopts)
	{
		fixed (Windows.Win32.System.Com.BIND_OPTS* pbindoptsLocal = &pbindopts)
			@this.SetBindOptions (pbindoptsLocal);
	}

	public static unsafe void GetBindOptions (this Windows.Win32.System.Com.IBindCtx @this, ref Windows.Win32.System.Com.BIND_OPTS pbindopts)
	{
		fixed (Windows.Win32.System.Com.BIND_OPTS* pbindoptsLocal = &pbindopts)
			@this.GetBindOptions (pbindoptsLocal);
	}
}
