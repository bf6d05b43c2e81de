// Stands in for Easy Touch's ETCJoystick: only the axis values the scripts read; the host sets
// them.
public class ETCJoystick : UnityEngine.MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
}

public class ETCAxis
{
    public float axisValue;
}
