/// <summary>
/// Lists banner ad size choices, with BANNER as the zero default.
/// </summary>
public enum AdSize
{
    BANNER = 0,

    IAB_MRECT = 1,

    IAB_BANNER = 2,

    IAB_LEADERBOARD = 3,

    SMART_BANNER = 4
}
