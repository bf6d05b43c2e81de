using UnityEngine;

/// <summary>
/// Scene singleton through which the pages reach each other.
/// </summary>
public class PageManager : MonoBehaviour
{
    public static PageManager Instance;

    public HomePage HomePage;
    public LevelPage LevelPage;
    public GamePage GamePage;
    /// <summary>
    /// The page holding the joystick and the fire button.
    /// </summary>
    public PageBase ControlPage;

    void Awake()
    {
        Instance = this;
    }
}
