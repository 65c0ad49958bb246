/// <summary>
/// Lists ad orientations: HORIZONTAL as zero, VERTICAL as one.
/// </summary>
public enum AdOrientation
{
    HORIZONTAL = 0,

    VERTICAL = 1
}
