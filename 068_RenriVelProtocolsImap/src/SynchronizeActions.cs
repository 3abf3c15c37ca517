/*
 * Flag set of synchronization steps; each value is a distinct bit, so steps combine with bitwise
 * OR.
 */
using System;

namespace RenriVel.Protocols.Imap {
    [Flags()]
    enum SynchronizeActions {
        CreateFolder = 1,
        UploadItems = 2,
        SynchronizeFlags = 4,
        CopyItems = 8,
        NewItems = 65536,
        ListSubfolders = 131072,
    }
}
