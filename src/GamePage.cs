/*
 * Drives the in-game page. Hiding it also hides the control page and the popup layer, and
 * ShowStage plays the animation for the start text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePage : PageBase
{
	public GameObject TxtGameOver;
	public GameObject TxtStart;

	public Transform TargetStagePos;

	public override void Show()
	{
		base.Show();

	}

	public override void Hide()
	{
		PageManager.Instance.ControlPage.Hide();
		ManagerController.Instance.GamePopup.HidePoupup();
		base.Hide();
	}

	public void OnButtonPauseClick()
	{
	}

	public void ShowStage()
	{
		TxtStart.SetActive(true);
		TxtStart.GetComponent<RectTransform>().anchoredPosition = new Vector2(-9f, 7f);
		TxtStart.transform.localScale = Vector3.zero;
		// Each tween uses SetUpdate(true), so it runs on unscaled time and still plays when
		// Time.timeScale is 0. The text grows from 0 to 1.5 over 0.3s, shrinks to 0.6 at 1.5s,
		// then moves to TargetStagePos at 2s.
		TxtStart.transform.DOScale(1.5f, 0.3f).SetUpdate(true);
		TxtStart.transform.DOScale(.6f, .3f).SetUpdate(true).SetDelay(1.5f);
		TxtStart.transform.DOMove(TargetStagePos.position, .5f).SetDelay(2f).SetUpdate(true);
	}
}
