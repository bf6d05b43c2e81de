/*
 * Builds a screen-space overlay canvas in code, holding a full-screen grid of four buttons that
 * call the ad methods directly, for trying ads in a running scene. Start creates the canvas and
 * grid, AddButton wires each button, and CreateButton makes an Image and Button with a child Text
 * label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestGameServices : MonoBehaviour
{ 
    GridLayoutGroup grid;
	void Start () {	
		//Create  buttons
		GameObject cvs = new GameObject("CanvasTest");
		Canvas c = cvs.AddComponent<Canvas>();
		
		c.gameObject.AddComponent<CanvasScaler>();
		// Scales the UI against a 600x800 reference, so the 500-wide cells fit across it.
		c.gameObject.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		c.gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(600, 800);
		
		c.gameObject.AddComponent<GraphicRaycaster>();
		 
		c.renderMode = RenderMode.ScreenSpaceOverlay;

		GameObject gridObj = new GameObject("Grid");
		grid = gridObj.AddComponent<GridLayoutGroup>();

        grid.childAlignment = TextAnchor.MiddleCenter;
		grid.cellSize = new Vector2(500, 100);
        grid.transform.SetParent(cvs.transform);
		grid.spacing = new Vector2(0, 10);
		// Zero offsets with anchors from 0 to 1 stretch the grid over the whole canvas.
		grid.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		grid.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		grid.GetComponent<RectTransform>().anchorMin = Vector2.zero;
		grid.GetComponent<RectTransform>().anchorMax = Vector2.one;
		grid.transform.localScale = Vector3.one;
		
		AddButton();
		// Clicks need an EventSystem, and one is added only when the scene has none, so two never
		// compete.
		if (FindObjectOfType<EventSystem>() == null)
		{
			c.gameObject.AddComponent<EventSystem>();
			c.gameObject.AddComponent<StandaloneInputModule>();
			c.gameObject.AddComponent<BaseInput>();
		}
	}
	void AddButton()
	{
		Button b = CreateButton(grid.transform, "Show Banner");
		b.onClick.AddListener(() => 
		{
			GameServicesManager.Instance.Admob.ShowBanner ();
		});
		
		Button b2 = CreateButton(grid.transform, "Hide Banner");
		b2.onClick.AddListener(() => 
		{
			GameServicesManager.Instance.Admob.HideBanner ();
		});
		
		Button b3 = CreateButton(grid.transform, "Show Full");
		b3.onClick.AddListener(() => 
		{
			// Uses cooldown slot 0 with no callback, so presses within 10 seconds of a shown ad do
			// nothing.
			GameServicesManager.Instance.ShowFullWithTime1 (0,null);
		});
		
		Button b4 = CreateButton(grid.transform, "Show Video");
		b4.onClick.AddListener(() => 
		{
			// Goes straight to AdmobController rather than GameServicesManager.ShowVideo, and
			// passes no not-ready callback.
			GameServicesManager.Instance.Admob.ShowRewardBasedVideo (null);
		});		
	}
	//Custom Buttons
	Button CreateButton(Transform parent, string btnName)
	{
		GameObject obj = new GameObject(btnName);
		obj.AddComponent<Image>();
		Button b = obj.AddComponent<Button>();

		GameObject txt = new GameObject("Text");
		Text t = txt.AddComponent<Text>();

		t.transform.SetParent(b.transform);
		t.text = btnName;
		t.color = Color.black;
        t.alignment = TextAnchor.MiddleCenter;
		
		t.font = Font.CreateDynamicFontFromOSFont ("Arial", 40);
		t.fontSize = 40;

        // Overflow lets the 40-point label extend past its rect instead of being clipped or
        // hidden.
        t.horizontalOverflow = HorizontalWrapMode.Overflow;
        t.verticalOverflow = VerticalWrapMode.Overflow;

        b.transform.SetParent(parent);
        // SetParent keeps world scale by default, which changes the local scale, so local scale is
        // reset to 1 to let the canvas scaler size the button.
        b.transform.localScale = Vector3.one;
		return b;
	}
}
