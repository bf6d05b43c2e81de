/// <summary>
/// The pool component on each enemy prefab.
/// </summary>
public class EnemyPool : GamePool<EnemyPool>
{
}
