// The scene that Unity would load, built in code (scene files are not written): every object the
// scripts find through their serialized fields, with blank placeholder art and sound.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    public const int PlayerLayer = 8, EnemyLayer = 9, PlayerBulletLayer = 10, EnemyBulletLayer = 11, GiftLayer = 12;

    /// <summary>
    /// Builds the scene under a root kept inactive until every field is set, then activates it, as a scene load does.
    /// </summary>
    public static GameObject Build(bool showTestMenu = false)
    {
        Application.identifier = "com.example.tank";
        // The project's collision matrix: a bullet never meets its own side, only the player meets a gift.
        Physics2D.IgnoreLayerCollision(PlayerBulletLayer, PlayerLayer);
        Physics2D.IgnoreLayerCollision(PlayerBulletLayer, PlayerBulletLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(EnemyBulletLayer, EnemyBulletLayer);
        for (int layer = 0; layer < 32; layer++)
        {
            Physics2D.IgnoreLayerCollision(GiftLayer, layer, layer != PlayerLayer);
        }

        var root = new GameObject("Scene");
        root.SetActive(false);
        var scene = root.transform;

        var sound = Make("SoundController", scene).AddComponent<SoundController>();
        sound.Clips = Enumerable.Range(0, 11).Select(i => new AudioClip("Effect" + i, 0.3f)).ToList();
        sound.StartSound = new AudioClip("Start", 2f);
        sound.ClickSound = new AudioClip("Click", 0.1f);
        sound.SoundTangMang = new AudioClip("PowerUp", 0.5f);
        sound.SoundAnItem = new AudioClip("TakeItem", 0.5f);
        sound.SoundHienItem = new AudioClip("ShowItem", 0.5f);
        sound.Gameover = new AudioClip("Gameover", 2f);
        sound.Pause = new AudioClip("Pause", 0.5f);

        var services = Make("GameServicesManager", scene).AddComponent<GameServicesManager>();
        services.ShowTestMenu = showTestMenu;
        services.AndroidAds = new AdsInfor { AdmobAppId = "test-admob-app", AdmobBannerId = "test-banner", AdmobFullId = "test-interstitial", AdmobVideoId = "test-video", UnityAds = "test-unity-game" };
        Make("EventSystem", scene).AddComponent<EventSystem>().gameObject.AddComponent<StandaloneInputModule>();

        // The field: 56 x 56 cells of 0.12 centred on the origin, castle at the bottom centre.
        var manager = Make("ManagerController", scene).AddComponent<ManagerController>();
        var group = Make("GroupBackground", scene);
        manager.GroupBackground = group;
        manager.GameMap = Make("GameMap", group.transform).transform;
        var castle = Box(Make("Castle", group.transform, GameTag.Castle, 0, 0, -3.12f), 0.48f, 0.48f).AddComponent<Castle>();
        castle.gameObject.AddComponent<SpriteRenderer>();
        castle.ImgLive = Art("CastleLive");
        castle.ImgDie = Art("CastleDie");
        foreach (var (x, y, width, height) in new[] { (-3.86f, 0f, 1f, 8.72f), (3.86f, 0f, 1f, 8.72f), (0f, 3.86f, 8.72f, 1f), (0f, -3.86f, 8.72f, 1f) })
        {
            Box(Make("Border", group.transform, GameTag.Border, 0, x, y), width, height);
        }
        var playerObject = Box(Make("Player", group.transform, GameTag.Player, PlayerLayer), 0.34f, 0.34f);
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<AudioSource>();
        var player = manager.Player1 = playerObject.AddComponent<Player>();
        player.Arrow = Make("Arrow", playerObject.transform, active: false).transform;
        player._ani = Make("Tank", playerObject.transform).AddComponent<Animator>();
        Make("Protect", playerObject.transform, active: false);
        manager.GiftPrefab = Box(Make("Gift", group.transform, GameTag.Gift, GiftLayer, active: false), 0.24f, 0.24f);
        manager.GiftPrefab.AddComponent<SpriteRenderer>();
        manager.GiftPrefab.AddComponent<Gift>();
        manager.Door1 = Make("Door1", scene, y: -1.68f).transform;
        manager.Door2 = Make("Door2", scene, y: 1.68f).transform;
        manager.ImgsBlock = Enumerable.Range(1, 56).Select(i => Art("Tile" + i)).ToList();
        manager.ImgsGift = Enumerable.Range(0, 7).Select(i => Art("Gift" + i)).ToList();
        manager.SoundOn = Art("SoundOn");
        manager.SoundOff = Art("SoundOff");

        // Prefabs, kept inactive.
        var prefabs = Make("Prefabs", scene).transform;
        // The block's own collider is the 2x2 protect stone's, which CreateStone keeps.
        var block = Box(Make("Block", prefabs, active: false), 0.24f, 0.24f);
        block.GetComponent<BoxCollider2D>().offset = new Vector2(0.06f, -0.06f);
        block.AddComponent<SpriteRenderer>();
        manager.PrefabBlock = block.AddComponent<Block>();
        manager.PlayerBullet1 = MakeBullet("PlayerBullet", GameTag.PlayerBullet, PlayerBulletLayer, prefabs);
        manager.BulletPref = MakeBullet("EnemyBullet", GameTag.EnemyBullet, EnemyBulletLayer, prefabs);
        manager.ExplosiveBullet = Effect("ExplosiveBullet", 0.3f, prefabs);
        manager.EnemyExp = Effect("EnemyExplosion", 0.5f, prefabs);
        manager.CastleDestroy = Effect("CastleDestroy", 0.5f, prefabs);
        manager.InitTankEff = Effect("InitTank", 0.5f, prefabs);
        manager.ScoreUpEff = Effect("ScoreUp", 1f, prefabs);
        manager.ScoreUpEff.gameObject.AddComponent<TextMeshPro>();
        manager.ScoreUpEff.gameObject.AddComponent<ScoreView>();

        var enemies = Make("EnemyManager", scene).AddComponent<EnemyManager>();
        enemies.EnemyPrefabs = new List<Enemy> { MakeEnemy<Enemy1>("Enemy1", 100, prefabs), MakeEnemy<Enemy2>("Enemy2", 200, prefabs), MakeEnemy<Enemy3>("Enemy3", 300, prefabs), MakeEnemy<Enemy4>("Enemy4", 400, prefabs) };
        enemies.SpawnPoints = new[] { -3.24f, -0.12f, 3.24f }.Select(x => Make("SpawnPoint", scene, x: x, y: 3.24f).transform).ToList();

        // The screens.
        var canvas = Make("Canvas", scene);
        canvas.AddComponent<Canvas>();
        var ui = canvas.transform;
        var pages = Make("PageManager", scene).AddComponent<PageManager>();

        var home = pages.HomePage = Make("HomePage", ui).AddComponent<HomePage>();
        home.ButtonPlay = MakeButton("Play", home.transform, home.OnButtonPlayClick).transform;
        MakeButton("Rate", home.transform, home.OnButtonRateCkick);
        MakeButton("More", home.transform, home.OnButtonMoreClick);
        MakeButton("Quit", home.transform, manager.Quit);

        var levels = pages.LevelPage = Make("LevelPage", ui, active: false).AddComponent<LevelPage>();
        var grid = Make("Grid", levels.transform).transform;
        for (int i = 1; i <= 10; i++)
        {
            var item = MakeButton("Item" + i, grid).gameObject.AddComponent<LevelItem>();
            typeof(LevelItem).GetField("_txtLevelIndex", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(item, item.transform.GetChild(0).GetComponent<Text>());
            levels.Items.Add(item);
        }
        MakeButton("Previous", levels.transform, levels.OnButtonPreviousClick);
        MakeButton("Next", levels.transform, levels.OnButtonNextClick);
        MakeButton("Back", levels.transform, levels.OnButtonBackClick);

        var game = pages.GamePage = Make("GamePage", ui, active: false).AddComponent<GamePage>();
        manager.TxtLevel = Label("TxtLevel", game.transform);
        manager.LifeView = Label("LifeView", game.transform);
        manager.TxtScore = Label("TxtScore", game.transform);
        manager.TxtHighScore = Label("TxtHighScore", game.transform);
        game.TxtGameOver = manager.GameOverAni = Label("TxtGameOver", game.transform).gameObject;
        game.TxtGameOver.SetActive(false);
        var stage = Label("TxtStart", game.transform, "STAGE");
        manager.StateView = Label("StateView", stage.transform);
        game.TxtStart = stage.gameObject;
        game.TxtStart.SetActive(false);
        game.TargetStagePos = Make("TargetStagePos", game.transform, x: -2.8f, y: 3.6f).transform;
        var pause = MakeButton("Pause", game.transform, game.OnButtonPauseClick);
        pause.onClick.AddListener(() => manager.ButtonPauseClick(pause));
        manager.ButtonPause = pause.gameObject;

        var control = pages.ControlPage = Make("ControlPage", ui, active: false).AddComponent<PageBase>();
        manager.ButtonJoytickObj = Make("Joystick", control.transform, active: false);
        manager.ButtonJoytickObj.AddComponent<ETCJoystick>();
        manager.ButtonFireObj = MakeButton("Fire", control.transform, player.Fire).gameObject;
        manager.ButtonFireObj.SetActive(false);
        var pad = Make("DPad", control.transform).AddComponent<DPadControl>();
        pad.Directs = new[] { "Up", "Down", "Right", "Left" }.Select(d => Make(d, pad.transform, active: false)).ToList();
        pad.Current = pad.Directs[0];

        var popup = manager.GamePopup = Make("GamePopup", ui, active: false).AddComponent<GamePopup>();
        popup.ContainPopup = Make("ContainPopup", popup.transform);
        popup.GameoverPopup = Popup("GameoverPopup", popup, ("Restart", popup.OnButtonRestartClick), ("Select battle", popup.OnButtonSelectBattleClick));
        popup.WinPopup = Popup("WinPopup", popup, ("Next stage", popup.OnButtonNextClick), ("Restart", popup.OnButtonRestartClick), ("Select battle", popup.OnButtonSelectBattleClick));
        popup.VideoAdsPopup = Popup("VideoAdsPopup", popup, ("Watch video", popup.OnButtonVideoClick), ("Cancel", popup.OnButtonCancelClick));
        popup.PausePopup = Popup("PausePopup", popup, ("Resume", popup.OnButtonResumeClick), ("Restart", popup.OnButtonRestartClick));
        var menu = MakeButton("Select battle", popup.PausePopup.transform);
        menu.onClick.AddListener(() => manager.ButtonMenuClick(menu));
        menu.onClick.AddListener(popup.OnButtonSelectBattleClick);
        var soundButton = MakeButton("Sound", popup.PausePopup.transform);
        soundButton.onClick.AddListener(() => manager.ButtonSoundClick(soundButton));
        manager.ButtonSound = soundButton.gameObject;

        root.SetActive(true);
        return root;
    }

    static GameObject Make(string name, Transform parent, string tag = GameTag.Untagged, int layer = 0, float x = 0, float y = 0, bool active = true)
    {
        var made = new GameObject(name) { tag = tag, layer = layer };
        made.SetActive(active);
        made.transform.SetParent(parent);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    static GameObject Box(GameObject target, float width, float height)
    {
        target.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return target;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Make(name, parent).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        Make("Text", button.transform).AddComponent<Text>().text = name;
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static GameObject Popup(string name, GamePopup popup, params (string Name, UnityAction OnClick)[] buttons)
    {
        var made = Make(name, popup.ContainPopup.transform, active: false);
        foreach (var button in buttons)
        {
            MakeButton(button.Name, made.transform, button.OnClick);
        }
        return made;
    }

    static Bullet MakeBullet(string name, string tag, int layer, Transform prefabs)
    {
        var bullet = Box(Make(name, prefabs, tag, layer, active: false), 0.06f, 0.06f).AddComponent<Bullet>();
        bullet.gameObject.AddComponent<Rigidbody2D>();
        bullet.IsPlayerBullet = tag == GameTag.PlayerBullet;
        // The blast that breaks the bricks the bullet struck: as wide as a tank, one cell deep.
        bullet.Child = Box(Make("Blast", bullet.transform, tag, layer, active: false), 0.36f, 0.12f);
        bullet.Child.AddComponent<BulletCollider>().Bullet = bullet;
        return bullet;
    }

    static EffectPool Effect(string name, float liveTime, Transform prefabs)
    {
        var effect = Make(name, prefabs, active: false).AddComponent<EffectPool>();
        effect.gameObject.AddComponent<SpriteRenderer>();
        effect.LiveTime = liveTime;
        return effect;
    }

    static Enemy MakeEnemy<T>(string name, int score, Transform prefabs) where T : Enemy
    {
        var enemy = Box(Make(name, prefabs, GameTag.Enemy, EnemyLayer, active: false), 0.22f, 0.22f).AddComponent<T>();
        enemy.gameObject.AddComponent<Rigidbody2D>();
        enemy.gameObject.AddComponent<Animator>();
        enemy.gameObject.AddComponent<EnemyPool>();
        enemy.EnemyName = name;
        enemy.EScore = score;
        // The front trigger covers the two cells the next step enters.
        Box(Make("Front", enemy.transform, GameTag.Untagged, EnemyLayer, 0, 0.24f), 0.2f, 0.2f).AddComponent<EnemyCollition>();
        return enemy;
    }
}
