/*
 * Plays each of the game's main jobs end to end through the Play helpers. Each test starts from
 * NewWorld or StartStage, drives the scene with button clicks, host commands, key presses and
 * simulated time, and then asserts on the managers' state and the texts on screen. The game keeps
 * state in statics and PlayerPrefs, which NewWorld resets, and test parallelization is disabled,
 * so tests never share a world. Time moves only through Host.Frame and Host.Wait, so each wait is
 * tuned to the game's own timers.
 */
using System.Linq;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One test a job of shared/DESIGN.md, played through the example's scene.
/// </summary>
public class JobTests
{
    [Fact]
    public void HomeAndLevelPagesLeadToAStage()
    {
        NewWorld();
        // Out captures console output while the two buttons are clicked, and each opened link
        // shows up in it as an OpenURL line.
        var opened = Out(() =>
        {
            Click("Rate");
            Click("More");
        });
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.tank", opened);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=", opened);
        Click("Play");
        Assert.False(PageManager.Instance.HomePage.gameObject.activeSelf);
        // The level page lists ten levels per page, starting with LV 1 to LV 10.
        Assert.True(Visible("LV 1") && Visible("LV 10"));
        Click("Previous");
        Click("Next");
        // Previous on the first page must stay there: had it wrapped to the last page, Next would
        // have wrapped back to LV 1, not LV 11 to 20.
        Assert.True(Visible("LV 11") && Visible("LV 20") && !Visible("LV 1"));
        Click("Back");
        // Back returns to the home page, where Quit only raises Engine.QuitRequested.
        Click("Quit");
        Assert.True(Engine.QuitRequested);
        Click("Play");
        Click("LV 12");
        // The chosen level's number ends up in EnemyManager.State, here 12 from the second page.
        Assert.Equal(12, EnemyManager.State);
        Assert.True(PageManager.Instance.GamePage.gameObject.activeSelf);
        Click("Pause");
        // Pause right after choosing a level, before StartStage's 2.6 s of door opening, opens no
        // popup.
        Assert.Equal("none", Popup);
    }

    [Fact]
    public void AStageStartsFromItsMap()
    {
        NewWorld();
        // A saved high score is set before the stage so that it shows as 900 below.
        PlayerPrefs.SetInt("HighScore", 900);
        Click("Play");
        Click("LV 1");
        // One frame lets the stage build its map.
        Host.Frame();
        Assert.Equal((696, 6, 12, 20), (Count(GameTag.Brick), Count(GameTag.Water), Count(GameTag.Stone), Count(GameTag.Tree)));
        // The eight castle rocks, read as (Row, Coll), ring the castle and start hidden.
        Assert.Equal(new[] { (50, 24), (50, 26), (50, 28), (50, 30), (52, 24), (52, 30), (54, 24), (54, 30) }, Manager.RocksProtect.Select(rock => (rock.Row, rock.Coll)));
        Assert.All(Manager.RocksProtect, rock => Assert.False(rock.gameObject.activeSelf));
        // Cell is (Col, Row), so the tank starts in column 21, row 51.
        Assert.Equal((21, 51), Cell);
        Assert.True(Tank.IsProtecting && Tank.transform.Find("Protect").gameObject.activeSelf);
        Assert.Same(Castle.Instance.ImgLive, Castle.Instance.GetComponent<SpriteRenderer>().sprite);
        // Text gives null for a label that isn't active in the hierarchy, so this also checks that
        // all four labels are shown.
        Assert.Equal(new[] { "1", "3", "0", "900" }, new[] { Manager.TxtLevel, Manager.LifeView, Manager.TxtScore, Manager.TxtHighScore }.Select(Text));
        // The fire button stays hidden until the doors have opened.
        Assert.False(Manager.ButtonFireObj.activeSelf);
        // 2.6 s is the same door time that StartStage waits.
        Host.Wait(2.6f);
        Assert.Equal(8f, Manager.Door2.position.y, 3);
        Assert.Equal("1", Text(Manager.StateView));
        Assert.True(Manager.ButtonFireObj.activeSelf && Manager.ButtonJoytickObj.activeSelf);
        Assert.Single(Enemies.Enemys);
        // By about 5.1 s after the level was chosen, the spawn shield has worn off.
        Host.Wait(2.5f);
        Assert.False(Tank.IsProtecting);
        Manager.RepairStone();
        Assert.All(Manager.RocksProtect, rock => Assert.True(rock.gameObject.activeSelf));
    }

    [Fact]
    public void TheJoystickStepsTheTankUntilABrickStopsIt()
    {
        StartStage(tanks: 0);
        // Pushes the joystick straight up.
        Host.Execute("joystick 0 1");
        Assert.True(Tank.Arrow.gameObject.activeSelf);
        Host.Wait(1);
        // After one second the tank has gone up three rows, from 51 to 48.
        Assert.Equal((21, 48), Cell);
        Host.Wait(0.5f);
        // Another half second leaves it on row 48, because a brick blocks the way.
        Assert.Equal((21, 48), Cell);
        Host.Execute("joystick off");
        Assert.False(Tank.Arrow.gameObject.activeSelf);
        Host.Execute("dpad left");
        // Directs[3] is the highlight for the left arrow.
        Assert.True(DPadControl.Instance.Directs[3].activeSelf);
        Host.Execute("dpad off");
        Assert.False(DPadControl.Instance.Directs[3].activeSelf);
    }

    [Fact]
    public void ShotsBreakBricksAndOnlyALevelFourShotBreaksStone()
    {
        StartStage(tanks: 0);
        Engine.Press(KeyCode.Space);
        Host.Wait(0.3f);
        // One shot upward removes four bricks, 696 to 692.
        Assert.Equal(692, Count(GameTag.Brick));
        Host.Wait(0.3f);
        Engine.Release(KeyCode.Space);
        Host.Wait(0.3f);
        // Holding Space for 0.6 s fired a second shot, so 688 bricks are left.
        Assert.Equal(688, Count(GameTag.Brick));
        // Turns the tank left, toward stone, before firing.
        Host.Execute("joystick -1 0");
        Host.Wait(0.5f);
        Host.Execute("joystick off");
        Click("Fire");
        Host.Wait(0.5f);
        // A level 1 shot leaves all 12 stones standing.
        Assert.Equal(12, Count(GameTag.Stone));
        // Gift 3 raises the tank straight to level 4, and one shot then breaks two stones.
        TakeGift(3);
        Click("Fire");
        Host.Wait(0.5f);
        Assert.Equal(10, Count(GameTag.Stone));
        Click("Fire");
        Click("Fire");
        // NumBullet is the number of shots ready to fire. The loop waits until the first of two
        // quick shots comes back.
        while (Tank.NumBullet == 0)
        {
            Host.Frame();
        }
        Assert.Equal((1, 2), (Tank.NumBullet, Object.FindObjectsOfType<Bullet>().Length));
    }

    [Fact]
    public void AKilledEnemyScoresAndRaisesTheHighScore()
    {
        StartStage();
        var enemy = FrozenEnemyAbove();
        ShootDown(enemy);
        Assert.DoesNotContain(enemy, Enemies.Enemys);
        // The score starts at 0, so after one kill it equals that enemy's EScore, and the high
        // score follows it.
        Assert.Equal(enemy.EScore, ManagerController.Score);
        Assert.Equal(enemy.EScore.ToString(), Text(Manager.TxtScore));
        Assert.Equal(enemy.EScore.ToString(), Text(Manager.TxtHighScore));
        // A floating ScoreView label shows the points at the kill.
        Assert.Contains(Object.FindObjectsOfType<ScoreView>(), label => label.GetComponent<TMPro.TextMeshPro>().text == enemy.EScore.ToString());
    }

    [Fact]
    public void EachPowerUpTakesEffect()
    {
        StartStage();
        TakeGift(0);
        // Gift 0 adds a life: 3 to 4.
        Assert.Equal("4", Text(Manager.LifeView));
        TakeGift(1);
        // Gift 1 raises the level by one and changes the tank's sprite state to match.
        Assert.Equal((2, "Tank1-2"), (Player.Level, Tank._ani.State));
        TakeGift(2);
        // Gift 2 raises the castle rocks at once.
        Assert.All(Manager.RocksProtect, rock => Assert.True(rock.gameObject.activeSelf));
        TakeGift(3);
        // Gift 3 gives level 4, a gun and two shots at a time.
        Assert.True(Player.Level == 4 && Tank.HasGun && Tank.MaxNumBullet == 2);
        TakeGift(4);
        for (int shot = 0; shot < 4; shot++)
        {
            // Four enemy shots fall just left of the castle's centre, and the castle keeps its
            // live sprite throughout.
            EnemyShot(Castle.Instance.transform.position + new Vector3(-0.06f, 0), 0.6f);
            Host.Wait(0.3f);
        }
        Assert.Same(Castle.Instance.ImgLive, Castle.Instance.GetComponent<SpriteRenderer>().sprite);
        // About 13.3 s later the tank's shield and the rocks are both still up.
        Host.Wait(13.3f);
        Assert.True(Tank.IsProtecting);
        Assert.All(Manager.RocksProtect, rock => Assert.True(rock.gameObject.activeSelf));
        Host.Wait(1);
        Assert.False(Tank.IsProtecting);
        Host.Wait(0.5f);
        // Once the shield is gone, the rocks blink: hidden at +0.5 s, shown again at +1 s.
        Assert.All(Manager.RocksProtect, rock => Assert.False(rock.gameObject.activeSelf));
        Host.Wait(0.5f);
        Assert.All(Manager.RocksProtect, rock => Assert.True(rock.gameObject.activeSelf));
        // Taking gift 2 again keeps the rocks up for about another 25 s.
        TakeGift(2);
        Host.Wait(1.2f);
        Assert.All(Manager.RocksProtect, rock => Assert.True(rock.gameObject.activeSelf));
        Host.Wait(24.5f);
        Assert.All(Manager.RocksProtect, rock => Assert.False(rock.gameObject.activeSelf));

        var enemy = FrozenEnemyAbove();
        // FrozenEnemyAbove takes gift 5, which sets Look and holds enemies still for between 5 and
        // 12.5 s.
        Assert.True(Enemies.Look);
        var held = enemy.transform.position;
        Host.Wait(5);
        Assert.Equal(held, enemy.transform.position);
        Host.Wait(7.5f);
        Assert.False(Enemies.Look);
        Assert.NotEmpty(Enemies.Enemys);
        TakeGift(6);
        // Gift 6 removes every enemy, both from the list and from the scene.
        Assert.Empty(Enemies.Enemys);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());

        // A created gift stays on the field for about 20 s and is gone by 20.1 s.
        Manager.CreateGift();
        Host.Wait(19.9f);
        Assert.True(Manager.GiftPrefab.activeSelf);
        Host.Wait(0.2f);
        Assert.False(Manager.GiftPrefab.activeSelf);
    }

    [Fact]
    public void AHitCostsALifeAndTheTankComesBackShielded()
    {
        StartStage(tanks: 0);
        // The 2.6 s of StartStage plus 3 s is 5.6 s, past the 5.1 s spawn shield, so the shot can
        // hit.
        Host.Wait(3);
        EnemyShot(Tank.transform.position);
        Host.Wait(0.2f);
        // A hit costs a life, 3 to 2, and hides the tank.
        Assert.Equal(("2", false), (Text(Manager.LifeView), Tank.gameObject.activeSelf));
        Host.Wait(1);
        Assert.True(Tank.gameObject.activeSelf && Tank.IsProtecting);
        // One second later the tank is back at its start cell, shielded.
        Assert.Equal((21, 51), Cell);
        Host.Wait(5);
        TakeGift(3);
        EnemyShot(Tank.transform.position);
        Host.Wait(0.2f);
        // At level 4 a hit costs a life and one level, to 3 and no gun, but the tank stays on the
        // field.
        Assert.Equal(("1", true, 3, false), (Text(Manager.LifeView), Tank.gameObject.activeSelf, Player.Level, Tank.HasGun));
        EnemyShot(Tank.transform.position);
        Host.Wait(0.2f);
        // The hit on the last life shows GAMEOVER.
        Assert.Equal("GAMEOVER", Text((TMPro.TMP_Text)Manager.GameOverAni.GetComponent<TMPro.TextMeshProUGUI>()));
        Host.Wait(3);
        Assert.Equal("GameoverPopup", Popup);
    }

    [Fact]
    public void TheCastleDestroyedEndsTheGame()
    {
        StartStage(tanks: 0);
        TakeGift(1);
        // This score is saved as the high score when the game ends.
        ManagerController.Score = 300;
        // An enemy shot 0.2 above the castle destroys it within one frame.
        EnemyShot(Castle.Instance.transform.position, 0.2f);
        Host.Frame();
        Assert.Same(Castle.Instance.ImgDie, Castle.Instance.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("GAMEOVER", Manager.GameOverAni.GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(Manager.ButtonJoytickObj.activeSelf);
        Host.Wait(2.9f);
        Assert.Equal("none", Popup);
        Host.Wait(0.2f);
        // The popup comes at 3 s, no earlier than 2.9 s, and by then the lives and level are back
        // to 3 and 1.
        Assert.Equal(("GameoverPopup", 3, 1), (Popup, Player.Life, Player.Level));
        Host.Wait(1);
        // The second door closes back to its stored position.
        Assert.Equal(Manager.Door2Pos.y, Manager.Door2.position.y, 3);
        Assert.Equal(300, PlayerPrefs.GetInt("HighScore"));
        Click("Restart");
        Host.Frame();
        Assert.Equal(("3", "0"), (Text(Manager.LifeView), Text(Manager.TxtScore)));
        Assert.Same(Castle.Instance.ImgLive, Castle.Instance.GetComponent<SpriteRenderer>().sprite);
        Host.Wait(2.6f);
        Engine.Press(KeyCode.Space);
        Host.Wait(0.3f);
        // After Restart and the door wait, shooting breaks bricks again.
        Assert.Equal(692, Count(GameTag.Brick));
    }

    [Fact]
    public void ClearingAStageOffersTheNext()
    {
        // With only one tank in the stage, killing it clears the stage.
        StartStage(tanks: 1);
        ShootDown(FrozenEnemyAbove());
        Assert.Equal("COMPLETE", Manager.GameOverAni.GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(Tank.gameObject.activeSelf);
        Host.Wait(3);
        Assert.Equal("WinPopup", Popup);
        Click("Next stage");
        Host.Frame();
        // The level 2 map has no bricks.
        Assert.Equal(("2", 0), (Text(Manager.TxtLevel), Count(GameTag.Brick)));
        Assert.Equal("none", Popup);
    }

    [Fact]
    public void PauseFreezesTheGameAndTheSoundButtonMutesIt()
    {
        StartStage();
        Host.Wait(0.5f);
        Click("Pause");
        Host.Frame();
        // Pausing sets Time.timeScale to 0 and hides the controls.
        Assert.Equal(("PausePopup", 0f), (Popup, Time.timeScale));
        Assert.False(PageManager.Instance.ControlPage.gameObject.activeSelf);
        var enemy = Enemies.Enemys[0].transform.position;
        Host.Wait(1);
        // Because timeScale is 0, the enemy doesn't move through a second of host time.
        Assert.Equal(enemy, Enemies.Enemys[0].transform.position);
        Click("Sound");
        Assert.False(SoundController.Intance.OnSound);
        Assert.Same(Manager.SoundOff, Manager.ButtonSound.GetComponent<Image>().sprite);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(PageManager.Instance.ControlPage.gameObject.activeSelf);
        Host.Wait(0.5f);
        Assert.NotEqual(enemy, Enemies.Enemys[0].transform.position);
        Click("Fire");
        Host.Frame();
        // With sound off, firing starts no audio.
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), source => source.isPlaying);

        // The mute setting is kept in PlayerPrefs, so it survives the new world.
        NewWorld(keepPrefs: true);
        Click("Play");
        Click("LV 1");
        Assert.Same(Manager.SoundOff, Manager.ButtonSound.GetComponent<Image>().sprite);
        Host.Wait(2.6f);
        Click("Pause");
        Click("Sound");
        Assert.True(SoundController.Intance.OnSound);
    }

    [Fact]
    public void TheHighScoreIsKeptAcrossARestart()
    {
        StartStage();
        var enemy = FrozenEnemyAbove();
        ShootDown(enemy);
        NewWorld(keepPrefs: true);
        Click("Play");
        Click("LV 1");
        // The high score was saved to PlayerPrefs, so it is still shown in a new world that keeps
        // them.
        Assert.Equal(enemy.EScore.ToString(), Text(Manager.TxtHighScore));
    }

    [Fact]
    public void TheReviveVideoBringsTheTankBack()
    {
        Player.Life = 1;
        // Life is set both before and after StartStage, because NewWorld resets it to 3.
        StartStage(tanks: 0, fill: true);
        Player.Life = 1;
        Host.Wait(3);
        EnemyShot(Tank.transform.position);
        Host.Wait(0.2f);
        // With ads filled, losing the last life offers the video and stops time.
        Assert.Equal(("VideoAdsPopup", 0f), (Popup, Time.timeScale));
        // Makes the rewarded video report that it played to the end.
        Advertisement.SetReadyForTest("rewardedVideo", ShowResult.Finished);
        Click("Watch video");
        Host.Frame();
        // Watching revives the tank without taking the last life.
        Assert.Equal(("none", 1f, 1), (Popup, Time.timeScale, Player.Life));
        Assert.True(Tank.gameObject.activeSelf && Tank.IsProtecting && PageManager.Instance.ControlPage.gameObject.activeSelf);
    }

    [Fact]
    public void TheInterstitialRunsThePauseWhenItCloses()
    {
        StartStage(fill: true);
        var shown = Out(() => Click("Pause"));
        // The Pause click shows an interstitial first, logged to analytics, and the pause popup
        // follows once it closes.
        Assert.Contains("analytics: admob_interstitial open=1", shown);
        Assert.Equal(("PausePopup", 0f), (Popup, Time.timeScale));
        // A banner is shown while the game is paused, and Resume hides it.
        Assert.True(Host.BannerShown);
        Click("Resume");
        Assert.False(Host.BannerShown);
    }

    [Fact]
    public void TheTestMenuShowsAndHidesTheAds()
    {
        // testMenu adds the ad test buttons to the scene.
        NewWorld(fill: true, testMenu: true);
        Host.Frame();
        Click("Show Banner");
        Assert.True(Host.BannerShown);
        Click("Hide Banner");
        Assert.False(Host.BannerShown);
        Assert.Contains("HandleInterstitialOpened", Out(() => Click("Show Full")));
        // Each ad button's handler name shows up in the console output.
        Assert.Contains("HandleRewardBasedVideoRewarded", Out(() => Click("Show Video")));
    }
}
