/// <summary>
/// None must stay 0, because code elsewhere compares Moving against 0.
/// </summary>
public enum MoveDirection
{
    None = 0,

    Left = 1,

    Right = 2,

    Up = 3,

    UpLeft = 4,

    UpRight = 5,

    Down = 6
}
