using System;
using System.CodeDom.Compiler;

namespace Windows.Win32.System.Com;

/// <include file='DISPATCH_FLAGS.xml' path='doc/member[@name="DISPATCH_FLAGS"]/*' />
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public enum DISPATCH_FLAGS : ushort
{
    /// <include file='DISPATCH_FLAGS.xml' path='doc/member[@name="DISPATCH_FLAGS.DISPATCH_METHOD"]/*' />
    DISPATCH_METHOD = 1,
    /// <include file='DISPATCH_FLAGS.xml' path='doc/member[@name="DISPATCH_FLAGS.DISPATCH_PROPERTYGET"]/*' />
    DISPATCH_PROPERTYGET = 2,
    /// <include file='DISPATCH_FLAGS.xml' path='doc/member[@name="DISPATCH_FLAGS.DISPATCH_PROPERTYPUT"]/*' />
    DISPATCH_PROPERTYPUT = 4,
    /// <include file='DISPATCH_FLAGS.xml' path='doc/member[@name="DISPATCH_FLAGS.DISPATCH_PROPERTYPUTREF"]/*' />
    DISPATCH_PROPERTYPUTREF = 8,
}
