/*
 * A numbered level button in the grid. Its number is its sibling position plus ten for each
 * LevelPage page, and it pops in with a staggered scale tween. Clicking it sets EnemyManager.State
 * to that number and starts the game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    [SerializeField]
    private Text _txtLevelIndex;
    [SerializeField]
    private int _index;
    private float _delay;

    private const string PrefixLevel = "LV ";

    private void Awake()
    {
        // Sibling order sets the index. The third child gets 3, so its delay is 3/50 = 0.06s.
        _index = transform.GetSiblingIndex() + 1;
        _delay = _index / 50f;
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void Start()
    {
        UpdateLevel();
    }

    public void UpdateLevel()
    {
        // On page 2, item 3 shows "LV 23", and OnClick computes the same number.
        _txtLevelIndex.text = PrefixLevel + (_index + (LevelPage.Instance.CurrentPage * 10));
        // Any running tween is killed first, so a quick page change restarts the pop from scale
        // zero.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(_delay);
    }

    private void OnClick()
    {
        SoundController.Intance.PlaySound(SoundController.Intance.ClickSound);
        PageManager.Instance.LevelPage.Hide();
        PageManager.Instance.GamePage.Show();

        EnemyManager.State = _index + (LevelPage.Instance.CurrentPage * 10);
        ManagerController.Instance.PlayGame();
    }
}
