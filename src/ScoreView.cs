using DG.Tweening;
using TMPro;
using UnityEngine;

// Token: 0x020000F8 RID: 248
public class ScoreView : MonoBehaviour
{
	// Token: 0x060006BF RID: 1727 RVA: 0x00030F12 File Offset: 0x0002F112
	private void Awake()
	{
		// Captured in Awake, which runs before OnEnable zeroes the scale, so the prefab's own
		// scale is kept.
		this.DefaultScale = base.transform.localScale;
	}

	// Token: 0x060006C0 RID: 1728 RVA: 0x00030F2A File Offset: 0x0002F12A
	private void Start()
	{
		base.gameObject.GetComponent<TextMeshPro>().sortingOrder = 3;
	}

	// Token: 0x060006C1 RID: 1729 RVA: 0x00030F40 File Offset: 0x0002F140
	private void OnEnable()
	{
		base.transform.localScale = Vector2.zero;
		base.transform.DOScale(this.DefaultScale, 0.3f).SetEase(Ease.OutBack, 2f);
		base.Invoke("Hide", 1f);
	}

	// Token: 0x060006C2 RID: 1730 RVA: 0x00030FAA File Offset: 0x0002F1AA
	private void Hide()
	{
		base.gameObject.SetActive(false);
	}

	// Token: 0x060006C3 RID: 1731 RVA: 0x00030FB8 File Offset: 0x0002F1B8
	public void SetInfor(Vector2 pos, int score)
	{
		base.GetComponent<TextMeshPro>().text = score.ToString();
		base.transform.position = pos + new Vector2(0f, 0.1f);
		// Rises 0.2 units between 0.7 s and 1 s, so it ends just as Hide deactivates the label.
		base.transform.DOMoveY(base.transform.position.y + 0.2f, 0.3f, false).SetDelay(0.7f);
	}

	// Token: 0x04000793 RID: 1939
	public Vector3 DefaultScale;
}
