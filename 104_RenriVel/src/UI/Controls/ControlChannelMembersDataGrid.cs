namespace RenriVel.UI.Controls;

using System;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application.Contact;

/// <summary>
/// Grid of the members of a chat channel: each row shows the member's name and, below it, a note
/// when <see cref="IsInvitedCheck"/> says the member is only invited.
/// </summary>
public class ControlChannelMembersDataGrid : ControlDataGrid
{
	private const string NameColumnName = "name";
	private const string InvitedColumnName = "invited";

	/// <summary>
	/// Tells whether a member is only invited; null when no member counts as invited.
	/// </summary>
	public Func<ContactItem, bool> IsInvitedCheck { get; set; }

	public ControlChannelMembersDataGrid()
	{
		this.BeginUpdate();
		DataGridColumn column = new DataGridColumn(NameColumnName, string.Empty, 250)
		{
			MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 250, new Padding(6, 4, 10, 0), true, this.ForeColor, TextFormatFlags.SingleLine),
			ShowSortArrow = false
		};
		column.SetBinding<ContactItem>(item => item.FileAs, null);
		this.Columns.Add(column);

		column = new DataGridColumn(InvitedColumnName, string.Empty, 250)
		{
			MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 250, new Padding(6, 2, 10, 0), true, SystemColors.GrayText, TextFormatFlags.SingleLine),
			UseCustomBinding = true,
			ShowSortArrow = false
		};
		this.Columns.Add(column);
		this.EndUpdate();

		this.CellNeedText += this.OnCellNeedText;
	}

	private void OnCellNeedText(object sender, DataGridCellNeedValueEventArgs e)
	{
		if (e.Column?.Name == InvitedColumnName && e.BoundObject is ContactItem contact)
		{
			e.Value = this.IsInvitedCheck != null && this.IsInvitedCheck(contact) ? RenriVel.Resources.UI.Chat.ChannelMemberInvited : string.Empty;
		}
	}
}
