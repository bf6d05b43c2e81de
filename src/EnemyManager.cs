/*
 * Builds a roster of NumTank enemy types picked at random, marks NumSpecialTank of them special,
 * then releases them on a repeating timer while capping how many are on the field.
 * RandomSpecialTank must run before StartGame, because SendTank reads that roster through the
 * _next cursor. CheckLevelComplete ends the stage once the roster is spent and Enemys is empty,
 * and StopGame cancels the timer and clears the live list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton that sends the stage's enemy tanks, one at a time at the spawn points, and
/// tells ManagerController when all of them are destroyed.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;

    /// <summary>
    /// The stage number, kept by ManagerController.State.
    /// </summary>
    public static int State
    {
        get { return ManagerController.State; }
        set { ManagerController.State = value; }
    }

    [Header("Prefabs")] public List<Enemy> EnemyPrefabs;
    public List<Transform> SpawnPoints;
    public int NumTank = 20;
    public int MaxTankOnMap = 4;
    public int NumSpecialTank = 3;
    public float TimeBetweenTanks = 2f;

    public List<Enemy> Enemys = new List<Enemy>();
    /// <summary>
    /// Set while the freeze power-up holds; an enemy pauses each step it starts.
    /// </summary>
    public bool Look;

    List<TankInfor> _tanks = new List<TankInfor>();
    int _next;
    int _spawnIndex;

    void Awake()
    {
        Instance = this;
    }

    public void RandomSpecialTank()
    {
        _tanks.Clear();
        _next = 0;
        for (int i = 0; i < NumTank; i++)
        {
            _tanks.Add(new TankInfor { Tank = EnemyPrefabs[Random.Range(0, EnemyPrefabs.Count)].EnemyName, Level = "1" });
        }
        // The loop stops only after that many distinct entries are marked, and the NumTank cap
        // keeps it from spinning forever; with 20 tanks and 3 specials, three different entries
        // get marked.
        for (int special = 0; special < NumSpecialTank && special < NumTank;)
        {
            var tank = _tanks[Random.Range(0, NumTank)];
            if (!tank.IsSpecial)
            {
                tank.IsSpecial = true;
                special++;
            }
        }
    }

    public void StartGame()
    {
        InvokeRepeating("SendTank", 0f, TimeBetweenTanks);
    }

    void SendTank()
    {
        if (_next >= _tanks.Count)
        {
            CancelInvoke("SendTank");
            return;
        }
        // At the cap, the tick passes without moving _next, so that tank waits for a later tick,
        // TimeBetweenTanks on.
        if (Enemys.Count >= MaxTankOnMap)
        {
            return;
        }
        var infor = _tanks[_next++];
        // Spawn points are taken in turn: with 3 points, tanks appear at 0, 1, 2, 0, and so on.
        var point = SpawnPoints[_spawnIndex++ % SpawnPoints.Count];
        ManagerController.Instance.InitTankEff.Spawn().transform.position = point.position;
        var enemy = EnemyPrefabs.Find(e => e.EnemyName == infor.Tank).GetComponent<EnemyPool>().Spawn().GetComponent<Enemy>();
        enemy.transform.position = point.position;
        // RandomSpecialTank always stores Level as "1", so this parses to 1.
        enemy.InitEnemy(int.Parse(infor.Level), infor.IsSpecial);
        Enemys.Add(enemy);
    }

    public void CheckLevelComplete()
    {
        // Both tests are needed, since the field can be empty between sends while tanks remain.
        if (_next >= _tanks.Count && Enemys.Count == 0)
        {
            ManagerController.Instance.LevelComplete();
        }
    }

    public void StopGame()
    {
        CancelInvoke();
        Enemys.Clear();
        Look = false;
    }
}
