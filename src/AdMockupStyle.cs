/// <summary>
/// Lists two mockup styles: DARK as zero, LIGHT as one.
/// </summary>
public enum AdMockupStyle
{
    DARK = 0,

    LIGHT = 1
}
