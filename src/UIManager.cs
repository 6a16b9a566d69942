/*
 * Shows DataManager's gold, gem and potion amounts and flashes a text when a cost is refused. It
 * also slides the popup panel to its lowered position. The money texts are filled once in Start,
 * so any later change needs a call to SetMoneyTexts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: money texts, refusals and the bottom popup panel.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    [HideInInspector]
    public bool AntiKeyDown;

    public Text GoldText, DiaText, PotionText;
    public RectTransform PopupPanel;

    private float PanelDownY = 0f;
    private float duration = 0.2f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SetMoneyTexts();
    }

    public void SetMoneyTexts()
    {
        GoldText.text = string.Format("{0}", DataManager.GOLD);
        DiaText.text = string.Format("{0}", DataManager.DIA);
        PotionText.text = string.Format("{0}", DataManager.POTION);
    }

    public void CoinDenied()
    {
        Debug.Log("Not enough gold");
        DoFlash(GoldText, Color.red);
    }

    public void DiaDenied()
    {
        Debug.Log("Not enough gems");
        DoFlash(DiaText, Color.red);
    }

    public void SupplyDenied(Color c)
    {
        // Unlike the gold and gem refusals, this one logs nothing, and the caller picks the
        // colour.
        DoFlash(DictionaryManager.Instance.SupplyText, c);
    }

    public void DoPanelDown()
    {
        // This stops a slide still running, so two tweens do not fight over the panel's position.
        PopupPanel.DOKill();
        PopupPanel.DOAnchorPosY(PanelDownY, duration, false).SetEase(Ease.OutSine);
    }

    // Unscaled, so the flash also shows while time is paused (tutorial, video).
    private void DoFlash(Text txt, Color col)
    {
        // The text is reset to white after killing its tween, so a second refusal restarts the
        // flash cleanly.
        txt.DOKill();
        txt.color = Color.white;
        // Two yoyo loops go white to col in 0.2 s and back to white in another 0.2 s.
        txt.DOColor(col, duration).SetLoops(2, LoopType.Yoyo).SetUpdate(true);
    }
}
