/*
 * Shows an attendee's participation status as a drop-down of localized choices and keeps a status
 * field in step with the selected row. Setting Status rebuilds the items. A fourth "needs action"
 * row appears only while the status is NeedsAction. The setter then selects the row for that
 * status. A user's selection maps the row index back to the field before base handling runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Schedule.Attendee;

namespace RenriVel.UI.Controls;

public class ComboBoxParticipationStatus : RenriVel.Common.UI.Controls.ComboBoxWithDataGrid
{
	protected StandardAttendeePartStatus status;
	public ComboBoxParticipationStatus() : base()
	{
		if (!UIUtils.DesignMode)
		{
			Status = StandardAttendeePartStatus.NeedsAction;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	[Browsable(false)]
	public StandardAttendeePartStatus Status
	{
		get
		{
			return status;
		}
		set
		{
			status = value;
			// Rebuild before selecting, because index 3 exists only when the new status is
			// NeedsAction.
			RebuildItems();

			switch (status)
			{
				case StandardAttendeePartStatus.Accepted:
					SelectedIndex = 0;
					break;
				case StandardAttendeePartStatus.Tentative:
					SelectedIndex = 1;
					break;
				case StandardAttendeePartStatus.Declined:
					SelectedIndex = 2;
					break;
				case StandardAttendeePartStatus.NeedsAction:
					SelectedIndex = 3;
					break;
				// Any other status falls back to the first row.
				default:
					SelectedIndex = 0;
					break;
			}
		}
	}

	protected void RebuildItems()
	{
		Items.Clear();
		Items.Add(RenriVel.Resources.UI_base.Attending);
		Items.Add(RenriVel.Resources.UI_base.MaybeAttending);
		Items.Add(RenriVel.Resources.UI_base.NotAttending);
		if (status == StandardAttendeePartStatus.NeedsAction)
			Items.Add(RenriVel.Resources.UI.Schedule_base.StatusNeedsAction);
	}

	protected override void OnSelectedIndexChanged(EventArgs e)
	{
		// Indexes follow the order RebuildItems adds rows; an index outside 0–3 leaves status
		// unchanged.
		switch (SelectedIndex)
		{
			case 0:
				status = StandardAttendeePartStatus.Accepted;
				break;
			case 1:
				status = StandardAttendeePartStatus.Tentative;
				break;
			case 2:
				status = StandardAttendeePartStatus.Declined;
				break;
			case 3:
				status = StandardAttendeePartStatus.NeedsAction;
				break;
		}
		base.OnSelectedIndexChanged(e);
	}
}
