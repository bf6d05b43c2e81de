public enum AppearType
{
    None,
    ZoomOut,
    MoveDown
}
