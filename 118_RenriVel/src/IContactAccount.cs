/*
 * Contact field limits: unsupported fields, and maximum allowed fields as nested maps of integers.
 */
using System.Collections.Generic;
using RenriVel.Contact;

namespace RenriVel;

public interface IContactAccount
{
    UnsupportedFields UnsupportedContactFields { get; }

    Dictionary<string, Dictionary<string, int>> MaximumAllowedFields { get; }
}
