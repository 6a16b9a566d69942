/*
 * Drives a tab bar in which each toggle owns a panel. Selecting a tab opens its panel, grows its
 * button from 122 to 142 high, restyles it and runs setup for that tab, while the other tabs
 * shrink back and close. LastestSelectecIndex remembers the selected tab so repeat presses are
 * ignored, and tempIndex remembers the tab last opened. Entering a dungeon fight closes every tab
 * and shows the dungeon panel; returning home hides it and opens tab 1. toggles, buttonRects,
 * icons and TogglePanels are indexed together, so their lengths must match.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Toggles : MonoBehaviour
{
    private int LastestSelectecIndex = -1;
    public UIPanels[] TogglePanels;
    public UIPanels DungeonPanel;
    public Toggle[] toggles;
    public Sprite[] toggleImages;
    RectTransform[] buttonRects;
    public Graphic[] icons;
    public Color FadeInColor;
    public Color FadeOutColor;

    float ToggleEnableY = 142f;
    float ToggleDisableY = 122f;
    /// <summary>
    /// Anchored Y for the selected tab's icon; no value is assigned here, so it is 0.
    /// </summary>
    float IconEnableY;
    float IconDisableY = -4f;
    float duration = 0.1f;

    float defaultX;
    int tempIndex;

    private void Awake()
    {
        LastestSelectecIndex = -1;
        tempIndex = -1;
        buttonRects = new RectTransform[toggles.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            buttonRects[i] = toggles[i].GetComponent<RectTransform>();
        }
        // The first button's width is reused for every button, since the tweens change only
        // height.
        defaultX = buttonRects[0].sizeDelta.x;
        GameManager.OnDungeonFightInit = (GameManager.OnDungeonFightInit + OnDungeonFightInit);
        GameManager.OnDungeonToHomeFin = (GameManager.OnDungeonToHomeFin + OnDungeonToHomeFin);
    }

    private void OnDungeonToHomeFin()
    {
        DungeonPanel.DoDeactive();
        ToggleOnStart(1);
    }

    private void Start()
    {
        ToggleOnStart(0);
    }

    /// <summary>
    /// Resetting tempIndex makes the target tab reopen even if it was the last one opened, for
    /// example after a dungeon closed every panel.
    /// </summary>
    private void ToggleOnStart(int index)
    {
        tempIndex = -1;
        LastestSelectecIndex = index;
        DoDefaultEnable(index);
    }

    /// <summary>
    /// Closes every tab and makes it clickable again, but LastestSelectecIndex and tempIndex keep
    /// their earlier values.
    /// </summary>
    private void OnDungeonFightInit()
    {
        DungeonPanel.DoActive(false, false);
        for (int i = 0; i < TogglePanels.Length; i++)
        {
            TogglePanels[i].DoDeactive();
            toggles[i].interactable = true;
            toggles[i].image.sprite = toggleImages[1];
            icons[i].color = FadeInColor;
            // The tween is skipped when the button already has the collapsed height of 122.
            if (buttonRects[i].sizeDelta.y != ToggleDisableY)
            {
                buttonRects[i].DOKill(false);
                icons[i].rectTransform.DOKill(false);
                Vector2 tempSize = new Vector2(defaultX, ToggleDisableY);
                buttonRects[i].DOSizeDelta(tempSize, duration, false).SetEase(Ease.Linear);
                icons[i].rectTransform.DOAnchorPosY(IconDisableY, duration, false).SetEase(Ease.Linear);
            }
        }
    }

    public void OnToggleChange(int index)
    {
        // Presses are ignored until the tutorial is complete, during a dungeon fight, and on the
        // tab already selected. Leaving tab 0 notifies MixDragHandler before switching.
        if (!TutorialManager.Instance.CompleteTutorial)
        {
            Debug.Log("Need Complete Tutorial");
            return;
        }
        if (FightManager.Instance.currentFightMode.Equals(CurrentFightMode.DUNGEON)) return;
        if (LastestSelectecIndex.Equals(index)) return;
        if (LastestSelectecIndex.Equals(0))
        {
            MixDragHandler.Instance.OnChangeToggle();
        }
        LastestSelectecIndex = index;
        DoDefaultEnable(index);
    }

    /// <summary>
    /// Opens the tab at index and closes the others in index order. If that tab is already the open
    /// one (tempIndex), the method returns there: with 5 tabs and tab 2 open, tabs 0 and 1 close
    /// and tabs 3 and 4 are left untouched. An index outside the toggle range closes every tab.
    /// </summary>
    void DoDefaultEnable(int index)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i.Equals(index))
            {
                if (tempIndex.Equals(i)) return;
                DoActivePanel(i);
                SoundManager.Instacne.UI_DownToggle();
                continue;
            }
            DoDeActivePanel(i);
        }
    }

    /// <summary>
    /// The selected tab's button is made non-interactable so it cannot be pressed again. It takes
    /// sprite 0 and FadeOutColor and grows to 142 high over 0.1 s. Only tab 3 passes true as the
    /// first DoActive argument.
    /// </summary>
    void DoActivePanel(int i)
    {
        tempIndex = i;
        LastestSelectecIndex = i;
        TogglePanels[i].DoActive((i.Equals(3)) ? true : false, false);
        toggles[i].interactable = false;
        toggles[i].image.sprite = toggleImages[0];
        icons[i].color = FadeOutColor;
        buttonRects[i].DOKill(false);
        icons[i].rectTransform.DOKill(false);
        Vector2 tempSize = new Vector2(defaultX, ToggleEnableY);
        buttonRects[i].DOSizeDelta(tempSize, duration, false).SetEase(Ease.Linear);
        icons[i].rectTransform.DOAnchorPosY(IconEnableY, duration, false).SetEase(Ease.Linear);
        // Each tab sets GameManager.CurrentPopupBox; tabs 0, 1, 2 and 4 also call DoPanelDown,
        // while tab 3 enables the in-app panel instead.
        switch (i)
        {
            case 0:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_1;
                MixDragHandler.Instance.SpawnGridBoxes();
                UIManager.Instance.DoPanelDown();
                break;
            case 1:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_2;
                UIManager.Instance.DoPanelDown();
                break;
            case 2:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_3;
                RebirthManager.Instance.SetMainPanelCostText();
                UIManager.Instance.DoPanelDown();
                MixDragHandler.Instance.DoTopBoxDisable();
                break;
            case 3:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_4;
                InappManager.Instance.SetEnable();
                break;
            case 4:
                GameManager.CurrentPopupBox = CurrentPopupBox.BOX_5;
                UIManager.Instance.DoPanelDown();
                SettingManager.Instance.Init();
                break;
        }
    }

    /// <summary>
    /// Reverses DoActivePanel's styling, and runs the shrink tween only if the button is not
    /// already at 122.
    /// </summary>
    void DoDeActivePanel(int i)
    {
        TogglePanels[i].DoDeactive();
        toggles[i].interactable = true;
        toggles[i].image.sprite = toggleImages[1];
        icons[i].color = FadeInColor;
        if (buttonRects[i].sizeDelta.y != ToggleDisableY)
        {
            buttonRects[i].DOKill(false);
            icons[i].rectTransform.DOKill(false);
            Vector2 tempSize = new Vector2(defaultX, ToggleDisableY);
            buttonRects[i].DOSizeDelta(tempSize, duration, false).SetEase(Ease.Linear);
            icons[i].rectTransform.DOAnchorPosY(IconDisableY, duration, false).SetEase(Ease.Linear);
        }
    }
}
