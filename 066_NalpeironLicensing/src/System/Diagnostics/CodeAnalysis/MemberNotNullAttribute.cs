#if !NET5_0
#pragma warning disable

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    internal sealed class MemberNotNullAttribute : Attribute
    {
        public MemberNotNullAttribute(string member)
        {
        }

        public MemberNotNullAttribute(params string[] members)
        {
        }
    }
}

#endif
