/*
 * Runs one stage of a grid-based tank game: it builds the map from a JSON tile file, places the
 * player, opens the doors and then hands play to the enemy manager. PlayGame starts the sequence.
 * RunGame resets time and text, then ResetInforAndLoadMap loads the map and schedules OpenDoor,
 * whose finished tween sets GameState to 0. GameOver and LevelComplete act only in that state and
 * leave it, so only one of them fires per stage. Score is static, while HighScore and State live
 * in PlayerPrefs. Map blocks all come from one pooled Block prefab, and terrain and tree blocks
 * are recorded in Blocks by row and column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class ManagerController : MonoBehaviour {
    public static bool IsDoorOpening = false;
    static int _score;
    public TextMeshProUGUI TxtScore;
    public TextMeshProUGUI TxtHighScore;

    public TextMeshProUGUI LifeView;
    public TextMeshProUGUI StateView;
    public TextMeshProUGUI TxtLevel;
    public GamePopup GamePopup;
    public GameObject ButtonJoytickObj;
    public GameObject ButtonFireObj;

    /// <summary>
    /// Best score, stored in PlayerPrefs under "HighScore" and read as 0 before the first save.
    /// </summary>
    public static int HighScore
    {
        get
        {
            return PlayerPrefs.GetInt("HighScore", 0);
        }
        set
        {
            PlayerPrefs.SetInt("HighScore", value);
        }
    }


    /// <summary>
    /// Stored in PlayerPrefs under "State". The stage number used for maps and labels is read from
    /// EnemyManager.State instead.
    /// </summary>
    public static int State
    {
        get
        {
            return PlayerPrefs.GetInt("State");
        }
        set
        {
            PlayerPrefs.SetInt("State", value);
        }
    }

    /// <summary>
    /// Setting Score refreshes the score text. When the new value beats the stored best, it also
    /// saves that value and refreshes the high-score text. With no Instance yet, only the field
    /// changes.
    /// </summary>
    public static int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            if (Instance != null)
            {
                Instance.TxtScore.text = _score.ToString();
                if (HighScore < _score)
                {
                    HighScore = _score;
                    Instance.TxtHighScore.text = _score.ToString();
                }
            }
        }
    }


    /// <summary>
    /// Collider for a one-cell brick: one cell wide and centred on the block.
    /// </summary>
    Vector2 BoxSize1 = new Vector2(0.12f, 0.12f);
    Vector2 BoxMargin1 = Vector2.zero;

    /// <summary>
    /// Collider for water and stone, which are placed only on even rows and columns and stand for
    /// 2×2 cells. The half-cell offset right and down centres the box over that square, e.g.
    /// covering cells (2,4) to (3,5).
    /// </summary>
    Vector2 BoxSize2 = new Vector2(0.24f, 0.24f);
    Vector2 BoxMargin2 = new Vector2(0.06f, -0.06f);
    public static List<Bullet> PlayerBullets = new List<Bullet>();
    public static bool CanshowAds = true;
    public Sprite SoundOn;
    public Sprite SoundOff;
    public GameObject PauseText;
    public GameObject ButtonPause;
    public GameObject ButtonSound;
    public static ManagerController Instance;
    /// <summary>
    /// Grid size in cells. CreateMap replaces these with the map's height and width, but Blocks and
    /// Margin are already sized from the starting value of 56.
    /// </summary>
    public static int NumRow = 56;
    public static int NumCol = 56;
    public static float BlockSize = 0.12f;
    public Block[,] Blocks = new Block[NumRow, NumCol];

    public List<Block> Stones;

    #region Prfab

    public Block PrefabBlock;

    [Header("Effects")] public EffectPool ExplosiveBullet;
    public EffectPool EnemyExp;
    public EffectPool CastleDestroy;
    public EffectPool BuzzEff;
    public EffectPool ScoreUpEff;
    public EffectPool InitTankEff;
    [Header("BULLETS")] public Bullet BulletPref;
    public Bullet PlayerBullet1;
    [Space(2)] public GameObject GiftPrefab;
    [Space(2)] public GameObject WaterPrefab;
    [Space(2)] public GameObject Background;
    [Space(2)] public GameObject GameOverAni;
    [Space(2)] public GameObject BoardPause;


    #endregion
    public Transform GameMap;



    public List<Sprite> ImgsBlock;
    public List<Sprite> ImgsGift;

    public Player Player1;
    public Vector2 PlayerPos;

    public int[] Scores = new int[] { 12, 10, 10, 15 };

    public GameBoard GameBoard;
    /// <summary>
    /// Stage phase: -10 while a stage is being set up, 0 during play, 1 after completion and 2
    /// after game over.
    /// </summary>
    public int GameState;
    public bool isPause = false;
    public GameObject GroupBackground;
    public Transform Door1, Door2;
    /// <summary>
    /// Closed door positions, read in Awake. CloseDoor tweens back to them and ResetInforAndLoadMap
    /// snaps back to them.
    /// </summary>
    public Vector2 Door1Pos, Door2Pos;
    /// <summary>
    /// Scratch position reused by every block-building method.
    /// </summary>
    Vector2 _pos;
    public Vector2 Margin;
    int _id;
    BoxCollider2D box;
    void Awake()
    {
        // The static Instance is how Gift, the Score setter and other scripts reach this object.
        Instance = this;
        // Offset that centres the grid on the origin. With 56 cells of 0.12: (6.72, -6.72) / 2 -
        // (0.06, -0.06) = (3.30, -3.30).
        Margin = new Vector2(NumCol * BlockSize, -NumRow * BlockSize) / 2 -
                 new Vector2(BlockSize, -BlockSize) / 2;
        GroupBackground.SetActive(false);
        // Pools are created here, before any map build spawns blocks from them.
        CreatePools();
        Door1Pos = Door1.position;
        Door2Pos = Door2.position;
    }

    void CreatePools()
    {
        ExplosiveBullet.CreatePool();
        PrefabBlock.CreatePool();
        BulletPref.CreatePool();
    }
    public void PlayGame()
    {
        // Order matters here. IsDoorOpening is set before the map loads, so pause clicks are
        // ignored until OpenDoor's tween ends, about 2.5 s later (1.5 s delay plus a 1 s tween).
        RunGame();
        IsDoorOpening = true;
        GroupBackground.SetActive(true);
        ResetInforAndLoadMap();
        EnemyManager.Instance.RandomSpecialTank();
        PageManager.Instance.GamePage.TxtGameOver.SetActive(false);
        PageManager.Instance.GamePage.TxtStart.SetActive(false);
        Player1.EnableProtect(5);
        // GameOver turned the tank's input and firing off; every stage starts with them on.
        Player1.enabled = true;
        Player1.CanAttack = true;
        Castle.Instance.ResetCastle();
    }

    public void StopGame()
    {
        // Tears a stage down: hides the player and board, stops enemies, and returns blocks,
        // enemies and bullets to their pools. StopAllCoroutines also cancels a pending win or
        // game-over delay.
        Player1.gameObject.SetActive(false);
        GroupBackground.SetActive(false);
        EnemyManager.Instance.StopGame();
        GamePool<Block>.RecycleAll();
        GamePool<EnemyPool>.RecycleAll();
        GamePool<Bullet>.RecycleAll();
        Player.Instance.StopInvoke();
        StopAllCoroutines();
    }


    public void CloseDoor()
    {
        // Both doors slide back to their closed positions over one second.
        Door1.DOMove(Door1Pos, 1);
        Door2.DOMove(Door2Pos, 1);
    }

    public void RecyleAll()
    {
        GamePool<Block>.RecycleAll();
    }
    public void RunGame()
    {
        GameState = -10;
        // Time.timeScale returns to 1 in case a pause left it at 0, and the sound button is synced
        // with the current setting.
        Time.timeScale = 1f;
        BlockSize = 0.12f;
        GamePopup.HidePoupup();
        ChangeSoundImg();
        Instance.TxtScore.text = Score.ToString();
        TxtHighScore.text = HighScore.ToString();
    }
    void OpenDoor()
    {
        // Runs through Invoke from ResetInforAndLoadMap. The doors slide apart in one second, and
        // play begins only when the second tween ends: GameState becomes 0, enemies and controls
        // come on and IsDoorOpening is cleared.
        PageManager.Instance.GamePage.ShowStage();
        SoundController.Intance.PlaySound(SoundController.Intance.StartSound, 1f);
        Door1.DOMoveY(-8f, 1f).SetEase(Ease.Linear);
        Door2.DOMoveY(8f, 1f).SetEase(Ease.Linear).OnComplete(()=> {
            GameServicesManager.Instance.Admob.HideBanner();
            GameState = 0;
            EnemyManager.Instance.enabled = true;
            ButtonJoytickObj.SetActive(true);
            ButtonFireObj.SetActive(true);
            EnemyManager.Instance.StartGame();
            IsDoorOpening = false;
        });
    }
    public void ResetInforAndLoadMap()
    {
        Door1.position = Door1Pos;
        Door2.position = Door2Pos;
        TxtLevel.text = EnemyManager.State.ToString();
        StateView.text = EnemyManager.State.ToString();
        LifeView.text = Player.Life.ToString();
        // CreateMap also shows the control page and places the player, through SetPlayerPos.
        CreateMap(EnemyManager.State);
        // Enemy updates stay off while the map is built and the doors are shut; OpenDoor turns
        // them back on.
        EnemyManager.Instance.enabled = false;
        // OpenDoor is looked up by name, so renaming it stops the stage from starting.
        Invoke("OpenDoor", 1.5f);
    }
    void CreateMap(int map)
    {
        // Map number 3 loads the text asset "Maps/Map3". Layers are matched by name, and any other
        // layer is ignored.
        string json = Resources.Load<TextAsset>("Maps/Map" + map).text;
        JSONNode data = JSON.Parse(json);

        NumRow = data["height"].AsInt;
        NumCol = data["width"].AsInt;
        var layers = data["layers"].AsArray;
        foreach (JSONNode node in layers)
        {
            if (node["name"].Value == "Terrain")
            {
                CreateBrick(node["data"].AsArray);
            }
            else if (node["name"].Value == "Tree")
            {
                CreateTree(node["data"].AsArray);
            }
            else if (node["name"].Value == "RockProtect")
            {
                CreateStone(node["data"].AsArray);
            }
        }
        SetPlayerPos();
    }

    public void SetPlayerPos()
    {
        PageManager.Instance.ControlPage.Show();
        Player1.gameObject.SetActive(true);
        // Column 21, row 51, moved half a cell to the cell centre. With the default sizes this
        // gives (2.52, -6.12) - (3.30, -3.30) + (0.06, -0.06) = (-0.72, -2.88).
        PlayerPos = new Vector2(21, -51) * BlockSize - Margin +
                    new Vector2(BlockSize / 2, -BlockSize / 2);
        Player1.transform.position = PlayerPos;
    }

    public Vector2 GetGiftPos()
    {
        // Random.Range with ints excludes the upper bound, so the gift lands on a random cell from
        // 4 to 49 on each axis, at the cell centre.
        return new Vector2(UnityEngine.Random.Range(4, 50), -UnityEngine.Random.Range(4, 50)) * BlockSize -
                   Margin +
                   new Vector2(BlockSize / 2, -BlockSize / 2);
    }


    /// <summary>
    /// Builds one single-cell brick with a sprite id picked at random from arr and stores it in
    /// Blocks.
    /// </summary>
    public void GetBlock(int row, int coll)
    {
        _pos.x = coll * BlockSize;
        _pos.y = -row * BlockSize;
        var block = PrefabBlock.Spawn().GetComponent<Block>();
        block.transform.position = _pos - Margin;
        transform.position = _pos - Margin;
        block.Init(arr[UnityEngine.Random.Range(0,4)], row, coll, GameTag.Brick);
        block.transform.SetParent(GameMap);
        box = null;
        box = block.GetComponent<BoxCollider2D>();
        box.enabled = true;
        box.size = BoxSize1;
        box.offset = BoxMargin1;
        Blocks[row, coll] = block;
    }

    public void RepairStone()
    {
        // RockPos and RocksProtect are filled together by CreateStone, so their indexes match.
        for(int i = 0; i<RockPos.Count;i++)
        {
            RocksProtect[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Tiles are read row-major: with 56 columns, row 2, column 3 is entry 2 * 56 + 3 = 115. Brick
    /// ids fill one cell each. Water and stone ids spawn a block only on an even row and column, so
    /// one block stands for a 2×2 group. Other ids are skipped.
    /// </summary>
    void CreateBrick(JSONArray brick)
    {
    
        for (var r = 0; r < NumRow; r++)
        for (var c = 0; c < NumCol; c++)
        {
            _id = brick[r * NumCol + c].AsInt;
            if(_id == 24 || _id == 23 || _id == 9 || _id ==10)
            {
                _pos.x = c * BlockSize;
                _pos.y = -r * BlockSize;
                Blocks[r, c] = PrefabBlock.Spawn().GetComponent<Block>();
                Blocks[r, c].transform.position = _pos - Margin;
                Blocks[r, c].Init(_id, r, c, GameTag.Brick);
                Blocks[r, c].transform.SetParent(GameMap);
                // Order 0 keeps terrain below trees, which use 2.
                Blocks[r, c].GetComponent<SpriteRenderer>().sortingOrder = 0;
                box = null;
                box = Blocks[r, c].gameObject.GetComponent<BoxCollider2D>();
                box.enabled = true;
                box.size = BoxSize1;
                box.offset = BoxMargin1;
            }
            else if (_id == 13 || _id == 14 || _id == 27 || _id == 28 || _id == 55 || _id == 56 || _id == 41 || _id == 42)
            {
                
                if( r%2==0 && c%2==0)
                {
                    _pos.x = c * BlockSize;
                    _pos.y = -r * BlockSize;
                    Blocks[r, c] = PrefabBlock.Spawn().GetComponent<Block>();
                    Blocks[r, c].transform.position = _pos - Margin;
                    Blocks[r, c].Init(_id, r, c, GameTag.Water);
                    Blocks[r, c].transform.SetParent(GameMap);
                    Blocks[r, c].GetComponent<SpriteRenderer>().sortingOrder = 0;
                    box = null;
                    box = Blocks[r, c].gameObject.GetComponent<BoxCollider2D>();
                    box.enabled = true;
                    box.size = BoxSize2;
                    box.offset = BoxMargin2;
                }
                
            }
            else if (_id == 11 || _id == 12 || _id == 25 || _id == 26)
            {
                
                if(r%2==0 && c%2==0)
                {
                    _pos.x = c * BlockSize;
                    _pos.y = -r * BlockSize;
                    Blocks[r, c] = PrefabBlock.Spawn().GetComponent<Block>();
                    Blocks[r, c].transform.position = _pos - Margin;
                    Blocks[r, c].Init(_id, r, c, GameTag.Stone);
                    Blocks[r, c].transform.SetParent(GameMap);
                    Blocks[r, c].GetComponent<SpriteRenderer>().sortingOrder = 0;
                    box = null;
                    box = Blocks[r, c].gameObject.GetComponent<BoxCollider2D>();
                    box.enabled = true;
                    box.size = BoxSize2;
                    box.offset = BoxMargin2;
                }
                
            }
        }
    }

    void CreateTree(JSONArray tree)
    {
        // Any non-zero tile is a tree. Trees are drawn above terrain and have their collider
        // disabled, so they take part in no collisions.
        for (var r = 0; r < NumRow; r++)
        for (var c = 0; c < NumCol; c++)
        {
            _id = tree[r * NumCol + c].AsInt;
            if (_id > 0 )
            {
                if (r%2==0 && c%2==0)
                {
                    _pos.x = c * BlockSize;
                    _pos.y = -r * BlockSize;
                    Blocks[r, c] = PrefabBlock.Spawn().GetComponent<Block>();
                    Blocks[r, c].transform.position = _pos - Margin;
                    Blocks[r, c].Init(_id, r, c, GameTag.Tree);
                    Blocks[r, c].transform.SetParent(GameMap);
                    Blocks[r, c].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    Blocks[r, c].GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
    }
/// <summary>
/// Sprite ids that GetBlock picks from at random; they are the same ids CreateBrick treats as
/// bricks.
/// </summary>
public List<int> arr = new List<int>{23,24,9,10};
    public List<PosInfor> RockPos = new List<PosInfor>();
    public List<Block> RocksProtect;
    /// <summary>
    /// Cell and tile id of one protective stone.
    /// </summary>
    public class PosInfor
    {
        public int Row;
        public int Coll;
        public int Id;
        public PosInfor(int row, int coll, int id)
        {
            Row = row;
            Coll = coll;
            Id = id;
        }
    }
    /// <summary>
    /// Protective stones are built hidden and kept in RocksProtect, to be shown later by
    /// RepairStone; each call clears the lists first.
    /// </summary>
    void CreateStone(JSONArray stone)
    {
        RocksProtect.Clear();
        RockPos.Clear();
        for (var r = 0; r < NumRow; r++)
        for (var c = 0; c < NumCol; c++)
        {
            _id = stone[r * NumCol + c].AsInt;
            if (_id > 0 )
            {
                if(r%2==0 && c%2==0)
                {
                    _pos.x = c * BlockSize;
                    _pos.y = -r * BlockSize;
                    var block = PrefabBlock.Spawn().GetComponent<Block>();
                    block.transform.position = _pos - Margin;

                    block.Init(_id, r, c, GameTag.Stone);
                    block.transform.SetParent(GameMap);
                    // Hidden at build time; RepairStone shows the stones again.
                    block.gameObject.SetActive(false);
                    block.GetComponent<SpriteRenderer>().sortingOrder = 2;
                    RocksProtect.Add(block);
                    RockPos.Add(new PosInfor(r, c, _id));
                }
            }
        }
    }

    /// <summary>
    /// Returns false when t is already in list, and true otherwise. Null entries found before a
    /// match are removed in place, and i steps back so the next entry is not skipped.
    /// </summary>
    public static bool CheckExit(List<Collider2D> list, Collider2D t)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var collider = list[i];
            if (collider == null)
            {
                list.RemoveAt(i);
                i--;
            }
            if (collider == t)
            {
                return false;
            }
        }

        return true;
    }

    //UI STUFF
    public void Reset()
    {
    }

    public void Quit()
    {
        Application.Quit();
    }

    ////Gifts
    public void CreateGift()
    {
        SoundController.Intance.PlaySound(SoundController.Intance.SoundHienItem, 1f);
        // The single GiftPrefab object is reused, so a new gift replaces any gift still on the map
        // and restarts its 20 s timer.
        GiftPrefab.SetActive(true);
        GiftPrefab.transform.position = GetGiftPos();
        // Weights out of 700: ids 0 to 6 get 70, 105, 119, 49, 119, 119 and 119. For example, a
        // roll of 300 falls in 294–342 and gives id 3.
        int randomNumber = UnityEngine.Random.Range(0, 700);
        int id = 0;
        if (randomNumber < 70)
        {
            id = 0;
        }
        else if (randomNumber < 175)
        {
            id = 1;
        }
        else if (randomNumber < 294)
        {
            id = 2;
        }
        else if (randomNumber < 343)
        {
            id = 3;
        }
        else if (randomNumber < 462)
        {
            id = 4;
        }
        else if (randomNumber < 581)
        {
            id = 5;
        }
        else if (randomNumber < 700)
        {
            id = 6;
        }
        GiftPrefab.GetComponent<Gift>().SetType(id);
    }
    void OnDisable()
    {

    }

    public void GameOver()
    {
        // Acts only during play. Setting GameState to 2 makes later calls, and LevelComplete, do
        // nothing.
        if(GameState == 0)
        {
            Player1.Arrow.gameObject.SetActive(false);
            SoundController.Intance.PlaySoundWithInvoke(SoundController.Intance.Gameover, 1f);
            Player1.enabled = false;
            Player1.CanAttack = false;
            GameState = 2;
            GameOverAni.SetActive(true);
            GameOverAni.GetComponent<TextMeshProUGUI>().text ="GAMEOVER";
            StartCoroutine(DelayShowGameover());
        }
        
    }

    public IEnumerator DelayShowGameover()
    {
        // Waits 3 s of scaled time before the interstitial call. The life, level and gun reset,
        // the door closing and the popup all run in its callback, while ShowBanner runs right
        // after the call.
        ButtonJoytickObj.SetActive(false);
        ButtonFireObj.SetActive(false);
        yield return new WaitForSeconds(3);
        GameServicesManager.Instance.ShowFullWithTime1(1,()=> {
            Player.Life = 3;
            Player.Level = 1;
            Player.Instance.HasGun = false;
            CloseDoor();
            GamePopup.ShowGameover();
        });
        GameServicesManager.Instance.Admob.ShowBanner();
    }

    public void LevelComplete()
    {
        // Acts only during play. Unlike game over, completion hides the player at once instead of
        // only disabling its control.
        if (GameState == 0)
        {
            GameOverAni.SetActive(true);
            GameOverAni.GetComponent<TextMeshProUGUI>().text = "COMPLETE";
            Player1.gameObject.SetActive(false);

            GameState = 1;
            StartCoroutine(DelayShowWin());
        }
    }

    public IEnumerator DelayShowWin()
    {
        ButtonJoytickObj.SetActive(false);
        ButtonFireObj.SetActive(false);
        Player1.Arrow.gameObject.SetActive(false);
        yield return new WaitForSeconds(3);
        GameServicesManager.Instance.ShowFullWithTime1(1, () =>
{
    GamePopup.ShowWin();
});
        
        GameServicesManager.Instance.Admob.ShowBanner();
    }

    public void ButtonPauseClick(Button button)
    {
        SoundController.Intance.PlaySound(SoundController.Intance.ClickSound, 1f);
        // Clicks while the doors are opening only play the click sound. Otherwise, freezing time,
        // showing the pause popup and hiding the controls happen in the callback passed to
        // ShowFullWithTime1.
        if (IsDoorOpening)
            return;
        Player1.Arrow.gameObject.SetActive(false);
        GameServicesManager.Instance.ShowFullWithTime1(0, () => {
            SoundController.Intance.PlaySoundWithInvoke(SoundController.Intance.Pause, 1f);
            Time.timeScale = 0;
            GamePopup.ShowPause();
            PageManager.Instance.ControlPage.gameObject.SetActive(false);
            ChangeSoundImg();
        });
        GameServicesManager.Instance.Admob.ShowBanner();
    }

    public void ChangeSoundImg()
    {
        // Makes the sound button's sprite match SoundController.Intance.OnSound.
        if (SoundController.Intance.OnSound)
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOn;

        }
        else
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOff;
        }
    }

    public void ButtonSoundClick(Button button)
    {
        // Toggle: the click sound plays after muting, the effect before unmuting.
        if (SoundController.Intance.OnSound)
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOff;
            SoundController.Intance.OnSound = false;
            SoundController.Intance.PlaySound(SoundController.Intance.ClickSound, 1f);
        }
        else
        {
            ButtonSound.GetComponent<Image>().sprite = SoundOn;
            SoundController.Intance.PlayerSoundEffect(10, 1f);
            SoundController.Intance.OnSound = true;
        }
    }

    public void ButtonMenuClick(Button button)
    {
        // Returns map blocks to the pool and resets Time.timeScale to 1, undoing the 0 set by
        // pausing.
        RecyleAll();

        SoundController.Intance.PlayerSoundEffect(10, 1f);
        Time.timeScale = 1;
    }

    public void ShowHighScore()
    {
        // Writes the stored best into TxtScore, the field that otherwise shows the current score.
        var score = HighScore;
        TxtScore.text = score.ToString();
    }
    public void CheckHighScore()
    {
        // Logs both values, then saves Score as HighScore when it is higher.
        print($"Score: {Score}, HighScore: {HighScore} ");
        if (HighScore < Score)
        {
            HighScore =  Score;
        }
    }
}
