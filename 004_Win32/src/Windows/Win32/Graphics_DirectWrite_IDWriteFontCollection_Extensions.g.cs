namespace Windows.Win32;

#pragma warning disable
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static unsafe partial class Graphics_DirectWrite_IDWriteFontCollection_Extensions
{
    /// <inheritdoc cref="Windows.Win32.Graphics.DirectWrite.IDWriteFontCollection.FindFamilyName" />
    public static unsafe void FindFamilyName(this Windows.Win32.Graphics.DirectWrite.IDWriteFontCollection @this, string familyName, out uint index, out global::Windows.Win32.Foundation.BOOL exists)
    {
        fixed (global::Windows.Win32.Foundation.BOOL* pexists = &exists)
        {
            fixed (char* pfamilyName = familyName)
            {
                @this.FindFamilyName(pfamilyName, out index, pexists);
            }
        }
    }
}
#pragma warning restore
