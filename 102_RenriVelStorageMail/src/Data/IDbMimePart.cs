/*
 * Declares an internal interface with one member, ClearContentAndHeader, a parameterless void
 * method whose behaviour implementers supply.
 */
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Mail.Data
{
    internal interface IDbMimePart
    {
        void ClearContentAndHeader();
    }
}
