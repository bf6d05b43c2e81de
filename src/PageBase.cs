/*
 * Base class for UI pages. Show activates the page and can fade its CanvasGroup in and zoom or
 * slide its child "Popup"; Hide only deactivates it. The Init References menu action fills the
 * references, and every tween runs on unscaled time so it plays while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class PageBase : MonoBehaviour
{

    [SerializeField]
    private AppearType _appearType;
    [SerializeField]
    private bool _isAppearFade;

    [SerializeField]
    private RectTransform _popup;

    [SerializeField]
    private CanvasGroup _group;

    public virtual void Awake()
    {
    }

    [ContextMenu("Init References")]
    public void InitReferences()
    {
        // Needs a direct child named Popup; without it Find returns null.
        _popup = transform.Find("Popup").GetComponent<RectTransform>();
        _group = GetComponent<CanvasGroup>();
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        if (_isAppearFade == true)
        {
            // Alpha is set to 0 first, so the fade starts from invisible even if the page was
            // already shown.
            _group.alpha = 0;
            _group.DOFade(1f, 0.3f).SetEase(Ease.Linear).SetUpdate(true);
        }

        switch (_appearType)
        {
            case AppearType.None:
                break;
            case AppearType.ZoomOut:
                // ZoomOut starts at half size and grows to full size in 0.3s. MoveDown starts 720
                // units above and slides to y 0.
                _popup.transform.localScale = Vector3.one * 0.5f;
                _popup.transform.DOScale(Vector3.one, 0.3f).SetUpdate(true);
                break;
            case AppearType.MoveDown:
                _popup.anchoredPosition = new Vector2(0, 720);
                _popup.DOAnchorPosY(0, 0.3f).SetUpdate(true);
                break;
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
