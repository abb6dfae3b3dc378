/*
 * Maps the four grid directions to and from unit vectors in the x-y plane and sorts them into
 * vertical and horizontal; Null stands for no direction in each.
 */
using UnityEngine;

public static class GridBasedMovement
{
    public static Vector3 DirToVec(Direction dir)
    {
        switch (dir)
        {
            case Direction.Up: return new Vector3(0, 1, 0);
            case Direction.Down: return new Vector3(0, -1, 0);
            case Direction.Left: return new Vector3(-1, 0, 0);
            case Direction.Right: return new Vector3(1, 0, 0);
            // Null, or any other value cast to Direction, gives no movement.
            default: return Vector3.zero;
        }
    }
    public static Direction VecToDir(Vector3 vec)
    {
        // y is checked first, so a diagonal such as (1, 1) gives Up and (-1, -2) gives Down; only
        // zero x and y give Null.
        if (vec.y > 0) return Direction.Up;
        if (vec.y < 0) return Direction.Down;
        if (vec.x < 0) return Direction.Left;
        if (vec.x > 0) return Direction.Right;
        return Direction.Null;
    }
    public static bool IsVertical(Direction dir)
    {
        return dir == Direction.Up || dir == Direction.Down;
    }
    public static bool IsHorizontal(Direction dir)
    {
        return dir == Direction.Left || dir == Direction.Right;
    }
    public static Direction GetOpposite(Direction dir)
    {
        switch (dir)
        {
            case Direction.Up: return Direction.Down;
            case Direction.Down: return Direction.Up;
            case Direction.Left: return Direction.Right;
            case Direction.Right: return Direction.Left;
            default: return Direction.Null;
        }
    }
}
