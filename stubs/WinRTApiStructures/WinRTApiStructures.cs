// Stand-in for the callback and data types of WinRTApi.dll, the Windows Store helper library that
// RenriVel.Licensing.MicrosoftStore.WinRTStoreWrapper loads by reflection. The helper itself (Windows
// Runtime, packaged Store app) cannot run here and is not shipped: WinRTStoreWrapper finds no
// WinRTApi.dll and reports that the program does not run as a Store app.
namespace WinRTApiStructures
{
    /// <summary>The helper's callback with one result.</summary>
    public delegate void Action<in T>(T arg);

    /// <summary>The helper's callback with two results (licence active, subscription active).</summary>
    public delegate void Action<in T1, in T2>(T1 arg1, T2 arg2);

    public static class MicrosoftStoreStructures
    {
        /// <summary>
        /// The subscription price the helper reports; nothing here reads its members.
        /// </summary>
        public struct PriceWithCurrency
        {
        }
    }
}
