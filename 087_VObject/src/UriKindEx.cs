/*
 * Picks a UriKind, substituting a numeric cast value when the Mono runtime type loads.
 */
using System;

static class UriKindEx
{
    public static readonly UriKind RelativeOrAbsolute = Type.GetType("Mono.Runtime") != null ? (UriKind)300 : UriKind.RelativeOrAbsolute;
}
