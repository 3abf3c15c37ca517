using System;

namespace RenriVel.Storage;

///  Specifies that a parameter or return value was unspecified.
[AttributeUsage(AttributeTargets.Parameter |  AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
internal sealed class UnspecifiedAttribute() : Attribute();
