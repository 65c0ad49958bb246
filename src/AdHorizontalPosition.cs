/// <summary>
/// Lists horizontal ad anchor positions, with centered as zero.
/// </summary>
public enum AdHorizontalPosition
{
    CENTER_HORIZONTAL = 0,

    LEFT = 1,

    RIGHT = 2
}
