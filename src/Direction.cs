// The order is the order of each weapon's directional children.
public enum Direction
{
    Up,
    Down,
    Left,
    Right,
    Null
}
