using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Certificate.Data
{
    /// <summary>An certificate-table accessing repository.</summary>
    public interface ICertificateRepository : IRepository<ICertificateRepositoryItem>, IRepositoryBase, IDisposable
    {
        /// <summary>Finds all the certificates stored for the given email address.</summary>
        /// <param name="email">The email address.</param>
        IEnumerable<ICertificateRepositoryItem> FindCertificatesByEmail(string email);
    }
}
