/*
 * Shows a pooled floating score label: each activation pops its scale from zero to the size saved
 * in Awake and hides it after 1 s. SetInfor places it 0.1 above the point and lifts it 0.2 more
 * after 0.7 s.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ScoreView : MonoBehaviour
{
	private void Awake()
	{
		this.DefaultScale = base.transform.localScale;
	}

	private void Start()
	{
		base.gameObject.GetComponent<TextMeshPro>().sortingOrder = 3;
	}

	private void OnEnable()
	{
		base.transform.localScale = Vector2.zero;
		base.transform.DOScale(this.DefaultScale, 0.3f).SetEase(Ease.OutBack, 2f);
		base.Invoke("Hide", 1f);
	}

	private void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public void SetInfor(Vector2 pos, int score)
	{
		base.GetComponent<TextMeshPro>().text = score.ToString();
		base.transform.position = pos + new Vector2(0f, 0.1f);
		base.transform.DOMoveY(base.transform.position.y + 0.2f, 0.3f, false).SetDelay(0.7f);
	}

	public Vector3 DefaultScale;
}
