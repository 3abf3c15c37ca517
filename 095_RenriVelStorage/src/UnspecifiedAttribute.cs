/*
 * Marker attribute with no members, allowed once on a parameter or return value.
 */
namespace RenriVel.Storage;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
sealed class UnspecifiedAttribute : Attribute;
