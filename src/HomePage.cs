/*
 * Runs the home page. While the page is shown, the play button pulses with an endless yoyo scale
 * between 1 and 1.1. Hide kills that loop, Play switches to the level page, and two buttons open
 * store pages.
 */
using DG.Tweening;
using UnityEngine;

public class HomePage : PageBase {

	public Transform ButtonPlay;

	private void Start() {
		ButtonPlay.localScale = Vector3.one;
		ButtonPlay.DOScale(1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}

	public override void Show() {
		base.Show();
		// The scale is reset to 1 before the loop restarts, so each Show pulses from the same base
		// size.
		ButtonPlay.localScale = Vector3.one;
		ButtonPlay.DOScale(1.1f, 1f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}

	public override void Hide() {
		base.Hide();
		ButtonPlay.DOKill();
	}

	public void OnButtonPlayClick() {
		PageManager.Instance.HomePage.Hide();
		PageManager.Instance.LevelPage.Show();
	}

	public void OnButtonRateCkick() {
		// Builds the store page address from this app's own identifier.
		string link = "https://play.google.com/store/apps/details?id=" + Application.identifier;
		Application.OpenURL(link);
	}

	public void OnButtonMoreClick() {
		string link = "https://play.google.com/store/apps/dev?id=0000000000000000000";
		Application.OpenURL(link);
	}
}
