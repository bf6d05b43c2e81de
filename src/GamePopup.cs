/*
 * Shows one popup at a time inside a shared sliding container and handles its buttons. Most
 * buttons reset the time scale, score and ad flag before stopping or restarting the game through
 * ManagerController. Revive goes through a rewarded video, whose two callbacks either bring the
 * player back or end the game.
 */
using DG.Tweening;
using UnityEngine;

public class GamePopup : MonoBehaviour
{

	public GameObject GameoverPopup;
	public GameObject WinPopup;
	public GameObject VideoAdsPopup;
	public GameObject PausePopup;
	public GameObject ContainPopup;
	public GameObject CurrentPopup;

	public void ShowPause()
	{
		ShowPopup(PausePopup);
	}

	public void ShowGameover()
	{
		// The high score is checked before the popup appears, and ShowWin does the same.
		ManagerController.Instance.CheckHighScore();
		ShowPopup(GameoverPopup);
	}

	public void ShowWin()
	{
		ManagerController.Instance.CheckHighScore();
		ShowPopup(WinPopup);
	}

	public void ShowVideo()
	{
		ShowPopup(VideoAdsPopup);
		PageManager.Instance.ControlPage.Hide();
	}

	/// <summary>
	/// Slides the container from 300 units above into place on unscaled time. It then deactivates
	/// the previous popup, so only the newest one stays active.
	/// </summary>
	public void ShowPopup(GameObject popup)
	{
		RectTransform rect = ContainPopup.GetComponent<RectTransform>();
		rect.anchoredPosition = new Vector2(0, 300);
		rect.DOAnchorPos(Vector2.zero, .3f).SetEase(Ease.OutBack).SetUpdate(true);

		gameObject.SetActive(true);

		if (CurrentPopup != null)
		{
			CurrentPopup.SetActive(false);
		}

		CurrentPopup = popup;
		popup.gameObject.SetActive(true);
	}


	public void HidePoupup()
	{
		gameObject.SetActive(false);
	}

	public void OnButtonSelectBattleClick()
	{
		// Time scale goes back to 1 so play runs at normal speed after this popup closes.
		Time.timeScale = 1;
		gameObject.SetActive(false);
		SoundController.Intance.PlaySound(SoundController.Intance.ClickSound);
		SoundController.Intance.PlayerSoundEffect(10);
		ManagerController.CanshowAds = true;
		ManagerController.Score = 0;
		ManagerController.Instance.StopGame();
		PageManager.Instance.LevelPage.Show();
		PageManager.Instance.GamePage.Hide();
	}

	public void OnButtonRestartClick()
	{
		Time.timeScale = 1;
		gameObject.SetActive(false);
		SoundController.Intance.PlaySound(SoundController.Intance.ClickSound);
		ManagerController.CanshowAds = true;
		ManagerController.Score = 0;
		// Score is already zeroed, and StopGame runs before PlayGame, so the new round starts at
		// 0.
		ManagerController.Instance.StopGame();
		ManagerController.Instance.PlayGame();
	}

	public void OnButtonResumeClick()
	{
		SoundController.Intance.PlaySound(SoundController.Intance.ClickSound);
		HidePoupup();
		Time.timeScale = 1;
		PageManager.Instance.ControlPage.Show();
		GameServicesManager.Instance.Admob.HideBanner();
	}

	public void OnButtonNextClick()
	{
		gameObject.SetActive(false);
		SoundController.Intance.PlaySound(SoundController.Intance.ClickSound);
		SoundController.Intance.PlayerSoundEffect(10);
		ManagerController.Instance.StopGame();
		ManagerController.CanshowAds = true;

		// Levels wrap, so a State of 100 or more goes to 1.
		if (EnemyManager.State < 100)
		{
			// For example, a State of 5 becomes 6.
			EnemyManager.State++;
		}
		else
		{
			EnemyManager.State = 1;
		}

		ManagerController.Instance.PlayGame();
	}

	public void OnButtonVideoClick()
	{
		// Ads are turned off during the revive video. On success ContinueGame runs, and on failure
		// Gameover runs.
		ManagerController.CanshowAds = false;
		GameServicesManager.Instance.ShowVideo(() =>
		{
			ContinueGame();
		},
		 () =>
		 {
			 Gameover();
		 });
	}

	void Gameover()
	{
		Player.Instance.SetGameover();
	}

	void ContinueGame()
	{
		// The control page returns before the player is revived.
		PageManager.Instance.ControlPage.Show();
		Player.Instance.RevivePlayer();
	}

	public void OnButtonCancelClick()
	{
		// Declining the revive ends the game the way a loss does.
		Gameover();
	}
}
