using UnityEngine;

/// <summary>
/// A grid cell given as (column, row). One cell is 0.16 world units wide, so cell (3, 2) is at
/// (0.48, 0.32).
/// </summary>
public struct Matrix
{
    public int x;

    public int y;

    public Matrix(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Gives (0, 0), which is also what GetPosition returns for None.
    /// </summary>
    public static Matrix zero
    {
        get { return new Matrix(); }
    }

    public Vector2 ToVector2()
    {
        return new Vector2(this.x * Global.Step, this.y * Global.Step);
    }

    public override string ToString()
    {
        return "Matrix(" + this.x + ", " + this.y + ")";
    }
}
