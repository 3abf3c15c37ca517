using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// The shell's IAsyncOperation (shldisp.h): lets a drop target extract the dragged data on a
    /// background thread, with the data object told when the extraction starts and ends.
    /// </summary>
    [ComImport]
    [Guid("3D8B0590-F691-11d2-8EA9-006097DF5BD4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAsyncOperation
    {
        void SetAsyncMode(int fDoOpAsync);

        void GetAsyncMode(out int pfIsOpAsync);

        void StartOperation(IBindCtx pbcReserved);

        void InOperation(out int pfInAsyncOp);

        void EndOperation(int hResult, IBindCtx pbcReserved, uint dwEffects);
    }
}
