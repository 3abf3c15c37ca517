using RenriVel.Storage.Certificate.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Security
{
    public class Certificate
    {
        internal IRepository<ICertificateRepositoryItem> repository;
        internal ICertificateRepositoryItem dataObject;

        public Certificate(IRepository<ICertificateRepositoryItem> repository, ICertificateRepositoryItem dataObject)
        {
            this.repository = repository;
            this.dataObject = dataObject;
        }
    }
}
