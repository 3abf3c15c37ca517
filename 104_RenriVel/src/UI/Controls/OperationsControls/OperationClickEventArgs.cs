/*
 * Event data for an operation button click, carrying only the clicked button's integer id.
 */
using System;
using JetBrains.Annotations;
using RenriVel.UI.Operations;

namespace RenriVel.UI.Controls.OperationsControls;

public class OperationClickEventArgs : EventArgs
{
  [PublicAPI]
  public readonly int ButtonId;

  public OperationClickEventArgs(int buttonId)
  {
    ButtonId = buttonId;
  }
}
