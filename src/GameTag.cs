/// <summary>
/// Holds the tag strings that sort scene objects into kinds. Map blocks are given Brick, Water,
/// Stone or Tree when built, and each constant's value matches its own name.
/// </summary>
public class GameTag
{
    public const string Stone = "Stone";
    public const string Brick = "Brick";
    public const string Water = "Water";
    public const string Tree = "Tree";
    public const string Border = "Border";
    public const string Enemy = "Enemy";
    public const string PlayerBullet = "PlayerBullet";
    public const string EnemyBullet = "EnemyBullet";
    public const string Gift = "Gift";
    public const string Castle = "Castle";
    public const string Explosion = "Explosion";
    public const string Untagged = "Untagged";
    public const string Player = "Player";
}
