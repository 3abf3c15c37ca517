/*
 * Holds bit flags for mail stream output; each is a power of two, so FilterBcc | Seekable combines
 * to 5.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Mail;

[Flags]
public enum StreamOptions
{
    FilterBcc = 1,
    EightBitMime = 2,
    Seekable = 4,
    ContentOnly = 8
}
