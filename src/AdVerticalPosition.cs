/// <summary>
/// Lists vertical ad anchor positions, with centered as zero.
/// </summary>
public enum AdVerticalPosition
{
    CENTER_VERTICAL = 0,

    TOP = 1,

    BOTTOM = 2
}
