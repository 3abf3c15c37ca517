using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.Exporters
{
    /// <summary>
    /// An export that the export wizard runs on the worker of its progress form.
    /// </summary>
    public interface IExporterJob
    {
        void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken);

        string Name { get; }
    }
}
