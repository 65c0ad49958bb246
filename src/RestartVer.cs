/// <summary>
/// Game pace: Original timing, or Fast with shortened delays.
/// </summary>
public enum RestartVer : byte
{
    Original,

    Fast
}
