namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public enum MasterDetailModeStyle
    {
        OneToN,
        /// <summary>
        /// OneToN is the case where all master records share the same detail layout.
        /// </summary>
        MToN //if several detail records are different between master records
    }
}
