/*
 * Attribute naming the SQL text a method runs; NoLock defaults to false.
 */
using System;

namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class ExecuteDbCommandAttribute(string commandText) : Attribute()
{
    public string CommandText { get; } = commandText;

    public bool NoLock { get; set; } = false;
}
