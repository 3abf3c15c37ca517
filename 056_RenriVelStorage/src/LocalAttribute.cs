using System;

namespace RenriVel.Storage;

///  Specifies the local time conversion behavior for mapping a parameter or return value
///  to a command argument or row data value.
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
internal sealed class LocalAttribute() : Attribute();
