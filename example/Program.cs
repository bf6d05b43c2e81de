// The start: the host's part of the game. It builds the scene, runs the engine stand-in's frame
// loop, takes the player's input as typed commands, one a line, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string Commands = "commands: click NAME | joystick X Y | joystick off | dpad up|down|right|left | dpad off | press space | release space | wait SECONDS | quit";
    static bool _steering;

    static ETCJoystick Joystick => ManagerController.Instance.ButtonJoytickObj.GetComponent<ETCJoystick>();

    /// <summary>
    /// While the joystick is held, Easy Touch's onMove steers the tank before each frame.
    /// </summary>
    static void OnMove()
    {
        if (_steering && Joystick.gameObject.activeInHierarchy)
        {
            Player.Instance.JoytickMove(Joystick);
        }
    }

    public static void Frame()
    {
        OnMove();
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds, OnMove);
    }

    /// <summary>
    /// Clicks the button on screen with that name or label; false when there is none.
    /// </summary>
    public static bool Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name || Caption(b) == name);
        button?.onClick.Invoke();
        return button != null;
    }

    public static void Steer(float x, float y)
    {
        Joystick.axisX.axisValue = x;
        Joystick.axisY.axisValue = y;
        if (!_steering && Joystick.gameObject.activeInHierarchy)
        {
            Player.Instance.OnMoveStart();
        }
        _steering = true;
    }

    public static void ReleaseJoystick()
    {
        Joystick.axisX.axisValue = Joystick.axisY.axisValue = 0;
        if (_steering && Joystick.gameObject.activeInHierarchy)
        {
            Player.Instance.OnMoveEnd();
        }
        _steering = false;
    }

    /// <summary>
    /// Whether the ad banner is on screen.
    /// </summary>
    public static bool BannerShown => typeof(AdmobController).GetField("_bannerView", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(GameServicesManager.Instance.Admob) is BannerView banner && banner.IsShown;

    static string Caption(Button button)
    {
        return button.transform.childCount > 0 ? button.transform.GetChild(0).GetComponent<Text>()?.text : null;
    }

    /// <summary>
    /// Runs one command line, then a frame (or the seconds it waits); false when it is not a command.
    /// </summary>
    public static bool Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var rest = string.Join(" ", words.Skip(1));
        var pad = new[] { "up", "down", "right", "left" };
        switch (words.FirstOrDefault())
        {
            case "click" when Click(rest):
                break;
            case "joystick" when rest == "off":
                ReleaseJoystick();
                break;
            case "joystick" when words.Length == 3:
                Steer(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "dpad" when rest == "off":
                Player.Instance.DpadUp();
                break;
            case "dpad" when pad.Contains(rest):
                Player.Instance.DpadDown(Array.IndexOf(pad, rest));
                break;
            case "press" when rest == "space":
                Engine.Press(KeyCode.Space);
                break;
            case "release" when rest == "space":
                Engine.Release(KeyCode.Space);
                break;
            case "wait" when words.Length == 2:
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return true;
            case "quit":
                Application.Quit();
                return true;
            default:
                return false;
        }
        Frame();
        return true;
    }

    /// <summary>
    /// The popup on show, or "none".
    /// </summary>
    public static string Popup
    {
        get
        {
            var popup = ManagerController.Instance.GamePopup;
            return popup.gameObject.activeSelf ? popup.CurrentPopup.name : "none";
        }
    }

    /// <summary>
    /// The tank's cell: column and row of the cell at its top-left quarter.
    /// </summary>
    public static (int Col, int Row) PlayerCell
    {
        get
        {
            var manager = ManagerController.Instance;
            var position = manager.Player1.transform.position;
            return ((int)Math.Round((position.x + manager.Margin.x) / ManagerController.BlockSize - 0.5),
                (int)Math.Round((-manager.Margin.y - position.y) / ManagerController.BlockSize - 0.5));
        }
    }

    /// <summary>
    /// The pages and popup on show, the visible texts, the buttons that can be clicked, and the field.
    /// </summary>
    public static string Screen()
    {
        var pages = UnityEngine.Object.FindObjectsOfType<PageBase>().Select(p => p.name);
        var texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.text != "").Select(t => t.name + ": " + t.text);
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => (Caption(b) ?? b.name) + (b.GetComponent<Image>().sprite is Sprite art ? " [" + art.name + "]" : ""));
        var screen = "page: " + string.Join(", ", pages) + " | popup: " + Popup
            + "\ntexts: " + string.Join(" | ", texts) + "\nbuttons: " + string.Join(", ", buttons);
        var manager = ManagerController.Instance;
        if (manager.GroupBackground.activeSelf)
        {
            var doors = manager.Door2.position.y >= 8 ? "open" : manager.Door2.position.y <= manager.Door2Pos.y ? "closed" : "moving";
            screen += $"\nfield: player {(manager.Player1.gameObject.activeSelf ? $"at {PlayerCell} level {Player.Level}" : "gone")}"
                + $" | enemies {EnemyManager.Instance.Enemys.Count} | bricks {UnityEngine.Object.FindObjectsOfType<Block>().Count(b => b.CompareTag(GameTag.Brick))}"
                + $" | doors {doors} | banner {(BannerShown ? "shown" : "hidden")}";
        }
        return screen;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(args.Contains("--test-menu"));
        Host.Frame();
        Console.WriteLine(Host.Screen());
        Console.WriteLine(Host.Commands);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Console.WriteLine(Host.Execute(line) ? Host.Screen() : Host.Commands);
        }
    }
}
