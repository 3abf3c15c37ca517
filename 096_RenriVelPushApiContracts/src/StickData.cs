/*
 * Combinable flags: Key | Session gives 3, and None means neither is set.
 */
using System;

namespace RenriVel.Push.Api.Contracts;

[Flags]
public enum StickData {
    None = 0,
    Key = 1,
    Session = 2
}
