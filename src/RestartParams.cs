/// <summary>
/// Step of a restart request: open the dialog, confirm or cancel.
/// </summary>
public enum RestartParams : byte
{
    Dialog,

    Ok,

    Cancel
}
