using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scene as a player does, in a new world for each test.
/// </summary>
static class Play
{
    public static ManagerController Manager => ManagerController.Instance;

    public static Player Tank => ManagerController.Instance.Player1;

    public static EnemyManager Enemies => EnemyManager.Instance;

    /// <summary>
    /// A fresh world, as a restart of the app: the game's statics back to their start, the saved
    /// settings kept unless cleared.
    /// </summary>
    public static void NewWorld(bool keepPrefs = false, bool fill = false, bool testMenu = false)
    {
        Engine.Reset();
        if (!keepPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
        MobileAds.TestFill = fill;
        Player.Life = 3;
        Player.Level = 1;
        ManagerController.Score = 0;
        ManagerController.CanshowAds = true;
        ManagerController.IsDoorOpening = false;
        ManagerController.PlayerBullets.Clear();
        UnityEngine.Random.InitState(3);
        Scene.Build(testMenu);
        Host.ReleaseJoystick();
        Host.Frame();
    }

    /// <summary>
    /// Home, Play, the level's button, and the doors opened.
    /// </summary>
    public static void StartStage(int level = 1, int tanks = 20, bool fill = false)
    {
        NewWorld(fill: fill);
        Enemies.NumTank = tanks;
        Click("Play");
        for (int page = 0; page < (level - 1) / 10; page++)
        {
            Click("Next");
        }
        Click("LV " + level);
        Host.Wait(2.6f);
    }

    /// <summary>
    /// Clicks the button, then runs a frame, as the example does.
    /// </summary>
    public static void Click(string name)
    {
        Assert.True(Host.Execute("click " + name), "no button " + name);
    }

    public static bool Visible(string buttonOrText)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().Any(t => t.text == buttonOrText);
    }

    public static int Count(string tag)
    {
        return UnityEngine.Object.FindObjectsOfType<Block>().Count(b => b.CompareTag(tag));
    }

    public static string Popup => Host.Popup;

    public static (int Col, int Row) Cell => Host.PlayerCell;

    /// <summary>
    /// Puts a gift of that kind under the tank, which takes it.
    /// </summary>
    public static void TakeGift(int id)
    {
        Manager.GiftPrefab.SetActive(true);
        Manager.GiftPrefab.GetComponent<Gift>().SetType(id);
        Manager.GiftPrefab.transform.position = Tank.transform.position;
        Host.Frame();
    }

    /// <summary>
    /// An enemy bullet, fired as Enemy.Attack fires it, from just above the target and downwards.
    /// </summary>
    public static Bullet EnemyShot(Vector3 target, float above = 0.3f)
    {
        var bullet = Manager.BulletPref.Spawn();
        bullet.transform.position = target + new Vector3(0, above);
        bullet.Rigid.velocity = Vector2.down * 1.5f;
        return bullet;
    }

    /// <summary>
    /// Takes the freeze gift, waits for a tank, and finds it standing just above the player's tank.
    /// </summary>
    public static Enemy FrozenEnemyAbove()
    {
        TakeGift(5);
        while (Enemies.Enemys.Count == 0)
        {
            Host.Frame();
        }
        Host.Wait(0.1f);
        var enemy = Enemies.Enemys[0];
        enemy.transform.position = Tank.transform.position + new Vector3(0, 0.33f);
        return enemy;
    }

    /// <summary>
    /// Fires with the Space key until the enemy is destroyed.
    /// </summary>
    public static void ShootDown(Enemy enemy)
    {
        for (int shot = 0; shot < 6 && enemy.gameObject.activeSelf; shot++)
        {
            Engine.Press(KeyCode.Space);
            Host.Frame();
            Engine.Release(KeyCode.Space);
            Host.Wait(0.3f);
        }
        Assert.False(enemy.gameObject.activeSelf);
    }

    public static string Out(Action action)
    {
        var saved = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(saved);
        }
        return writer.ToString();
    }

    public static string Text(TMP_Text text) => text.gameObject.activeInHierarchy ? text.text : null;
}
