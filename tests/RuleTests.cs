/*
 * Checks the lower-level rules that the job tests rely on: the JSON map parser, object pools,
 * pruning of collider lists, the wrap after the last level, armoured enemies, bullet counting, and
 * the game-over and revive paths. The parser test calls JSON.Parse directly. The others build a
 * stage with the Play helpers and drive it with clicks and simulated time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void TheMapParserRefusesMalformedFilesAndReadsMissingKeysAsEmpty()
    {
        foreach (var bad in new[] { "", "{\"width\":56", "[1,2,,3]", "{\"a\" 1}", "tru", "{} x", "\"open" })
        {
            // Each of these malformed or truncated inputs must throw.
            Assert.ThrowsAny<Exception>(() => JSON.Parse(bad));
        }
        // height is the string "56", and AsInt still reads it as 56. The escapes in s decode to a
        // quote and the letter A.
        var map = JSON.Parse("{\"width\":56,\"height\":\"56\",\"layers\":[{\"name\":\"Tree\",\"data\":[0,43]}],\"s\":\"a\\\"b\\u0041\",\"n\":null,\"t\":true}");
        Assert.Equal((56, 56, "Tree", 43), (map["width"].AsInt, map["height"].AsInt, map["layers"].AsArray[0]["name"].Value, map["layers"][0]["data"][1].AsInt));
        Assert.Equal("a\"bA", map["s"].Value);
        // An absent key or an index out of range reads as an empty string and 0 rather than
        // throwing.
        Assert.Equal(("", 0, 0), (map["missing"].Value, map["missing"].AsInt, map["layers"][5]["data"][0].AsInt));
        Assert.Empty(JSON.Parse("{\"width\":56,\"height\":56}")["layers"].AsArray.Childs);
    }

    [Fact]
    public void APoolReusesOnlyWhatWasGivenBackAndIsStillInactive()
    {
        NewWorld();
        // Two spawns from the same pool give two separate objects.
        var first = Manager.ExplosiveBullet.Spawn();
        var second = Manager.ExplosiveBullet.Spawn();
        var other = Manager.EnemyExp.Spawn();
        Assert.NotSame(first, second);
        first.Recycle();
        // A recycled object is the next one handed out.
        Assert.Same(first, Manager.ExplosiveBullet.Spawn());
        // The EnemyExp pool is separate and never hands out the ExplosiveBullet pool's object.
        Assert.NotSame(second, Manager.EnemyExp.Spawn());
        second.gameObject.SetActive(false);
        first.Recycle();
        first.gameObject.SetActive(true);
        // second was only deactivated, not given back, and first was given back but is active
        // again, so neither is reused and a new object comes.
        var third = Manager.ExplosiveBullet.Spawn();
        Assert.DoesNotContain(third, new[] { first, second });
        Host.Wait(0.35f);
        // These explosions hide themselves within about 0.35 s.
        Assert.False(first.gameObject.activeSelf || third.gameObject.activeSelf);
        Assert.True(other.gameObject.activeSelf);
        // RecycleAll on EffectPool gives back the other pool's object too.
        GamePool<EffectPool>.RecycleAll();
        Assert.False(other.gameObject.activeSelf);
        // Once both have been given back, spawns hand out first and then second.
        Assert.Equal(new[] { first, second }, new[] { Manager.ExplosiveBullet.Spawn(), Manager.ExplosiveBullet.Spawn() });
    }

    [Fact]
    public void CheckCountDropsGoneCollidersAndIsTrueWhenTheWayIsClear()
    {
        StartStage(tanks: 0);
        var bricks = UnityEngine.Object.FindObjectsOfType<Block>().Select(b => b.GetComponent<Collider2D>()).Take(3).ToArray();
        var colliders = new List<Collider2D> { bricks[0], bricks[1], bricks[2] };
        // CheckCount is false while a live collider stays in the list.
        Assert.False(colliders.CheckCount());
        bricks[0].GetComponent<Block>().Recycle();
        bricks[1].enabled = false;
        Assert.False(colliders.CheckCount());
        // A recycled brick and a disabled collider are both dropped from the list, leaving only
        // bricks[2].
        Assert.Equal(new[] { bricks[2] }, colliders);
        Engine.Reset();
        // After Engine.Reset nothing is left, so the list empties and CheckCount turns true.
        Assert.True(colliders.CheckCount());
        Assert.Empty(colliders);
    }

    [Fact]
    public void NextStageWrapsAfterTheHundredth()
    {
        StartStage(level: 100, tanks: 0);
        Assert.Equal("100", Text(Manager.TxtLevel));
        Manager.GamePopup.ShowWin();
        Click("Next stage");
        // Next stage after level 100 goes back to level 1.
        Assert.Equal((1, "1"), (EnemyManager.State, Text(Manager.TxtLevel)));
    }

    [Fact]
    public void AnArmouredTankLosesALevelAHitAndDropsOneGift()
    {
        StartStage(tanks: 0);
        var tank = Enemies.EnemyPrefabs[3].GetComponent<EnemyPool>().Spawn().GetComponent<Enemy>();
        // An armoured tank starts at level 4, in animation state Enemy4-5.
        tank.InitEnemy(1, true);
        Enemies.Enemys.Add(tank);
        Assert.Equal((4, "Enemy4-5"), (tank.Level, tank.GetComponent<Animator>().State));
        tank.Kill();
        // Only the first hit drops a gift, as the later hits show.
        Assert.True(Manager.GiftPrefab.activeSelf);
        Manager.GiftPrefab.SetActive(false);
        tank.Kill();
        tank.Kill();
        // Each further hit lowers its level by one, down to level 1.
        Assert.Equal((1, "Enemy4-1", true), (tank.Level, tank.GetComponent<Animator>().State, tank.gameObject.activeSelf));
        Assert.False(Manager.GiftPrefab.activeSelf);
        tank.Kill();
        Assert.False(tank.gameObject.activeSelf);
        // The hit at level 1 destroys it and scores its EScore.
        Assert.Equal(tank.EScore, ManagerController.Score);
    }

    [Fact]
    public void ABulletCancelsAnEnemyBullet()
    {
        StartStage(tanks: 0);
        Click("Fire");
        var enemyShot = EnemyShot(Tank.transform.position, 0.4f);
        Host.Wait(0.2f);
        // The two bullets cancel each other, so no brick is lost and the shot is ready again.
        Assert.False(enemyShot.gameObject.activeSelf);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bullet>());
        Assert.Equal((696, 1), (Count(GameTag.Brick), Tank.NumBullet));
        Click("Fire");
        Host.Wait(0.3f);
        // The next shot breaks its four bricks as usual.
        Assert.Equal(692, Count(GameTag.Brick));
    }

    [Fact]
    public void AShotPutOutBeforeItsHitIsGivenBack()
    {
        StartStage(tanks: 0);
        // An enemy bullet pooled before the shot sends its trigger callback first.
        Manager.BulletPref.Spawn().Recycle();
        Click("Fire");
        EnemyShot(Tank.transform.position, 0.4f);
        Host.Wait(0.2f);
        // The shot is given back even though the enemy bullet's callback comes first.
        Assert.Equal(1, Tank.NumBullet);
        Click("Fire");
        Click("Pause");
        Click("Restart");
        Host.Wait(2.6f);
        // A shot still in flight during Restart is given back, so one shot is ready afterwards.
        Assert.Equal(1, Tank.NumBullet);
    }

    [Fact]
    public void LeavingDuringTheGameoverWaitDropsItsPopup()
    {
        StartStage(tanks: 0);
        EnemyShot(Castle.Instance.transform.position, 0.2f);
        Host.Frame();
        Click("Pause");
        Click("Restart");
        Host.Wait(4);
        // Restarting during the 3 s game-over wait means no game-over popup follows.
        Assert.Equal("none", Popup);
    }

    [Fact]
    public void SteeringSlidesAlikeOnEverySide()
    {
        StartStage(level: 2, tanks: 0);
        Manager.GetBlock(51, 24);
        Host.Execute("joystick 1 -0.47");
        Host.Wait(0.2f);
        // A push right and a little down moves the tank from (21, 51) to (22, 52).
        Assert.Equal((22, 52), Cell);
    }

    [Fact]
    public void DecliningOrMissingTheReviveEndsTheGame()
    {
        foreach (var decline in new[] { true, false })
        {
            StartStage(tanks: 0, fill: true);
            Player.Life = 1;
            Host.Wait(3);
            EnemyShot(Tank.transform.position);
            Host.Wait(0.2f);
            // Both declining and watching when no video is ready end the game.
            Click(decline ? "Cancel" : "Watch video");
            // Either way, time runs again at scale 1.
            Assert.Equal((1f, "GAMEOVER"), (Time.timeScale, Manager.GameOverAni.GetComponent<TMPro.TextMeshProUGUI>().text));
            Host.Wait(3.1f);
            Click("Restart");
            // Restart brings back three lives.
            Assert.Equal((3, "3"), (Player.Life, Text(Manager.LifeView)));
        }
    }
}
