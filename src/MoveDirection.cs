/// <summary>
/// The way an object moves by one cell; None while it stands still.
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
