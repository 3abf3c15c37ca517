namespace RenriVel.UI.Controls.MainViewControls
{
  /// <summary>
  /// Describes the current state of a command.
  /// </summary>
  public class CommandArgs
  {
    /// <summary>
    /// Whether the command is checked.
    /// </summary>
    public bool Checked { get; set; }

    /// <summary>
    /// Whether the command is enabled.
    /// </summary>
    public bool Enabled { get; set; } = true;

    /// <summary>
    /// The default command state.
    /// </summary>
    public static CommandArgs Default { get; set; } = new CommandArgs();
  }
}
