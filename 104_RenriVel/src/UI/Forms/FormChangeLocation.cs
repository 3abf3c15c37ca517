/*
 * Lets the user search for a city by name and pick one from the results grid, which SelectedCity
 * then exposes. Typing enables the lookup button, and clicking it or pressing Enter starts a
 * background lookup through Program.WeatherProvider. While it runs, OK and Lookup are disabled and
 * the waiting indicator shows. The result is posted back to the UI thread, where
 * CityLookupCompleted rebinds the grid, and focusing a row enables OK. Closing the form cancels
 * pending lookups through the shared token source.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Utils.Threading;
using RenriVel.Weather.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Collections;
using static RenriVel.Common.UI.Marshalling;

namespace RenriVel.UI.Forms;

/// <summary>
/// Represents the form used for changing location.
/// </summary>
public partial class FormChangeLocation : BorderlessBaseForm
{
    /// <summary>
    /// The city selected after lookup.
    /// </summary>
    public CityDto SelectedCity => (CityDto)controlDataGridLocations.FocusedItem;

    /// <summary>
    /// Replaced with a new list on each completed lookup rather than updated in place.
    /// </summary>
    private BindableList<CityDto> cities = new BindableList<CityDto>();
    /// <summary>
    /// Shared by every lookup and cancelled only when the form closes.
    /// </summary>
    private readonly CancellationTokenSource cts;

    /// <summary>
    /// Creates a new instance of <see cref="FormChangeLocation"/>.
    /// </summary>
    public FormChangeLocation()
    {
        InitializeComponent();
        defineDataGridColumns();
        cts = new CancellationTokenSource();
    }

    /// <summary>
    /// Leaves OK disabled, so the user must focus a row before confirming.
    /// </summary>
    private void CityLookupCompleted(List<CityDto> cities)
    {
        buttonLookup.Enabled = true;
        controlWaiting.Visible = false;
        this.cities = new BindableList<CityDto>(cities);
        controlDataGridLocations.SetDataSource(this.cities);
    }

    private void defineDataGridColumns()
    {
        controlDataGridLocations.BeginUpdate();

        var name = new DataGridColumn(Resources.UI.Forms.City, 80);
        name.SetBinding<CityDto>(item => item.LocalizedName);
        controlDataGridLocations.Columns.Add(name);

        var state = new DataGridColumn(Resources.UI.Forms.State, 40);
        // A city without an administrative area binds null instead of throwing.
        state.SetBinding<CityDto>(item => item.AdministrativeArea?.Name);
        controlDataGridLocations.Columns.Add(state);

        var country = new DataGridColumn(Resources.UI.Forms.Country, 60);
        country.SetBinding<CityDto>(item => item.CountryLocalizedName);
        controlDataGridLocations.Columns.Add(country);

        controlDataGridLocations.EndUpdate();
    }

    private void buttonLookup_Click(object sender, EventArgs e)
    {
        Lookup();
    }

    private void Lookup()
    {
        // Empty text starts no lookup and changes no control state.
        if (!string.IsNullOrEmpty(textLocation.Text))
        {
            buttonOk.Enabled = false;
            buttonLookup.Enabled = false;
            controlWaiting.Visible = true;

            Task.Run(async () =>
            {
                var cities = await Program.WeatherProvider.CityLookupAsync(textLocation.Text, cts.Token);

                // Controls may only be touched on the UI thread, so completion is marshalled back
                // there.
                this.SafeBeginInvoke(() => CityLookupCompleted(cities));
            });
        }
    }

    private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (textLocation.Text == string.Empty)
        {
            buttonLookup.Enabled = false;
        }
        else
        {
            buttonLookup.Enabled = true;
        }
    }

    private void controlDataGridLocations_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
    {
        buttonOk.Enabled = true;
    }

    private void textLocation_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            Lookup();
            // Marking Enter as an input key keeps it from reaching AcceptButton, so Enter searches
            // instead of closing the dialog with OK.
            e.IsInputKey = true;
        }
    }

    /// <inheritdoc/>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        cts.CancelSafelyAndDispose();
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
