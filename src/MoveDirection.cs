public enum MoveDirection
{
    Up,
    Down,
    Right,
    Left
}
