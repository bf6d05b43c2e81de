/*
 * Level-select page that keeps the current page index between 0 and 9. When the index changes,
 * every listed LevelItem refreshes its label, and Back returns to the home page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPage : PageBase {

    public static LevelPage Instance;

    public List<LevelItem> Items;

    public int CurrentPage;

    /// <summary>
    /// Overrides PageBase.Awake to publish the static Instance that LevelItem reads for
    /// CurrentPage.
    /// </summary>
    public override void Awake()
    {
        Instance = this;
    }

    void UpdateItems()
    {
        foreach (var item in Items)
        {
            item.UpdateLevel();
        }
    }

    public void OnButtonNextClick()
    {
        // Paging stops at 9, where labels are offset by 90.
        if(CurrentPage < 9)
        {
            CurrentPage++;
            UpdateItems();
        }
    }

    public void OnButtonPreviousClick()
    {
        if (CurrentPage > 0)
        {
            CurrentPage--;
            UpdateItems();
        }
    }

    public void OnButtonBackClick()
    {
        PageManager.Instance.LevelPage.Hide();
        PageManager.Instance.HomePage.Show();
    }

}
